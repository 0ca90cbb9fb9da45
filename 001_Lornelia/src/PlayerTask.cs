using UnityEngine;

/// <summary>
/// A task the human must complete; shown on the checklist.
/// </summary>
public abstract class PlayerTask : MonoBehaviour
{
    public bool IsComplete { get; protected set; }
}
