/*
 * Shared end screen. Awake publishes the instance, and Show activates the screen with exactly one
 * of the two winner objects on. Instance stays unset until the object has first been active.
 */
using UnityEngine;

/// <summary>
/// End screen that shows who won.
/// </summary>
public class GameEndUI : MonoBehaviour
{
    [SerializeField] private GameObject catsWonObject;
    [SerializeField] private GameObject humanWonObject;

    public static GameEndUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Show(bool catsWon)
    {
        gameObject.SetActive(true);
        catsWonObject.SetActive(catsWon);
        humanWonObject.SetActive(!catsWon);
    }

    public void Hide() => gameObject.SetActive(false);
}
