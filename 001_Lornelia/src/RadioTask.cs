/*
 * Marks the task complete whenever the radio is playing and incomplete again when it stops,
 * checked every frame.
 */
using UnityEngine;

public class RadioTask : PlayerTask
{
    [SerializeField] private Radio radio;

    void Update()
    {
        if (radio.IsPlaying && !IsComplete)
        {
            IsComplete = true;
        }
        else if (!radio.IsPlaying && IsComplete)
        {
            IsComplete = false;
        }
    }
}
