/*
 * Drives a cat from one gamepad once AssignGamepadIndex has run. FixedUpdate moves the Rigidbody
 * by the left stick while Active. OnTriggerStay lets B interact with whatever the trigger touches.
 * The canInteractAgain flag links the two: FixedUpdate re-arms it whenever B is up, and a
 * successful interaction clears it, so holding B gives one interaction per press.
 */
using GamepadInput;
using Lornelia;
using UnityEngine;

/// <summary>
/// Cat walked by a gamepad's left stick; B interacts once per press with what it touches.
/// </summary>
public class CatPlayer : MonoBehaviour, IInteracter
{
    [SerializeField] private float moveSpeed = 2f;

    private Rigidbody body;
    private GamePad.Index index;
    private bool hasGamepad;
    /// <summary>
    /// Starts false, so B must first be seen released in a FixedUpdate before any interaction can
    /// happen.
    /// </summary>
    private bool canInteractAgain;

    public bool Active { get; set; }

    public InteractSource InteractSource => InteractSource.Cat;

    public void AssignGamepadIndex(GamePad.Index index)
    {
        this.index = index;
        hasGamepad = true;
    }

    private void Start()
    {
        body = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (!hasGamepad)
        {
            return;
        }

        if (!GamePad.GetButton(GamePad.Button.B, index))
        {
            canInteractAgain = true;
        }

        Vector2 stick = GamePad.GetAxis(GamePad.Axis.LeftStick, index);
        if (Active && stick.sqrMagnitude > 0)
        {
            // In FixedUpdate deltaTime is the fixed step, and stick y drives world z: stick (0, 1)
            // at speed 2 with a 0.02 s step moves 0.04 units along z.
            body.MovePosition(transform.position + new Vector3(stick.x, 0, stick.y) * (moveSpeed * Time.deltaTime));
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (!Active || !hasGamepad)
        {
            return;
        }

        var interactable = other.GetComponentOrAtBody<IInteractable>();

        // Short-circuit order means CanInteract is asked only after the flag and the button both
        // pass.
        if (interactable != null
            && canInteractAgain
            && GamePad.GetButton(GamePad.Button.B, index)
            && interactable.CanInteract(this))
        {
            interactable.DoInteract(this);
            canInteractAgain = false;
        }
    }
}
