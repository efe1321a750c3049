// Stand-in for the Unity engine's AudioClip and AudioSource (UnityEngine), written for this project from its callers.
// Nothing is heard: a source only keeps whether it is playing (a placeholder clip lasts one second).

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        double startTime = -1;
        double endTime = -1;

        public bool isPlaying
        {
            get { return startTime >= 0 && (loop || Time.time < endTime); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            if (clip == null)
            {
                return;
            }
            startTime = Time.time + delay;
            endTime = startTime + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
        }

        public void Stop()
        {
            startTime = -1;
        }
    }
}
