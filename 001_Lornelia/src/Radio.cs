/*
 * Cycles through audio clips as channels: each interaction steps to the next channel and plays it,
 * and a null slot stops playback. Emission of a child particle system follows whether audio is
 * playing. The radio can be grabbed by its own transform without a grab point, and IsPlaying
 * reports the playback state.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Radio : MonoBehaviour, IGrabbable, IInteractable
{
    [SerializeField] private AudioClip[] channels = new AudioClip[1];

    [SerializeField] public bool startsActive;
    [SerializeField] private int initialChannel;

    private AudioSource audioSource;
    private int currentChannel;

    private ParticleSystem particles;

    public bool CanGrab => true;

    public Transform GrabAnchor => transform;

    public Transform GrabPoint => null;

    public bool CanInteract(IInteracter interacter) => true;
    public bool IsPlaying { get { return audioSource.isPlaying; } }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        particles = GetComponentInChildren<ParticleSystem>();
    }

    private void Start()
    {
        currentChannel = initialChannel;

        if (startsActive)
        {
            Play();
        }
    }

    [ContextMenu("SwitchChannel")]
    public void NextChannel()
    {
        // The channel index wraps with modulo. With three channels, channel 2 steps to 0.
        currentChannel = (currentChannel + 1) % channels.Length;
        Play();
    }

    public void Play()
    {
        if (channels[currentChannel] == null)
        {
            audioSource.Stop();
        }
        else
        {
            audioSource.clip = channels[currentChannel];
            audioSource.Play();
        }

        if (particles != null)
        {
            var emission = particles.emission;
            // This is read after Play or Stop, so emission is off when a null channel has stopped
            // the audio.
            emission.enabled = audioSource.isPlaying;
        }
    }

    public void OnGrab(IGrabber grabber)
    {

    }

    public void OnRelease()
    {

    }

    public void DoInteract(IInteracter sender)
    {
        NextChannel();
    }
}
