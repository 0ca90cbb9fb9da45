using UnityEngine;

/// <summary>
/// Turkey that counts as tidy only once cooked and in its target zone.
/// </summary>
public class Turkey : Tidyable
{
    private bool isCooked;

    public bool HasBeenGrabbed { get; private set; }

    public bool IsInZone() => base.IsTidy();

    public void SetCooked()
    {
        isCooked = true;
    }

    public override bool IsTidy() => isCooked && IsInZone();

    public override void OnGrab(IGrabber grabber)
    {
        HasBeenGrabbed = true;
        base.OnGrab(grabber);
    }
}
