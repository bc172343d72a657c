// Stand-in for the game engine's audio: AudioClip placeholders and an AudioSource that holds its
// settings and play state. There is no sound device.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name = "clip", float length = 1) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool mute;
        public bool loop;
        public bool playOnAwake = true;
        bool playing;

        /// <summary>True after Play until Stop (a clip never ends on its own here).</summary>
        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;
        /// <summary>The last clip given to PlayOneShot (for the host to read).</summary>
        public AudioClip lastOneShot { get; private set; }
        public int oneShots { get; private set; }

        public void Play() { if (enabled && gameObject.activeInHierarchy) playing = true; }
        public void Play(ulong delay) => Play();
        public void Stop() => playing = false;
        public void Pause() => playing = false;
        public void UnPause() => Play();
        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; oneShots++; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => PlayOneShot(oneShot);
    }
}
