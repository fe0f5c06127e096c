/*
 * Runs one play session's clock and its two endings. Awake starts a countdown of totalLife seconds
 * and a coroutine that leaves the city camera after the intro, then sets Ready ten seconds later;
 * Update drains life and reports the remaining fraction through OnLifeUpdate. Running out of time
 * or a death calls GameOver, which swaps the music and fades in a vignette. Win is accepted only
 * while Ready and plays the win music while brightening the boss and the sun; both endings finish
 * by reloading the active scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityEngine.Rendering.PostProcessing;
using TMPro;
using UnityEngine.SceneManagement;

public class EndGame : MonoBehaviour
{
    [SerializeField]
    private CinemachineVirtualCamera cityCamera;
    private float life;
    [SerializeField]
    private float totalLife = 10f;

    [SerializeField]
    private Light sunLight;

    [SerializeField]
    private Renderer bossRenderer;

    public bool cutCutScene = false;

    private PostProcessVolume volume;
    private Vignette vignette;

    public AudioSource themeboss;
    public AudioSource themeforet;
    public AudioSource themewin;
    public AudioSource themeloose;

    public event OnUIFloatDelegate OnLifeUpdate;
    public delegate void OnUIFloatDelegate(float value);


    public static EndGame Instance { get; private set; }
    public static bool Ready { get; private set; } = false;

    void Awake()
    {
        Instance = this;

        life = totalLife;
        Ready = false;

        StartCoroutine(WaitBeforeTraveling());
    }

    void Update()
    {
        life -= Time.deltaTime;

        if(life < 0f)
        {
            GameOver(false);
        }

        // Reports the share of time left; e.g. totalLife 10 after 4 seconds gives 0.6.
        OnLifeUpdate.Invoke(life / totalLife);
    }

    private IEnumerator WaitBeforeTraveling()
    {
        // cutCutScene shortens the opening hold from 3 seconds to 0.1.
        yield return new WaitForSeconds(cutCutScene ? 0.1f : 3f);
        cityCamera.gameObject.SetActive(false);

        yield return new WaitForSeconds(10f);
        Ready = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        vignette = ScriptableObject.CreateInstance<Vignette>();
        vignette.enabled.Override(true);
        vignette.intensity.Override(0.4f);

        volume = PostProcessManager.instance.QuickVolume(LayerMask.NameToLayer("PostProcessing"), 100f, vignette);
        // Weight 0 keeps the vignette without effect until FadeScreen raises it.
        volume.weight = 0;
    }

    public void GameOver(bool fromDeath)
    {
        Ready = false;
        // The countdown stops, so it cannot end the run a second time: the fade of a second
        // GameOver would hold the vignette back.
        enabled = false;
        StartCoroutine(FadeScreen(fromDeath));
        // Only a time-out switches back to the city camera; a death keeps the current view.
        if (!fromDeath) cityCamera.gameObject.SetActive(true);
        if (themeboss.GetComponent<AudioSource>().enabled)
        {
            themeboss.GetComponent<AudioSource>().enabled = false;
        }
        else if (themeforet.GetComponent<AudioSource>().enabled)
        {
            themeforet.GetComponent<AudioSource>().enabled = false;
        }
        themeloose.GetComponent<AudioSource>().enabled = true;
    }

    public void Win()
    {
        // Ready rejects a win before the intro ends and a second start of the win sequence.
        if (Ready)
        {
            Ready = false;
            // The countdown stops, so it cannot run out during the win sequence.
            enabled = false;
            StartCoroutine(FadeWinScreen());
        }
    }

    public IEnumerator FadeWinScreen()
    {
        themeboss.GetComponent<AudioSource>().enabled = false;
        themewin.GetComponent<AudioSource>().enabled = true;
        cityCamera.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(4f);
        float time = 0f;

        while (time < 1f)
        {
            // Scaling deltaTime by 0.25 makes the ramp last about four seconds.
            time += Time.deltaTime * 0.25f;

            bossRenderer.material.SetColor("_EmissionColor", Color.Lerp(new Color(4.565876f, 0, 1.635623f), Color.white * 1000f, Easing.Cubic.In(time)));
            sunLight.intensity = Mathf.Lerp(1f, 100f, time);

            yield return null;
        }

        yield return new WaitForSecondsRealtime(15f);

        var scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }

    public IEnumerator FadeScreen(bool fromDeath)
    {
        yield return new WaitForSecondsRealtime(4f);

        volume.weight = 1;
        float time = 0f;

        while(time < 1f)
        {
            time += Time.deltaTime * 0.25f;

            vignette.intensity.Override(Mathf.Lerp(0.4f, 2000f, Easing.Cubic.In(time)));

            yield return null;
        }

        var scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);

        vignette.intensity.Override(Mathf.Lerp(0f, 2000f, Easing.Cubic.In(time)));
        RuntimeUtilities.DestroyVolume(volume, true, true);
    }
}
