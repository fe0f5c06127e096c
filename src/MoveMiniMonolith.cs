/*
 * Spins up to six assigned objects around this object's starting position each frame, each at its
 * own signed speed in degrees per second about the world up axis.
 */
using UnityEngine;

public class MoveMiniMonolith : MonoBehaviour
{
    public GameObject minimonolith1;
    public GameObject minimonolith2;
    public GameObject minimonolith3;
    public GameObject minimonolith4;
    public GameObject minimonolith5;
    public GameObject minimonolith6;
    private Vector3 pivot;

    // Start is called before the first frame update
    void Start()
    {
        // Captured once, so moving this object after Start does not shift the orbit centre.
        pivot = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Empty slots are skipped; negative speeds turn the other way, and at 60 frames per second
        // 50 * deltaTime is about 0.83 degrees per frame.
        if (minimonolith1 != null)
        {
            minimonolith1.transform.RotateAround(pivot, Vector3.up, 50 * Time.deltaTime);
        }
        if (minimonolith2 != null)
        {
            minimonolith2.transform.RotateAround(pivot, Vector3.up, -30 * Time.deltaTime);
        }
        if (minimonolith3 != null)
        {
            minimonolith3.transform.RotateAround(pivot, Vector3.up, 40 * Time.deltaTime);
        }
        if (minimonolith4 != null)
        {
            minimonolith4.transform.RotateAround(pivot, Vector3.up, -55 * Time.deltaTime);
        }
        if (minimonolith5 != null)
        {
            minimonolith5.transform.RotateAround(pivot, Vector3.up, 45 * Time.deltaTime);
        }
        if (minimonolith6 != null)
        {
            minimonolith6.transform.RotateAround(pivot, Vector3.up, -45 * Time.deltaTime);
        }
    }
}
