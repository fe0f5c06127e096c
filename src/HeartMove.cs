/*
 * A floating heart pickup that bobs 0.2 units around its start height, spins about its up axis at
 * vitesseRotation degrees per second, and restores a life to a living player who touches it.
 */
using UnityEngine;

public class HeartMove: MonoBehaviour
{
    public float vitesseRotation = 0.5f;

    private Vector3 _startPosition;

    void Start()
    {
        _startPosition = transform.position;
    }

    void Update()
    {
        transform.position = _startPosition + new Vector3(0, Mathf.Sin(Time.time)*0.2f,0);
        transform.Rotate(Vector3.up, vitesseRotation * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider obj)
    {
        if (obj.CompareTag("Player"))
        {
            var player = obj.GetComponent<PlayerController>();
            // A player at zero life cannot pick it up.
            if(player.life > 0)
            {
                player.AddLife();
                Destroy(gameObject);
                // Destroy takes effect at the end of the frame, so this component can still be
                // read here.
                GetComponent<AudioSelector>().Play("collectbonus");
            }
        }
    }
}
