/*
 * Plays sounds through components on the singleton's own object: PlaySound adds one AudioSource
 * per play and records it, and Update polls each frame for stopped plays, destroys their sources
 * and fires their callbacks; shots reuse a single source and are not tracked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public static class SoundButton
    {
        public static string defaultClickSound = "Click";
    }

    /// <summary>
    /// Plays named clips from Resources, each on its own AudioSource; the callback gets the play's
    /// id when the sound has stopped. Shots share one source.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private class Playing
        {
            public int id;
            public AudioSource source;
            public Action<int> callback;
        }

        private readonly List<Playing> m_Playing = new List<Playing>();
        private AudioSource m_ShootSource;
        private int m_LastId;

        public int PlaySound(string name, bool loop = false, Action<int> callback = null, int id = -1)
        {
            // An id of -1 takes the next counter value (1, 2, ...); any other id is used as given,
            // so two plays can share an id.
            if (id == -1)
            {
                id = ++m_LastId;
            }
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(name);
            // A looping source keeps playing, so its entry and callback stay pending until
            // something stops that source.
            source.loop = loop;
            source.Play();
            Playing playing = new Playing();
            playing.id = id;
            playing.source = source;
            playing.callback = callback;
            m_Playing.Add(playing);
            return id;
        }

        public void PlaySoundShoot(string name)
        {
            if (m_ShootSource == null)
            {
                m_ShootSource = gameObject.AddComponent<AudioSource>();
            }
            m_ShootSource.clip = Resources.Load<AudioClip>(name);
            // Playing again restarts the one source, so a new shot cuts off the one before.
            m_ShootSource.Play();
        }

        private void Update()
        {
            // Iterates a copy because entries are removed inside the loop and a callback may start
            // another sound.
            foreach (Playing playing in m_Playing.ToArray())
            {
                if (!playing.source.isPlaying)
                {
                    m_Playing.Remove(playing);
                    Destroy(playing.source);
                    if (playing.callback != null)
                    {
                        playing.callback(playing.id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// No analytics service here: events go to the log.
    /// </summary>
    public class DataAnalysisMgr : TMonoSingleton<DataAnalysisMgr>
    {
        public void CustomEvent(string name, string label = null)
        {
            // With a null label only the name is logged.
            Log.i(label == null ? "CustomEvent " + name : "CustomEvent " + name + " " + label);
        }
    }
}
