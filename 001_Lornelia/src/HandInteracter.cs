/*
 * Lets a VR hand, acting as a human, interact with and grab objects it touches, then carries the
 * held object every Update. OnTriggerStay starts an interaction while the interact button is down
 * and a grab while the grab button is down, and both need an empty hand. OnUpdate places the held
 * object on the hand and releases it once the grab button is up. Grabbing makes the object's
 * Rigidbody kinematic and stops it colliding with the body collider; release undoes both and
 * throws the object with the estimated hand velocity.
 */
using Lornelia;
using Lornelia.Input;
using UnityEngine;
using Valve.VR.InteractionSystem;

public class HandInteracter : MonoBehaviour, IInteracter, IGrabber
{
    [SerializeField] private ButtonInputAction interactAction;
    [SerializeField] private ButtonInputAction grabAction;
    [SerializeField] private VelocityEstimator velocityEstimator;
    [SerializeField] private Collider bodyCollider;

    /// <summary>
    /// This starts false, so no interaction can fire until OnUpdate has seen the interact button
    /// up. Using an interaction clears it again, so one press fires at most once.
    /// </summary>
    private bool canInteractAgain;

    public bool IsHoldingObject => GrabbedObject != null;
    public IGrabbable GrabbedObject { get; private set; }

    public InteractSource InteractSource => InteractSource.Human;

    void Start()
    {
        UnityPostCallback.Add(EUnityCallback.Update, OnUpdate);
    }

    private void OnDestroy()
    {
        UnityPostCallback.Remove(EUnityCallback.Update, OnUpdate);
    }

    private bool OnUpdate()
    {
        if (IsHoldingObject)
        {
            if (!grabAction.IsDown || GrabbedObject == null)
            {
                Release();
            }
            else
            {
                Transform anchor = GrabbedObject.GrabAnchor;

                Vector3 targetPosition = transform.position;
                Quaternion targetRotation = transform.rotation;

                // Rotate -> it's relative to the grab point
                if (GrabbedObject.GrabPoint != null)
                {
                    Transform grabPoint = GrabbedObject.GrabPoint;
                    // Multiplying by the inverse of the grab point's local rotation turns the
                    // anchor so that the grab point, not the anchor, takes the hand's rotation.
                    // The grab point's local offset, scaled through the anchor, is then subtracted
                    // so that the grab point sits at the hand.
                    targetRotation = targetRotation * Quaternion.Inverse(grabPoint.localRotation);
                    targetPosition -= anchor.TransformVector(grabPoint.localPosition);
                }

                anchor.SetPositionAndRotation(targetPosition, targetRotation);

                // While an object is held, a fresh interact press goes to the held object's own
                // IInteractable, for example toggling a held candle. This path does not check
                // CanInteract or canInteractAgain.
                if (interactAction.IsPressed)
                {
                    var interactable = GrabbedObject.GrabAnchor.GetComponent<IInteractable>();

                    if (interactable != null)
                    {
                        interactable.DoInteract(this);
                    }
                }
            }
        }

        if (!interactAction.IsDown)
        {
            canInteractAgain = true;
        }

        return true;
    }

    private void Grab(IGrabbable grabbable)
    {
        GrabbedObject = grabbable;
        var rb = GrabbedObject.GrabAnchor.GetComponent<Rigidbody>();

        if (rb != null)
        {
            // Kinematic mode keeps physics from fighting the per-frame placement. Ignoring
            // collisions with bodyCollider keeps the held object from pushing against the player's
            // body.
            rb.isKinematic = true;

            rb.velocity = Vector3.zero;

            velocityEstimator.BeginEstimatingVelocity();

            foreach (var collider in GrabbedObject.GrabAnchor.GetComponentsInChildren<Collider>())
            {
                Physics.IgnoreCollision(collider, bodyCollider, true);
            }
        }

        grabbable.OnGrab(this);
    }

    public void Release()
    {
        if (!IsHoldingObject) return;

        // The reference is kept so that OnRelease can still be called after GrabbedObject is
        // cleared.
        var grabbedObject = GrabbedObject;

        var rb = GrabbedObject.GrabAnchor.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = false;

            velocityEstimator.FinishEstimatingVelocity();
            // The hand's tracked motion becomes the object's motion, so letting go mid-swing
            // throws the object.
            rb.velocity = velocityEstimator.GetVelocityEstimate();
            rb.angularVelocity = velocityEstimator.GetAngularVelocityEstimate();

            foreach (var collider in GrabbedObject.GrabAnchor.GetComponentsInChildren<Collider>())
            {
                Physics.IgnoreCollision(collider, bodyCollider, false);
            }
        }

        GrabbedObject = null;

        grabbedObject.OnRelease();
    }

    public void OnTriggerStay(Collider other)
    {
        var interactable = other.GetComponentOrAtBody<IInteractable>();

        // Interaction is tried before grabbing, so a touched object can be both interacted with
        // and grabbed in the same physics step when both buttons are down.
        if (interactable != null
            && canInteractAgain
            && interactAction.IsDown
            && interactable.CanInteract(this)
            && !IsHoldingObject)
        {
            interactable.DoInteract(this);

            canInteractAgain = false;
        }

        var grabbable = other.GetComponentOrAtBody<IGrabbable>();

        if (grabbable != null
            && grabAction.IsDown
            && grabbable.CanGrab
            && !IsHoldingObject)
        {
            Grab(grabbable);
        }
    }
}
