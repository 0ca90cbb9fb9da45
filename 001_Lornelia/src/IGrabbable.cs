using UnityEngine;

/// <summary>
/// Something a hand can hold; the hand moves GrabAnchor so that GrabPoint, when set, meets it.
/// </summary>
public interface IGrabbable
{
    bool CanGrab { get; }
    Transform GrabAnchor { get; }
    Transform GrabPoint { get; }
    void OnGrab(IGrabber grabber);
    void OnRelease();
}
