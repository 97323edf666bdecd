// Stand-in for TextMeshPro (TMPro.TextMeshPro): a plain stand-in that keeps its text, colour and size.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36f;
    }
}
