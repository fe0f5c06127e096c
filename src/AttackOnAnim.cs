/*
 * Forwards animation events on this object to the player's attack and dash-end handlers.
 */
using UnityEngine;

public class AttackOnAnim : MonoBehaviour
{
    [SerializeField]
    private PlayerController pc;

    public void Attack()
    {
        pc.Attack();
    }
    public void DashEnd()
    {
        pc.DashEnd(); 
    }

}
