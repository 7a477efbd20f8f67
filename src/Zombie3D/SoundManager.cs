/*
 * Plays sound effects on AudioSource components of the manager's own object. The first source that
 * is not playing is reused; if every source is busy, a new one is added. A looped source keeps
 * playing, so it stays out of reuse until it is stopped.
 */
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Plays effects on its own audio sources, reusing one that has finished.
    /// </summary>
    public class SoundManager : Singleton<SoundManager>
    {
        public AudioSource PlayEffect(AudioClip clip, bool loop = false)
        {
            AudioSource source = null;
            foreach (AudioSource s in GetComponents<AudioSource>())
            {
                if (!s.isPlaying)
                {
                    source = s;
                    break;
                }
            }
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }
            source.clip = clip;
            source.loop = loop;
            source.Play();
            return source;
        }
    }
}
