// Stand-in for the Unity engine's Animator, AudioSource, AudioClip and UI Text: they keep what
// they are told, so the host can read it back. Nothing is animated, played or drawn. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }

        /// <summary>Host: a bool or trigger as last set.</summary>
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool value) && value; }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Host: every clip played, in order.</summary>
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip) { played.Add(clip); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}
