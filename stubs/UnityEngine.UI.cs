// Stand-in for Unity's UnityEngine.UI and UnityEngine.Events: the fields the scripts read and write,
// and onClick.Invoke() for the host's click. Nothing is drawn.
using System;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) { calls += call; }
        public void Invoke() { calls?.Invoke(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class ScrollRect : Component
    {
        public RectTransform content;
        public Vector2 velocity;
    }
}
