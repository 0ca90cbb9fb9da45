/*
 * Runs a one-time oven cycle. A human opens and closes the door with a rotation tween, and once
 * the door has finished closing with the turkey in its zone, cooking starts. After cookingSeconds
 * the turkey is marked cooked and its target zone becomes the dining table, while enableOnCook and
 * enableOnCookDone show the progress. Interaction is refused during the tween and while cooking.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Stove : MonoBehaviour, IInteractable
{
    [SerializeField] private Vector3 openEulerRotation;
    [SerializeField] private float openAnimDuration = 2f;

    [SerializeField] private int cookingSeconds;

    [SerializeField] private GameObject toCook;
    [SerializeField] private GameObject enableOnCook;
    [SerializeField] private GameObject enableOnCookDone;

    private Vector3 startRotation;
    private bool isOpen;
    private bool isMoving;
    private bool isCooking;
    private bool canCook;
    private bool hasCooked;

    public bool CanInteract(IInteracter sender)
    {
        return !isCooking
            && !isMoving
            && sender.InteractSource == InteractSource.Human;
    }

    void Start()
    {
        startRotation = this.transform.localEulerAngles;
        enableOnCook.SetActive(false);
        enableOnCookDone.SetActive(false);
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
        // canCook is set only when a tween ends: true after closing and false after opening.
        // Cooking therefore cannot start with the door open or still moving.
        transform.DOLocalRotate(isOpen ? openEulerRotation : startRotation, openAnimDuration, RotateMode.Fast)
         .SetEase(Ease.OutQuad)
         .OnComplete(() => { isMoving = false; canCook = !isOpen; });
    }

    public void Update()
    {
        if (toCook.GetComponent<Turkey>().IsInZone()
            && !isCooking
            && canCook
            && !hasCooked)
        {
            // hasCooked is set before cooking starts, so the check fails on later frames and the
            // turkey cooks only once.
            hasCooked = true;
            StartCooking();
        }
    }

    public void StartCooking()
    {
        isCooking = true;
        enableOnCook.SetActive(true);
        enableOnCookDone.SetActive(false);
        StartCoroutine(Cooking());
    }

    IEnumerator Cooking()
    {
        // WaitForSeconds uses scaled game time, so a cookingSeconds of 30 means 30 seconds of
        // unpaused play.
        yield return new WaitForSeconds(cookingSeconds);
        toCook.GetComponent<Turkey>().TargetZone = TidyZone.ZoneType.DiningTable;
        toCook.GetComponent<Turkey>().SetCooked();
        isCooking = false;
        enableOnCook.SetActive(false);
        enableOnCookDone.SetActive(true);
    }
}
