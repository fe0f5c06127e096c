/*
 * Swaps which of two audio sources is enabled when a Player-tagged collider enters this trigger,
 * reversing the swap after each exit.
 */
using UnityEngine;

public class MusicDetector : MonoBehaviour
{
	public AudioSource music1;
	public AudioSource music2;
	/// <summary>
	/// 0 makes the next entry switch to music2, 1 switches back to music1; it flips only on exit,
	/// so entering again without leaving repeats the same switch.
	/// </summary>
	private int changement;
	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
    private void OnTriggerEnter(Collider obj)
	{
		if (obj.tag == "Player" && changement == 0)
		{
			music1.GetComponent<AudioSource>().enabled = false;
			music2.GetComponent<AudioSource>().enabled = true;
		}
		if (obj.tag == "Player" && changement == 1)
		{
			music1.GetComponent<AudioSource>().enabled = true;
			music2.GetComponent<AudioSource>().enabled = false;
		}
	}
	private void OnTriggerExit(Collider obj)
	{
		if (obj.tag == "Player" && changement == 0)
		{
			changement = 1;
		}
		else if (obj.tag == "Player" && changement == 1)
		{
			changement = 0;
		}
	}

}
