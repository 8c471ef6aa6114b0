// Stand-in for Unity's UI (UnityEngine.UI Text, Image, Button; UnityEngine.Events),
// Canvas, TextMesh, SpriteRenderer, Sprite (a blank placeholder with a name),
// AudioSource, AudioClip and Animator. Nothing is drawn or heard: each keeps its state.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public int fontSize = 14;
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    // The host wires onClick in the scene, as the scene file would.
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    // States are names. The default state plays whenever the object becomes active; the host
    // registers a state's animation events (time in seconds, method, argument), sent by name
    // to the object's scripts once the state has played that long.
    public class Animator : Behaviour
    {
        public string defaultState = "";
        public List<(string state, float time, string method, object arg)> events = new List<(string, float, string, object)>();
        [NonSerialized] string state = "";
        [NonSerialized] float stateTime;
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public string stateName { get { return state; } }

        public void AddEvent(string state, float time, string method, object arg = null) { events.Add((state, time, method, arg)); }

        public void Play(string stateName)
        {
            if (stateName != state) Play(stateName, 0, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            stateTime = normalizedTime == 0 ? -1e-6f : normalizedTime;
        }

        public void SetBool(string name, bool value) { bools[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }

        internal void Advance(float deltaTime)
        {
            string playing = state;
            float from = stateTime;
            stateTime += deltaTime;
            foreach (var e in events.ToArray())
                if (e.state == playing && e.time > from && e.time <= stateTime && state == playing)
                    Engine.SendMessage(gameObject, e.method, e.arg);
        }
    }
}
