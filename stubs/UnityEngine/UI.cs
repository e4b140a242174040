// Stand-in for Unity's UI, events and TextMeshPro, written from this project's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
    }

    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (Action<T> call in listeners.ToArray()) call(arg); }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// Setting isOn here fires no event, while Unity's Toggle raises onValueChanged when the
        /// value changes.
        /// </summary>
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
        public RectOffset padding = new RectOffset();
    }

    public class VertexHelper
    {
        readonly List<Vector3> verts = new List<Vector3>();
        readonly List<int> indices = new List<int>();
        public void Clear() { verts.Clear(); indices.Clear(); }
        /// <summary>
        /// Color and uv are dropped, so only the positions and triangles are kept.
        /// </summary>
        public void AddVert(Vector3 position, Color color, Vector2 uv) => verts.Add(position);
        public void AddTriangle(int a, int b, int c) => indices.AddRange(new[] { a, b, c });
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.Events;

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public class TextEvent : UnityEvent<string> { }
        public TextEvent onValueChanged = new TextEvent();
        public TextEvent onEndEdit = new TextEvent();
        string value = "";

        /// <summary>Setting the text fires onValueChanged.</summary>
        public string text
        {
            get => value;
            set { this.value = value ?? ""; onValueChanged.Invoke(this.value); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject;
    }
}
