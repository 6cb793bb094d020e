// Stand-in for the Unity engine: AudioSource. Nothing is heard; it keeps what it was told to play.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        // stand-in only: the clip of the last PlayOneShot
        public AudioClip LastOneShot { get; private set; }

        public void Play() => isPlaying = true;

        public void Pause() => isPlaying = false;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => LastOneShot = clip;
    }
}
