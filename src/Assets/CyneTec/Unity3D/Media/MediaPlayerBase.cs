using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Media
{
    /// <summary>
    /// Plays sounds from Resources under the sounds path (e.g. "Sounds/" + "Effects/drip") through
    /// AudioSources on the root object. Clips are cached by name until Clear; a missing clip plays
    /// nothing and lasts zero.
    /// </summary>
    public class MediaPlayerBase
    {
        // Pause between the sounds of one line.
        private const float SoundsLinePause = 0.5f;

        private readonly GameObject _root;
        private readonly string _soundsPath;
        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        private readonly List<AudioSource> _sources = new List<AudioSource>();
        private readonly SoundsLineHost _host;

        public MediaPlayerBase(GameObject root, string soundsPath)
        {
            _root = root;
            _soundsPath = soundsPath;
            _host = root.AddComponent<SoundsLineHost>();
        }

        public void PlaySound(string name, bool isStopAllSounds = true)
        {
            if (isStopAllSounds)
                StopAllSounds();

            Play(name);
        }

        /// <summary>
        /// After the delay plays the sounds one after another, each stopping the others. A new line
        /// or StopAllSounds cancels what is left of the previous line.
        /// </summary>
        public void PlaySoundsLine(TimeSpan delay, params string[] sounds)
        {
            _host.StopAllCoroutines();
            _host.StartCoroutine(SoundsLine(delay, sounds));
        }

        /// <summary>
        /// Drops the cached clips, so the next play loads them again (after a language change).
        /// </summary>
        public void Clear()
        {
            _clips.Clear();
        }

        public void StopAllSounds()
        {
            _host.StopAllCoroutines();
            StopSources();
        }

        public TimeSpan GetSoundDuration(string name)
        {
            var clip = GetClip(name);
            return clip == null ? TimeSpan.Zero : TimeSpan.FromSeconds(clip.length);
        }

        private IEnumerator SoundsLine(TimeSpan delay, string[] sounds)
        {
            yield return new WaitForSeconds((float) delay.TotalSeconds);

            foreach (var sound in sounds)
            {
                StopSources();
                Play(sound);
                yield return new WaitForSeconds((float) GetSoundDuration(sound).TotalSeconds + SoundsLinePause);
            }
        }

        private void Play(string name)
        {
            var clip = GetClip(name);
            if (clip == null)
                return;

            // A free source is reused, so sounds played over others get a source of their own.
            var source = _sources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = _root.AddComponent<AudioSource>();
                _sources.Add(source);
            }

            source.clip = clip;
            source.Play();
        }

        private void StopSources()
        {
            foreach (var source in _sources)
            {
                source.Stop();
            }
        }

        private AudioClip GetClip(string name)
        {
            AudioClip clip;
            if (!_clips.TryGetValue(name, out clip))
            {
                clip = Resources.Load<AudioClip>(_soundsPath + name);
                if (clip != null)
                    _clips.Add(name, clip);
            }
            return clip;
        }
    }

    /// <summary>
    /// Runs the media player's sound lines on the root object.
    /// </summary>
    public class SoundsLineHost : MonoBehaviour
    {
    }
}
