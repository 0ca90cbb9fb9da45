/*
 * Keeps a candle's lights and particle emission in step with a single on/off flag, which Start
 * sets from startsActive. A human interaction toggles the flag, a cat interaction only puts it
 * out, and tipping the candle past maxAngle from upright puts it out on the next Update. It can be
 * grabbed by its own transform and does nothing on grab or release.
 */
using UnityEngine;

public class Candle : MonoBehaviour, IInteractable, IGrabbable
{
    [SerializeField] private bool startsActive;
    [SerializeField] private Transform grabPoint;

    [SerializeField] private float maxAngle = 80;
    [SerializeField] private Light[] lights = new Light[0];
    [SerializeField] private ParticleSystem[] particles = new ParticleSystem[0];

    private Rigidbody body;

    private bool active;
    /// <summary>
    /// The setter pushes the new state to every non-null light and particle emitter, so assigning
    /// through Active is what keeps the visuals matching the flag. Null array slots are skipped.
    /// </summary>
    public bool Active
    {
        get => active;
        set
        {
            active = value;

            foreach (var light in lights)
            {
                if (light != null)
                {
                    light.enabled = active;
                }
            }

            foreach (var particle in particles)
            {
                if (particle != null)
                {
                    var emission = particle.emission;
                    emission.enabled = active;
                }
            }
        }
    }

    public bool CanInteract(IInteracter interacter)
    {
        return interacter.InteractSource == InteractSource.Human || interacter.InteractSource == InteractSource.Cat;
    }

    public bool CanGrab => true;
    public Transform GrabAnchor => transform;
    public Transform GrabPoint => grabPoint;

    void Start()
    {
        Active = startsActive;
    }

    void ToggleActive()
    {
        Active = !Active;
    }

    void Update()
    {
        // Vector3.Angle gives 0 to 180 degrees between the candle's up and world up. With the
        // default 80, a candle lying on its side at 90 goes out, while one leaning at 45 stays
        // lit.
        if (Active && Vector3.Angle(transform.up, Vector3.up) >= maxAngle)
        {
            Active = false;
        }
    }

    public void DoInteract(IInteracter sender)
    {
        if (sender.InteractSource == InteractSource.Human)
        {
            ToggleActive();
        }
        else if (sender.InteractSource == InteractSource.Cat)
        {
            Active = false;
        }
    }

    public void OnGrab(IGrabber grabber)
    {
    }

    public void OnRelease()
    {
    }
}
