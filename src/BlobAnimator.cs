/*
 * Relays the blob's jump animation events (begin, land, end) to its BlobEnemy, which uses them to
 * switch its jump state.
 */
using UnityEngine;

public class BlobAnimator : MonoBehaviour
{
    [SerializeField]
    private BlobEnemy controller;

    public void AnimationJumpBegin()
    {
        controller.AnimationJumpBegin();
    }

    public void AnimationJumpLand()
    {
        controller.AnimationJumpLand();
    }

    public void AnimationJumpEnd()
    {
        controller.AnimationJumpEnd();
    }
}
