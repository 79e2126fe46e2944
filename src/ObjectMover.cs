/*
 * Steps this object along its x axis with the beat results: forward by moveCount on each
 * successful bit, back by the same amount on each failed one.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    [SerializeField] private float moveCount = 1f;

    private void Awake()
    {
        GlobalGameEvents.OnSuccesfulBit += MoveForward;
        GlobalGameEvents.OnFailedBit += MoveBackwards;
    }

    private void OnDestroy()
    {
        GlobalGameEvents.OnSuccesfulBit -= MoveForward;
        GlobalGameEvents.OnFailedBit -= MoveBackwards;
    }

    /// <summary>
    /// Translate moves in the object's local space by default.
    /// </summary>
    public void MoveForward()
    {
        transform.Translate(moveCount, 0, 0);
    }

    public void MoveBackwards()
    {
        transform.Translate(-moveCount, 0, 0);
    }
}
