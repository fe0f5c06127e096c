/*
 * Every 6 to 9 seconds, while player 0 is within 100 units, spawns slime one time in five and
 * squelette otherwise at spawnPoint, with a random input count and added walk speed.
 */
using UnityEngine;

public class SpawnEnnemy : MonoBehaviour
{
    public GameObject squelette;
    public GameObject slime;
    public Transform spawnPoint;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {

    }

    private void Awake()
    {
        // Integer Range excludes its upper bound, so this is 6 to 9 seconds, and inputAmount below
        // is 1 to 4.
        timer = Random.Range(6, 10);
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // If player 0 is too far the timer stays negative, so a spawn happens on the first frame
        // the player comes within range.
        if (timer < 0)
        {
            PlayerController player = PlayerController.Instances[0];
            float dist = (player.transform.position - transform.position).magnitude;
            if (dist < 100)
            {
                GameObject enemy = Instantiate(Random.value < 0.2 ? slime : squelette, spawnPoint.position, transform.rotation);
                enemy.GetComponent<Enemy>().inputAmount = Random.Range(1, 5);
				enemy.GetComponent<Enemy>().walkSpeed = enemy.GetComponent<Enemy>().walkSpeed + Random.Range(0.2f, 0.6f);
                timer = Random.Range(6, 10);
            }

        }
    }
}
