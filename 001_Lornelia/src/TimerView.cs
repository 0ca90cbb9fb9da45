/*
 * Each frame, shows the dinner timer's remaining seconds while a game is Playing and blanks the
 * text otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Lornelia;

public class TimerView : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI targetText;
    private DinnerTimerSystem timerSystem;
    private PlayerGameSystem playerSystem;

    private void Start()
    {
        // Systems are looked up in Start, before the Update callback is added, so OnUpdate never
        // sees them unset.
        timerSystem = Game.GetSystem<DinnerTimerSystem>();
        playerSystem = Game.GetSystem<PlayerGameSystem>();
        UnityPostCallback.Add(Lornelia.EUnityCallback.Update, OnUpdate);
    }

    private void OnDestroy()
    {
        UnityPostCallback.Remove(Lornelia.EUnityCallback.Update, OnUpdate);
    }

    private bool OnUpdate()
    {
        if (playerSystem.GameState == GameState.Playing)
        {
            // The "0" format rounds to a whole number, so 12.6 seconds left shows as "13".
            targetText.text = timerSystem.GetTimeLeft().ToString("0");
        }
        else
        {
            targetText.text = "";
        }
        return true;
    }
}
