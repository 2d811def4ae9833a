// Stand-in for Unity UI's Text (UnityEngine.UI): keeps its font and text.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public Font font { get; set; }
        public string text { get; set; }
    }
}
