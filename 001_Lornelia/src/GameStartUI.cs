using UnityEngine;

/// <summary>
/// Start screen that marks each cat slot as it joins.
/// </summary>
public class GameStartUI : MonoBehaviour
{
    [SerializeField] private GameObject[] playerJoinedMarkers = new GameObject[0];

    public static GameStartUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Show() => gameObject.SetActive(true);

    public void Hide() => gameObject.SetActive(false);

    public void AssignPlayer(int index)
    {
        playerJoinedMarkers[index].SetActive(true);
    }
}
