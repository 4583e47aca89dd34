// Stands in for the engine's UI packages, Unity UI's Button and TextMesh Pro's text, with only the
// members that src/ calls.
using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// A button on the screen; the scene wires its press.
    /// </summary>
    public class Button : MonoBehaviour
    {
    }
}

namespace TMPro
{
    /// <summary>
    /// A line of text on the screen.
    /// </summary>
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
    }
}
