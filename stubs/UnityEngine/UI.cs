// Stands in for Unity's UI components, animator and events: they keep the values set on them, and
// nothing is drawn or laid out.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// There is no layout to bring up to date.
        /// </summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class Font : Object
    {
        /// <summary>
        /// No glyphs are rendered, so every character is missing from the font.
        /// </summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo();
            return false;
        }
    }

    public struct CharacterInfo
    {
        public int advance;
    }

    public class TextGenerator
    {
        public int lineCount;
    }

    public class RectOffset
    {
        public int bottom;
    }

    /// <summary>
    /// Keeps the floats and the triggers set on it, the last trigger last.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public readonly List<string> triggers = new List<string>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out var value) ? value : 0;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction _listeners;

        public void AddListener(UnityAction call)
        {
            _listeners += call;
        }

        public void Invoke()
        {
            _listeners?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Font font;

        /// <summary>
        /// Counts the lines of the text.
        /// </summary>
        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator { lineCount = text.Split('\n').Length }; }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public readonly UnityEvent onClick = new UnityEvent();
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public readonly RectOffset padding = new RectOffset();
    }
}
