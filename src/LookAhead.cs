/*
 * Turns the animated character's head toward a point ahead of and to the right of HeadTransform
 * during the base-layer IK pass, and raises that point while the Locomotion.Idle state is playing.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class LookAhead : MonoBehaviour
{
    public Transform HeadTransform;

    // Declare variables
    private Animator m_Animator;

    // Use this for initialization
    void Start()
    {
        // Set variables
        this.m_Animator = this.GetComponent<Animator>();
    }

    void OnAnimatorIK(int layerIndex)
    {
        // Returns early when this component is disabled, so the look-at target and weights are
        // left unchanged.
        if (!this.enabled)
        {
            return;
        }

        // Set look weight
        if (layerIndex.Equals(0))
        {
            // Example: in Locomotion.Idle the target is 10 forward, 10 up and 20 right of the
            // head; in any other state it is 10 forward, 0 up and 20 right.
            float offsetDistance = this.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Locomotion.Idle") ? 10.0f : 0;
            // Set look at position
            Vector3 lookAtPosition = this.HeadTransform.position + this.HeadTransform.forward * 10 + this.HeadTransform.up * offsetDistance + this.HeadTransform.right * 20;
            this.m_Animator.SetLookAtPosition(lookAtPosition);
            // Weights in order are overall 1.0, body 0.1, head 0.9, eyes 1.0 and clamp 0.7.
            this.m_Animator.SetLookAtWeight(1.0f, 0.1f, 0.9f, 1.0f, 0.7f);
        }
    }
}
