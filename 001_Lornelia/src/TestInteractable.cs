/*
 * A test interactable that always allows interaction and logs whether a human or a cat used it.
 */
using UnityEngine;

public class TestInteractable : MonoBehaviour, IInteractable
{
    public bool CanInteract(IInteracter interacter) => true;

    public void DoInteract(IInteracter sender)
    {
        if (sender.InteractSource == InteractSource.Human)
        {
            Debug.Log("Player Interacting with " + gameObject.name);
        }
        else
        {
            Debug.Log("Cat Interacting with " + gameObject.name);
        }
    }
}
