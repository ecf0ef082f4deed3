/*
 * Wraps the AudioSource on the same object as a player. The properties read and write the source's
 * loop, volume, pitch and mute flags. Play, Pause and Stop drive the source and keep a paused flag
 * of their own, and the three coroutine methods run those same controls as one-step routines. Each
 * frame, Update checks that state against the source's isPlaying, so OnComplete fires once when
 * playback ends by itself. Awake must have cached the source before any member is used.
 */
using System.Collections;
using Evvavo.Public;
using UnityEngine;

namespace Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3
{
    /// <summary>
    /// The audio player: plays the AudioSource on its own object and raises OnComplete when a
    /// clip that is not looped plays to its end.
    /// </summary>
    public class EvvavoAudio : EvvavoObject
    {
        public enum SetLoopedOptions
        {
            Looped,
            NotLopped
        }

        public event System.Action OnComplete;

        private AudioSource _audioSource;
        /// <summary>
        /// True only between a Pause of a playing source and the next Play or Stop; Play reads it
        /// to choose UnPause over a fresh Play.
        /// </summary>
        private bool        _isPaused;
        // Set while the source plays on its own; Pause and Stop clear it, so only the clip's own
        // end raises OnComplete.
        private bool        _wasPlaying;

        private void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        public SetLoopedOptions SetLoopedOption
        {
            get => _audioSource.loop ? SetLoopedOptions.Looped : SetLoopedOptions.NotLopped;
            set => _audioSource.loop = value == SetLoopedOptions.Looped;
        }

        public float Volume
        {
            get => _audioSource.volume;
            set => _audioSource.volume = value;
        }

        public float Speed
        {
            get => _audioSource.pitch;
            set => _audioSource.pitch = value;
        }

        public bool IsMuted
        {
            get => _audioSource.mute;
            set => _audioSource.mute = value;
        }

        public double Length => _audioSource.clip.length;

        public double CurrentTime => _audioSource.time;

        public bool IsPlaying()
        {
            return _audioSource.isPlaying;
        }

        public bool IsPaused()
        {
            return _isPaused;
        }

        /// <summary>
        /// A clip that ran to its end without looping counts as stopped: the source no longer plays
        /// and no Pause set the flag.
        /// </summary>
        public bool IsStopped()
        {
            return !IsPlaying() && !IsPaused();
        }

        public void Play()
        {
            if (_isPaused)
            {
                _audioSource.UnPause();
            }
            else
            {
                _audioSource.Play();
            }

            _isPaused   = false;
            _wasPlaying = true;
        }

        public void Pause()
        {
            // Leaving early keeps a stopped source stopped instead of marking it paused.
            if (!IsPlaying())
            {
                return;
            }

            _audioSource.Pause();
            _isPaused   = true;
            _wasPlaying = false;
        }

        public void Stop()
        {
            _audioSource.Stop();
            _isPaused   = false;
            _wasPlaying = false;
        }

        /// <summary>
        /// Moves the play position and starts nothing.
        /// </summary>
        public void Seek(float time)
        {
            _audioSource.time = time;
        }

        public IEnumerator PlaySound()
        {
            Play();
            yield break;
        }

        public IEnumerator PauseCoroutine()
        {
            Pause();
            yield break;
        }

        public IEnumerator StopCoroutine()
        {
            Stop();
            yield break;
        }

        private void Update()
        {
            // A looped clip keeps isPlaying true, so only a clip that is not looped can reach this
            // branch after a Play.
            if (_wasPlaying && !IsPlaying())
            {
                _wasPlaying = false;
                OnComplete?.Invoke();
            }
        }
    }
}
