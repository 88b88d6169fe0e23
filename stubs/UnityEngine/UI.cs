// Stand-in for Unity's UI, events, audio and TextMeshPro (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.Audio, TMPro): plain components holding what the scripts set. Nothing is drawn and
// no sound is played.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        internal override void ResetCopy() => onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent
        {
        }
    }

    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Slider : Behaviour
    {
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    /// <summary>No sound device: a one-shot prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("plays " + clip.name);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; }
    }
}
