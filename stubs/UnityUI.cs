/*
 * Stand-in for Unity's UI, event, sprite atlas and video packages (UnityEngine.UI, Events,
 * EventSystems, U2D, Video): the members src/ calls. A Slider clamps its value and raises
 * onValueChanged on a change; a SpriteAtlas hands out a new Sprite for a name added to it.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<in T>(T value);

    [Serializable]
    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction listener) => listeners += listener;
        public void Invoke() => listeners?.Invoke();
    }

    [Serializable]
    public class UnityEvent<T>
    {
        private UnityAction<T> listeners;

        public void AddListener(UnityAction<T> listener) => listeners += listener;
        public void Invoke(T value) => listeners?.Invoke(value);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }

    public class Slider : MonoBehaviour
    {
        private float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public UnityEvent<float> onValueChanged { get; } = new();

        public float value
        {
            get => current;
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped == current) { return; }
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly HashSet<string> names = new();

        /// <summary>Stand-in only: packs a sprite into the atlas under its name.</summary>
        public void Add(Sprite sprite) => names.Add(sprite.name);

        public Sprite GetSprite(string name) => names.Contains(name) ? new Sprite { name = name } : null;
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
    }

    public class VideoPlayer : MonoBehaviour
    {
        public VideoClip clip { get; set; }
        public RenderTexture targetTexture { get; set; }
    }
}
