using UnityEngine;

/// <summary>
/// Checklist that ticks each task while it is complete.
/// </summary>
public class PlayerChecklistUI : MonoBehaviour
{
    [SerializeField] private PlayerTask[] tasks = new PlayerTask[0];
    [SerializeField] private GameObject[] ticks = new GameObject[0];

    public void Show() => gameObject.SetActive(true);

    public void Hide() => gameObject.SetActive(false);

    private void Update()
    {
        for (int i = 0; i < tasks.Length; i++)
        {
            ticks[i].SetActive(tasks[i].IsComplete);
        }
    }
}
