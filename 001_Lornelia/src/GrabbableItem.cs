/*
 * Makes an object grabbable with no grab or release side effects. The hand moves grabAnchor, or
 * this transform when none is set, and aligns it by the optional grabPoint.
 */
using UnityEngine;

public class GrabbableItem : MonoBehaviour, IGrabbable
{
    [SerializeField] private Transform grabAnchor;
    [SerializeField] private Transform grabPoint;

    public bool CanGrab => true;
    public Transform GrabAnchor => grabAnchor == null ? transform : grabAnchor;
    public Transform GrabPoint => grabPoint;

    public void OnGrab(IGrabber grabber)
    {
    }

    public void OnRelease()
    {
    }
}
