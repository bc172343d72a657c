// Stand-in for the game engine's audio: AudioClip placeholders and an AudioSource that holds its
// settings and play state. There is no sound device.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name = "clip") { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        bool playing;

        /// <summary>True after Play until Stop (a clip never ends on its own here).</summary>
        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;

        public void Play() { if (enabled && gameObject.activeInHierarchy) playing = true; }
        public void Stop() => playing = false;
        /// <summary>The last effect played over this source (there is no sound device).</summary>
        public AudioClip lastOneShot;

        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
    }
}
