/*
 * Plays the serialized Animator state by name when SetState is called, using the Animator cached
 * in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class AnimatorStateSetter : MonoBehaviour
{
    [SerializeField] private string stateName;
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void SetState()
    {
        animator.Play(stateName);
    }
}
