using UnityEngine;

public class EagleDetector : MonoBehaviour
{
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
        if(obj.tag == "Player")
        {
            GetComponent<AudioSelector>().Play("eagle");
            // Removes only this component so the sound plays once. The AudioSelector stays.
            Destroy(this);
        }
    }
}
