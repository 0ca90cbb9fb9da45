/*
 * Counts down one game round and, once the set number of seconds has passed, ends a game that is
 * still in the Playing state with the cats as winners. SetAndStartTimer resets the elapsed time
 * and hooks the Update check, and GetTimeLeft reports the remaining seconds for display.
 */
using System.Collections.Generic;
using UnityEngine;
using Lornelia;
using Lornelia.VR;

public class DinnerTimerSystem : IGameSystem
{
    public bool IsInitialized { get; private set; }

    private TimeSince timeSinceStart;
    private float duration;

    public void Initialize()
    {
        IsInitialized = true;
    }

    public void Dispose()
    {
        UnityPostCallback.Remove(EUnityCallback.Update, OnTimerUpdate);
    }

    public void SetAndStartTimer(float seconds)
    {
        // Starting the timer again restarts the count from zero.
        timeSinceStart = 0;
        duration = seconds;
        UnityPostCallback.Add(EUnityCallback.Update, OnTimerUpdate);
    }

    /// <summary>
    /// Clamped at zero, so with a duration of 300 and 310 seconds elapsed this returns 0 rather
    /// than -10.
    /// </summary>
    public float GetTimeLeft() => Mathf.Max(0, duration - timeSinceStart);

    private bool OnTimerUpdate()
    {
        if (timeSinceStart < duration)
        {
            return true; // keep looping
        }

        PlayerGameSystem system = Game.GetSystem<PlayerGameSystem>();
        // EndGame is only called while Playing, so a round already ended by other means is left as
        // it is.
        if (system.GameState == GameState.Playing)
        {
            system.EndGame(catsWon:true);
        }



        return false; // stop looping
    }
}
