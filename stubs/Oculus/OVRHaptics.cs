// Stand-in for the Oculus Integration's OVRHaptics (engine plug-in, not available here): each channel keeps the last clip sent.
public static class OVRHaptics
{
    public static readonly OVRHapticsChannel[] Channels = { new OVRHapticsChannel(), new OVRHapticsChannel() };

    public class OVRHapticsChannel
    {
        public OVRHapticsClip LastClip { get; private set; }

        public void Preempt(OVRHapticsClip clip) => LastClip = clip;
    }
}

public class OVRHapticsClip
{
    public readonly byte[] Samples;
    public readonly int Count;

    public OVRHapticsClip(byte[] samples, int samplesCount)
    {
        Samples = samples;
        Count = samplesCount;
    }
}
