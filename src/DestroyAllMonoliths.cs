using UnityEngine;

/// <summary>
/// Monoliths are children of this object.
/// </summary>
public class DestroyAllMonoliths : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.childCount == 0)
        {
            // Called every frame once none remain. Win ignores calls until EndGame.Ready, so a win
            // is only granted once play is ready.
            EndGame.Instance.Win();
        }
    }
}
