/*
 * A grabbable item assigned to one zone type. Grabbing lights up zones of that type and releasing
 * turns all highlights off, while IsTidy defers to TidyZone's bounds test.
 */
using UnityEngine;

public class Tidyable : MonoBehaviour, IGrabbable
{
    [SerializeField]
    private TidyZone.ZoneType targetZone;
    [SerializeField]
    private Transform grabAnchor;
    [SerializeField]
    private Transform grabPoint;

    public TidyZone.ZoneType TargetZone
    {
        get => targetZone;
        set => targetZone = value;
    }
    public bool CanGrab => true;
    /// <summary>
    /// Falls back to the object's own transform when no anchor is set.
    /// </summary>
    public Transform GrabAnchor => grabAnchor != null ? grabAnchor : transform;
    public Transform GrabPoint => grabPoint;

    public virtual bool IsTidy() => TidyZone.IsTidy(this);

    public void HighlightZones() => TidyZone.HighlightRelevantZones(targetZone);

    /// <summary>
    /// Passing None turns off every zone, since no zone is expected to carry that type.
    /// </summary>
    public void UnHighlightZone() => TidyZone.HighlightRelevantZones(TidyZone.ZoneType.None);

    public virtual void OnGrab(IGrabber grabber) => HighlightZones();

    public void OnRelease() => UnHighlightZone();
}
