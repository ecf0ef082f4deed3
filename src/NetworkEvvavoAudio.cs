/*
 * Keeps client copies of an EvvavoAudio on the same object in step with the server's copy. On
 * spawn the server seeds three network variables from its component, while clients copy their
 * values and subscribe to later changes. Each fixed step the server polls its component, writes
 * changed settings into the variables, and turns changes in playing state, mute and playback
 * position into client RPCs. Clients unsubscribe on despawn.
 */
using Unity.Netcode;
using UnityEngine;

namespace Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3
{
    /// <summary>
    /// Host-driven mirror of a EvvavoAudio on the same object: the server pushes loop mode,
    /// volume and speed through network variables, and play, pause, stop, mute and seeks through
    /// client RPCs.
    /// </summary>
    public class NetworkEvvavoAudio : NetworkBehaviour
    {
        /// <summary>
        /// These defaults are overwritten by the server in OnNetworkSpawn from its own component.
        /// </summary>
        public NetworkVariable<EvvavoAudio.SetLoopedOptions> SetLoopedOption =
            new NetworkVariable<EvvavoAudio.SetLoopedOptions>(EvvavoAudio.SetLoopedOptions.Looped);

        public NetworkVariable<float> Volume = new NetworkVariable<float>(0.0f);
        public NetworkVariable<float> Speed  = new NetworkVariable<float>(0.0f);

        private EvvavoAudio _targetBehaviour;
        /// <summary>
        /// These hold the values the server saw on its last fixed step, so FixedUpdate sends an RPC
        /// only when a value changes.
        /// </summary>
        private bool        _isPlaying;
        private bool        _isMuted;
        private double      _time;

        public override void OnNetworkSpawn()
        {
            _targetBehaviour = GetComponent<EvvavoAudio>();

            // The server seeds the variables from the local component; clients copy the current
            // values, then subscribe and apply each later change.
            if (IsServer)
            {
                SetLoopedOption.Value = _targetBehaviour.SetLoopedOption;
                Volume.Value          = _targetBehaviour.Volume;
                Speed.Value           = _targetBehaviour.Speed;
            }
            else
            {
                _targetBehaviour.SetLoopedOption = SetLoopedOption.Value;
                _targetBehaviour.Volume          = Volume.Value;
                _targetBehaviour.Speed           = Speed.Value;
                SetLoopedOption.OnValueChanged += OnSetLoopedOptionChanged;
                Volume.OnValueChanged          += OnVolumeChanged;
                Speed.OnValueChanged           += OnSpeedChanged;
            }
        }

        private void OnSetLoopedOptionChanged(EvvavoAudio.SetLoopedOptions oldValue, EvvavoAudio.SetLoopedOptions newValue)
        {
            _targetBehaviour.SetLoopedOption = newValue;
        }

        private void OnVolumeChanged(float oldValue, float newValue)
        {
            _targetBehaviour.Volume = newValue;
        }

        private void OnSpeedChanged(float oldValue, float newValue)
        {
            _targetBehaviour.Speed = newValue;
        }

        private void FixedUpdate()
        {
            // Only the server polls; clients are driven by the variables and RPCs.
            if (!IsServer)
            {
                return;
            }

            if (SetLoopedOption.Value != _targetBehaviour.SetLoopedOption)
            {
                SetLoopedOption.Value = _targetBehaviour.SetLoopedOption;
            }

            // Floats are pushed only when they move by more than 0.001, so 0.5 to 0.5005 sends
            // nothing.
            if (Mathf.Abs(Volume.Value - _targetBehaviour.Volume) > 0.001f)
            {
                Volume.Value = _targetBehaviour.Volume;
            }

            if (Mathf.Abs(Speed.Value - _targetBehaviour.Speed) > 0.001f)
            {
                Speed.Value = _targetBehaviour.Speed;
            }

            // A change in playing state becomes exactly one RPC: play if now playing, otherwise
            // pause if the component reports paused, else stop.
            if (_isPlaying != _targetBehaviour.IsPlaying())
            {
                _isPlaying = _targetBehaviour.IsPlaying();

                if (_isPlaying)
                {
                    PlayClientRpc();
                }
                else if (_targetBehaviour.IsPaused())
                {
                    PauseClientRpc();
                }
                else
                {
                    StopClientRpc();
                }
            }

            if (_isMuted != _targetBehaviour.IsMuted)
            {
                _isMuted = _targetBehaviour.IsMuted;

                SetMutedClientRpc(_isMuted);
            }
            
            // _time is the previous step's position, so normal playback moves it by about one
            // fixed step times speed; a jump over 0.5 seconds, as from a seek, resends the
            // position. On the first step _time is 0, so a position already past 0.5 is sent.
            if (Mathf.Abs((float) (_time - _targetBehaviour.CurrentTime)) > 0.5f)
            {
                SeekClientRpc((float) _targetBehaviour.CurrentTime);
            }

            // Updated every step, so the next comparison covers only one step's movement.
            _time = _targetBehaviour.CurrentTime;
        }

        [ClientRpc]
        private void PlayClientRpc()
        {
            // PlaySound returns a coroutine, so it is started on this behaviour rather than just
            // called.
            StartCoroutine(_targetBehaviour.PlaySound());
        }

        [ClientRpc]
        private void PauseClientRpc()
        {
            _targetBehaviour.Pause();
        }

        [ClientRpc]
        private void StopClientRpc()
        {
            _targetBehaviour.Stop();
        }

        [ClientRpc]
        private void SeekClientRpc(float time)
        {
            _targetBehaviour.Seek(time);
        }
        
        [ClientRpc]
        private void SetMutedClientRpc(bool value)
        {
            _targetBehaviour.IsMuted = value;
        }

        public override void OnNetworkDespawn()
        {
            // Only clients subscribed in OnNetworkSpawn, so the server has no handlers to remove.
            if (IsServer)
            {
                return;
            }

            SetLoopedOption.OnValueChanged -= OnSetLoopedOptionChanged;
            Volume.OnValueChanged          -= OnVolumeChanged;
            Speed.OnValueChanged           -= OnSpeedChanged;
        }
    }
}
