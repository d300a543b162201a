// Stand-in for Unity's UI components (UnityEngine.UI) and TextMesh Pro: they hold what they show.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class RawImage : Component
    {
        public Texture2D texture;
        public Rect uvRect = new Rect(0, 0, 1, 1);
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action listener)
            {
                this.listeners.Add(listener);
            }

            /// <summary>Clicks the button.</summary>
            public void Invoke()
            {
                this.listeners.ForEach(l => l());
            }
        }
    }
}

namespace TMPro
{
    /// <summary>
    /// Has no text property here, unlike TextMesh Pro's class.
    /// </summary>
    public class TextMeshProUGUI : Component
    {
    }
}
