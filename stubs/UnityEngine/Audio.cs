// Stand-ins for UnityEngine's AudioClip and AudioSource. This is the speaker's stand-in: nothing
// is heard; a source keeps its play state and the one-shots it was asked to play.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        private bool m_bPlaying;

        public AudioClip clip;
        public List<AudioClip> m_lPlayedOneShots = new List<AudioClip>();

        public bool isPlaying
        {
            get { return m_bPlaying; }
        }

        public void Play()
        {
            m_bPlaying = (clip != null);
        }

        public void Stop()
        {
            m_bPlaying = false;
        }

        public void Pause()
        {
            m_bPlaying = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            m_lPlayedOneShots.Add(oneShot);
        }
    }
}
