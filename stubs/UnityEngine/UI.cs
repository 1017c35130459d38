// Stand-in for the Unity engine: the UI components and events that the scripts use. Nothing is drawn;
// the host prints their state.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        event UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        event UnityAction<T> calls;
        public void AddListener(UnityAction<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine
{
    public struct UILineInfo
    {
        public int startCharIdx;
    }

    public struct TextGenerationSettings
    {
        public Vector2 generationExtents;
        public int fontSize;
    }

    public class TextGenerator
    {
        public IList<UILineInfo> lines { get; } = new List<UILineInfo>();

        // Breaks at line ends and wraps at the width, counted in characters as wide as the font size.
        public bool Populate(string str, TextGenerationSettings settings)
        {
            lines.Clear();
            int width = Math.Max(1, (int)(settings.generationExtents.x / Math.Max(1, settings.fontSize)));
            int start = 0;
            while (true)
            {
                lines.Add(new UILineInfo { startCharIdx = start });
                int end = str.IndexOf('\n', start);
                if (end < 0) end = str.Length;
                if (end - start <= width)
                {
                    if (end == str.Length) return true;
                    start = end + 1;
                    continue;
                }
                int space = str.LastIndexOf(' ', start + width, width);
                start = space > start ? space + 1 : start + width;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        string value = "";
        public int fontSize = 14;
        public virtual string text { get => value; set => this.value = value ?? ""; }
        public TextGenerator cachedTextGenerator { get; } = new TextGenerator();

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) =>
            new TextGenerationSettings { generationExtents = extents, fontSize = fontSize };
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp01(value);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Behaviour
    {
        string current = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        // As in Unity, the event fires whenever the text changes, also when code sets it.
        public string text
        {
            get => current;
            set
            {
                if ((value ?? "") == current) return;
                current = value ?? "";
                onValueChanged.Invoke(current);
            }
        }
    }
}
