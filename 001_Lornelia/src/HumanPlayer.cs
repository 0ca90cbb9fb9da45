/*
 * Drives the player rig. Walking follows the 2D move input along the headset's horizontal forward
 * and right, and snap turns pivot around the point under the head. SetVRRig must run before either
 * update, because both read VRRig.Head. It also parents the rig to this object and points the body
 * and hand followers at it.
 */
using Lornelia;
using Lornelia.Input;
using Lornelia.VR;
using UnityEngine;

/// <summary>
/// Moves the rig with smooth walking in physics steps and snap turns on Update.
/// </summary>
public class HumanPlayer : MonoBehaviour
{
    [SerializeField] private Axis2DInputAction moveAction;
    [SerializeField] private ButtonInputAction rotateLeftAction;
    [SerializeField] private ButtonInputAction rotateRightAction;
    [SerializeField] private float moveSpeed = 3f;
    [SerializeField] private float rotationInterval = 45f;

    [Header("References")]
    [SerializeField] FollowVRBodyBehaviour bodyFollower;
    [SerializeField] FollowBehaviour leftHandFollower;
    [SerializeField] FollowBehaviour rightHandFollower;

    private Rigidbody body;

    public VRRig VRRig { get; private set; }

    private void Start()
    {
        body = GetComponent<Rigidbody>();

        UnityPostCallback.Add(EUnityCallback.FixedUpdate, OnUpdate);
        UnityPostCallback.Add(EUnityCallback.Update, OnTurnUpdate);
    }

    private void OnDestroy()
    {
        UnityPostCallback.Remove(EUnityCallback.FixedUpdate, OnUpdate);
        UnityPostCallback.Remove(EUnityCallback.Update, OnTurnUpdate);
    }

    private bool OnUpdate()
    {
        Vector2 direction = moveAction.Value;

        if (direction.sqrMagnitude > 0)
        {
            // Flattening the head vectors and normalizing them again means looking up or down
            // neither slows the walk nor lifts the player.
            Vector3 forward = VRRig.Head.forward.WithY(0);
            forward.Normalize();

            Vector3 right = VRRig.Head.right.WithY(0);
            right.Normalize();

            var movement = forward * direction.y + right * direction.x;
            // The combined vector is normalized, so any stick deflection walks at full moveSpeed.
            // For example, pushing y to 0.5 still moves 3 units per second with the default speed.
            movement = movement.normalized;

            body.MovePosition(transform.position + movement.normalized * (moveSpeed * Time.deltaTime));
        }

        return true;
    }

    /// <summary>
    /// Snap turns read IsPressed, which holds only in the Update phase of the press frame, so they
    /// run on Update rather than in the fixed step.
    /// </summary>
    private bool OnTurnUpdate()
    {
        if (rotateLeftAction.IsPressed)
        {
            // Rotating about the head position, dropped to the rig's height, turns the view in
            // place. The player does not swing around the rig origin when standing away from it.
            transform.RotateAround(VRRig.Head.position.WithY(transform.position.y),
                Vector3.up, -rotationInterval);
        }

        if (rotateRightAction.IsPressed)
        {
            transform.RotateAround(VRRig.Head.position.WithY(transform.position.y),
                Vector3.up, rotationInterval);
        }

        return true;
    }

    public void SetVRRig(VRRig vrRig)
    {
        VRRig = vrRig;
        // Passing false keeps the rig's local pose values, so the rig sits relative to this
        // object's origin.
        VRRig.transform.SetParent(transform, false);

        bodyFollower.SetRigToFollow(VRRig);
        leftHandFollower.SetTransformToFollow(VRRig.LeftHand);
        rightHandFollower.SetTransformToFollow(VRRig.RightHand);
    }
}
