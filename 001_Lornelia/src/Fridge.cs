/*
 * Opens and closes a door by tweening its local rotation between the angles recorded at Start and
 * openEulerRotation. Only humans can use it, and not while the tween runs. Opening shows
 * toActivated and closing hides it.
 */
using UnityEngine;
using DG.Tweening;

public class Fridge : MonoBehaviour, IInteractable
{
    [SerializeField] private Vector3 openEulerRotation;
    [SerializeField] private float openAnimDuration = 2f;

    [SerializeField] private GameObject toActivated;

    private Vector3 startRotation;
    private bool isOpen;
    private bool isMoving;

    public bool CanInteract(IInteracter sender)
    {
        return !isMoving
            && sender.InteractSource == InteractSource.Human;
    }

    void Start()
    {
        startRotation = this.transform.localEulerAngles;
    }

    public void DoInteract(IInteracter sender)
    {
        MoveDoor();
    }

    [ContextMenu("MoveDoor")]
    void MoveDoor()
    {
        isMoving = true;
        isOpen = !isOpen;
        // This needs a Turkey component on toActivated. Once that turkey has been grabbed, the
        // door no longer changes the object's active state.
        if (!toActivated.GetComponent<Turkey>().HasBeenGrabbed)
        {
            toActivated.SetActive(isOpen);
        }
        transform.DOLocalRotate(isOpen ? openEulerRotation : startRotation, openAnimDuration, RotateMode.Fast)
         .SetEase(Ease.OutQuad)
         .OnComplete(() => { isMoving = false; });
    }
}
