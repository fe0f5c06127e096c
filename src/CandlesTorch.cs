using UnityEngine;

/// <summary>
/// The light drifts randomly each frame and is held within min and max intensity. The drift speed
/// depends on frame rate.
/// </summary>
public class CandlesTorch : MonoBehaviour
{
    public float minIntensity;
    public float maxIntensity;
    private Light lightCandle;
    public float variation;
    public float maxVariation;

    // Start is called before the first frame update
    void Start()
    {
        lightCandle = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        variation = Random.Range(-maxVariation, maxVariation);
        lightCandle.intensity = lightCandle.intensity + variation;
        // A starting intensity outside the range is pulled into it on the first frame.
        lightCandle.intensity = Mathf.Clamp(lightCandle.intensity, minIntensity, maxIntensity);
    }
}
