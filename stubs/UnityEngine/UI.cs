// Stand-in for the Unity engine: the one UI element the game uses.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }
}
