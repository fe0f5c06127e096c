/*
 * Sets target to state while a Player-tagged collider stays in this trigger, and to the opposite
 * once it leaves.
 */
using UnityEngine;

public class TriggerChangeState : MonoBehaviour
{
    [SerializeField] private bool state;
    [SerializeField] private GameObject target;
    private void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            target.SetActive(state);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            target.SetActive(!state);
        }
    }
}
