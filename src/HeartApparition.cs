using UnityEngine;

/// <summary>
/// When this object is destroyed, it reveals the assigned heart object.
/// </summary>
public class HeartApparition : MonoBehaviour
{
    public GameObject heart;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnDestroy()
    {
        // A heart that Unity has already destroyed compares equal to null and is skipped.
        if(heart != null)
        {
            heart.SetActive(true);
        }
    }

}
