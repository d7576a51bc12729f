// Stand-in for the Unity engine: the UI components, holding their fields.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
    }
}
