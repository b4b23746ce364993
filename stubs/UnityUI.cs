// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): the plain
// parts that the scripts read and set. Nothing is drawn; the host reads these to show the screen.
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}
