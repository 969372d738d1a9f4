// A stand-in for Unity's UI, audio, event and scene modules, written for this game: only what its
// scripts and the example call. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> listeners = new();

        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) => listeners.ForEach(l => l(arg));
    }
}

namespace UnityEngine.UI
{
    /// <summary>A change of value tells the listeners, unless it is set without notice.</summary>
    public class ValueControl<T> : Component
    {
        T current;

        public UnityEvent<T> onValueChanged = new();

        internal T Get() => current;

        internal void Set(T value, bool notify)
        {
            if (EqualityComparer<T>.Default.Equals(current, value))
            {
                return;
            }
            current = value;
            if (notify)
            {
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : ValueControl<float>
    {
        public float value { get => Get(); set => Set(value, true); }
    }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => Get(); set => Set(value, true); }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
    }

    public class RawImage : Component
    {
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Holds the exposed parameters; a name that is not exposed is refused.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed = new();

        public AudioMixer(params string[] exposedParameters)
        {
            foreach (var p in exposedParameters)
            {
                exposed[p] = 0;
            }
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>The host registers each scene by name, as code that builds it.</summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> scenes = new();
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            var build = scenes[sceneName];
            GameObject.all.ForEach(g => g.destroyed = true);
            GameObject.all.Clear();
            active.name = sceneName;
            build();
        }
    }
}
