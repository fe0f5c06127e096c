/*
 * Shows one player's score, combo multiplier, combo timer, hearts and a distance-to-city bar, and
 * on player 0's panel also the city's life. Values arrive through events subscribed in Start to
 * that player's PlayerController and to EndGame, so both must exist by then; only the distance bar
 * and player icon are polled in Update.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    [SerializeField] int playerIndex = 0;

    [SerializeField] TextMeshProUGUI scoreText = null;
    [SerializeField] TextMeshProUGUI comboText = null;
    [SerializeField] Image comboTime = null;
    [SerializeField] Image cityLife = null;
    [SerializeField] Image distanceCity = null;
    [SerializeField] Image playerIcon = null;

    [SerializeField] Image[] hearts = null;
    [SerializeField] Sprite heartFull = null;
    [SerializeField] Sprite heartEmpty = null;

    public PlayerUI[] Instances { get; private set; } = null;

    /// <summary>
    /// Distances over which the bar goes from full to empty; at or under minDistance it is full, at
    /// or beyond maxDistance empty.
    /// </summary>
    [SerializeField] float minDistance = 20f;
    [SerializeField] float maxDistance = 500f;

    public void Awake()
    {
        if (Instances == null)
        {
            Instances = new PlayerUI[4];
        }

        Instances[playerIndex] = this;
    }

    // Start is called before the first frame update
    public void Start()
    {
        // Each UI panel subscribes to the events of its own player's controller only.
        // PlayerController.Awake must have run first.
        for (int i = 0; i < 4; i++)
        {
            PlayerController controller = PlayerController.Instances[i];

            if (i == playerIndex && controller != null)
            {
                controller.OnScoreEvent += OnScoreUpdate;
                controller.OnComboEvent += OnComboUpdate;
                controller.OnComboTimeEvent += OnComboTimerUpdate;
                controller.OnLifeEvent += OnLifeUpdate;
            }
        }

        if (playerIndex == 0)
        {
            EndGame.Instance.OnLifeUpdate += OnCityLifeUpdate;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        Vector3 playerPos = PlayerController.Instances[playerIndex].transform.position;
        float distanceFromCity = (playerPos - EndGame.Instance.transform.position).magnitude;
        // Example: with 20 and 500, standing 260 away gives t = 240 / 480 = 0.5, a half-filled
        // bar.
        float t = Mathf.Clamp01((distanceFromCity - minDistance) / (maxDistance - minDistance));

        float parentWidth = ((RectTransform)playerIcon.rectTransform.parent).sizeDelta.x;
        Vector3 localPos = playerIcon.rectTransform.localPosition;
        localPos.x = parentWidth * (1 - t);
        // The icon moves from beyond the parent's left edge when far (t = 1) to near its right
        // edge when close (t = 0), shifted left by half its own width, at a fixed height of 18.5.
        playerIcon.transform.localPosition = new Vector3(localPos.x - parentWidth * 0.5f - playerIcon.rectTransform.sizeDelta.x * 0.5f, 18.5f, 0f);


        distanceCity.fillAmount = (1f - t);
    }

    void OnScoreUpdate(int newScore)
    {
        scoreText.text = newScore.ToString();
    }

    void OnComboUpdate(int newMultiplier)
    {
        // A multiplier of 1 hides the text entirely, so no colour is looked up.
        if (newMultiplier == 1)
        {
            comboText.gameObject.SetActive(false);
            return;
        }
        else
        {
            comboText.gameObject.SetActive(true);
        }

        // Maps 2, 4 and 8 to entries 1 to 3 of colors and every other value, such as 16, to entry
        // 4.
        int colIndex = newMultiplier == 1 ? 0 : newMultiplier == 2 ? 1 : newMultiplier == 4 ? 2 : newMultiplier == 8 ? 3 : 4;
        string[] colors = new string[] { "000000", "DDDDDD", "00FF00", "FFFF00", "FF9900", "FF0000" };

        comboText.text = "<color=#" + colors[colIndex] + ">x" + newMultiplier + "</color>";
    }

    void OnComboTimerUpdate(float time)
    {
        // Runs from 1 for a fresh 10-second timer to 0 at expiry, e.g. 2.5 s left gives 0.25.
        comboTime.fillAmount = time / PlayerController.COMBO_TIMER_INITIAL;
    }

    void OnCityLifeUpdate(float time)
    {
        cityLife.fillAmount = time;
    }

    void OnLifeUpdate(int amount)
    {
        // Fills the first amount hearts and empties the rest: 2 of 3 gives full, full, empty; an
        // amount above the array length fills them all.
        for (int i = 0; i < hearts.Length; i++)
        {
            if (i < amount)
            {
                hearts[i].sprite = heartFull;
            }
            else
            {
                hearts[i].sprite = heartEmpty;
            }
        }
    }
}
