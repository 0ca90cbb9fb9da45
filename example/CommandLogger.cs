using Lornelia.Interaction;
using UnityEngine;

/// <summary>
/// Receiver in the house scene that logs each game command sent to its object.
/// </summary>
public class CommandLogger : MonoBehaviour
{
    private void OnGameCommand(GameCommandType command)
    {
        Debug.Log(gameObject.name + " received " + command);
    }
}
