// Stand-in for TextMeshPro (engine plug-in, not available here): a UI text that keeps the string it shows.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
