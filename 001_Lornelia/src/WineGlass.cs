using UnityEngine;

/// <summary>
/// Glass a human fills and a cat knocks empty.
/// </summary>
public class WineGlass : MonoBehaviour, IInteractable
{
    [SerializeField] private GameObject wine;

    private bool active;
    public bool Active
    {
        get => active;
        set
        {
            active = value;
            wine.SetActive(active);
        }
    }

    public bool CanInteract(IInteracter interacter) => true;

    public void DoInteract(IInteracter sender)
    {
        Active = sender.InteractSource == InteractSource.Human;
    }
}
