/*
 * Wraps a scene object's audio component so a logic editor can set its looped option, volume and
 * speed, read its length, time and play state, start, stop, pause or seek it, and react when
 * playback ends. The constructor resolves the descriptor, the audio component and several optional
 * named components. It then forwards the audio's completion event and registers the looped-option
 * values under string keys. Each property and action calls the audio component through the
 * DebugUtils try/catch helpers, passing the descriptor's GameObject. Setters and Seek first
 * validate and convert their untyped input, and only assign when conversion succeeds.
 */
using System.Collections;
using System.Linq;
using Evvavo;
using Evvavo.Public;
using UnityEngine;

#pragma warning disable CS6032
#pragma warning disable CS0108

namespace Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3
{
    public class EvvavoAudioWrapper : Wrapper
    {
        public readonly EvvavoObjectDescriptor EvvavoObjectDescriptor;
        /// <summary>
        /// Target of every property, checker and action below. It is non-null once the constructor
        /// returns, because a missing component throws before construction finishes.
        /// </summary>
        public readonly EvvavoAudio EvvavoAudio_0;
        public readonly NetworkEvvavoAudio EvvavoAudioSync_0;
        public readonly Unity.Netcode.NetworkObject NetworkObject_0;
        public readonly OutlineLibrary.OutlineHighligher OutlineHighligher_0;
        public readonly OutlineLibrary.OutlineHighligher OutlineHighligher_1;
        public readonly OutlineLibrary.OutlineSpriteRenderer OutlineSpriteRenderer_0;

        public EvvavoAudioWrapper(GameObject gameObject) : base(gameObject)
        {
            EvvavoObjectDescriptor = gameObject.GetComponent<EvvavoObjectDescriptor>();
            // Searches inactive children too. The cast throws if the first EvvavoObject found is
            // not a EvvavoAudio. If none is found, the subscription below throws a
            // NullReferenceException and the wrapper is never built.
            EvvavoAudio_0 = (EvvavoAudio)EvvavoObjectDescriptor.GetComponentInChildren<EvvavoObject>(true);
            // Each of these lookups takes the first descriptor entry whose Name matches exactly,
            // so a duplicate name resolves to the earliest entry. A missing entry leaves the field
            // null through the ?. operator, while an entry of the wrong type makes the cast throw.
            EvvavoAudioSync_0 = (NetworkEvvavoAudio)EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "EvvavoAudioSync_0")?.Component;
            NetworkObject_0 = (Unity.Netcode.NetworkObject)EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "NetworkObject_0")?.Component;
            OutlineHighligher_0 = (OutlineLibrary.OutlineHighligher)EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "OutlineHighligher_0")?.Component;
            OutlineHighligher_1 = (OutlineLibrary.OutlineHighligher)EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "OutlineHighligher_1")?.Component;
            OutlineSpriteRenderer_0 = (OutlineLibrary.OutlineSpriteRenderer)EvvavoObjectDescriptor.Components.FirstOrDefault(x => x.Name == "OutlineSpriteRenderer_0")?.Component;
            // Routes the audio's completion into this wrapper's own OnComplete event, so logic
            // listeners attached to the wrapper hear about finished playback. This runs after
            // every field is assigned.
            EvvavoAudio_0.OnComplete += OnCompleteInvoke;
            // Stores both enum values under keys built from the full namespace and enum path, so
            // the dynamic value lookup can resolve them by name. The second key keeps the enum
            // member's spelling exactly.
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3.EvvavoAudio.SetLoopedOptions.Looped", EvvavoAudio.SetLoopedOptions.Looped);
            DynamicValueDictionary.Set("Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3.EvvavoAudio.SetLoopedOptions.NotLopped", EvvavoAudio.SetLoopedOptions.NotLopped);
        }

        
        /// <summary>
        /// Typed as object so the editor can pass untyped values. The getter returns the boxed enum
        /// from the audio component. The setter converts to SetLoopedOptions first and, on failure,
        /// logs an error and leaves the current option unchanged.
        /// </summary>
        [IgnoreLogicEditorGetter, SourceTypeContainer(typeof(EvvavoAudio.SetLoopedOptions))]
        [Variable("")]
        public object SetLoopedOption
        {
            get => DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.SetLoopedOption, EvvavoObjectDescriptor.gameObject);
            set {
                if (Validation.ValidateAndConvert(value, typeof(EvvavoAudio.SetLoopedOptions), out var __converted_value)) {
                    DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.SetLoopedOption = (EvvavoAudio.SetLoopedOptions)__converted_value, EvvavoObjectDescriptor.gameObject);
                } else {
                    UnityEngine.Debug.LogError(TypeValidationUtils.GetSetterValidateError(this, value, nameof(SetLoopedOption)));
                }
            }
        }

        
        /// <summary>
        /// The [0-1] range appears only in the label, and this wrapper does no clamping. For
        /// example, a value of 1.5 that converts to float is passed on unchanged.
        /// </summary>
        [IgnoreLogicEditorGetter, SourceTypeContainer(typeof(float))]
        [Variable("volume [0-1] to", zhCN: "調整音量", koKR: "볼륨 [0-1]", ruRU: "громкость [0-1]")]
        public object Volume
        {
            get => DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.Volume, EvvavoObjectDescriptor.gameObject);
            set {
                // A value that fails conversion never reaches the audio component. Instead, an
                // error naming this wrapper, the rejected value and the property is logged.
                if (Validation.ValidateAndConvert(value, typeof(float), out var __converted_value)) {
                    DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.Volume = (float)__converted_value, EvvavoObjectDescriptor.gameObject);
                } else {
                    UnityEngine.Debug.LogError(TypeValidationUtils.GetSetterValidateError(this, value, nameof(Volume)));
                }
            }
        }

        
        /// <summary>
        /// Same validate-then-assign pattern as Volume, with no range check at this level.
        /// </summary>
        [IgnoreLogicEditorGetter, SourceTypeContainer(typeof(float))]
        [Variable("playback speed to", zhCN: "調整播放速度", koKR: "재생 속도", ruRU: "скорость воспроизведения")]
        public object Speed
        {
            get => DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.Speed, EvvavoObjectDescriptor.gameObject);
            set {
                if (Validation.ValidateAndConvert(value, typeof(float), out var __converted_value)) {
                    DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.Speed = (float)__converted_value, EvvavoObjectDescriptor.gameObject);
                } else {
                    UnityEngine.Debug.LogError(TypeValidationUtils.GetSetterValidateError(this, value, nameof(Speed)));
                }
            }
        }
        
        
        /// <summary>
        /// Read-only, with no setter, and reported to the editor as a double. The value is whatever
        /// the audio component's Length returns, fetched through the try/catch helper.
        /// </summary>
        [SourceTypeContainer(typeof(double))]
        [Variable("audio length, s", zhCN: "音頻長度，s", koKR: "의 오디오 길이(초)", ruRU: "длина аудио, с.")]
        public object Length => DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.Length, EvvavoObjectDescriptor.gameObject);

        /// <summary>
        /// Read-only like Length. It is recomputed from the audio component on each access rather
        /// than cached here.
        /// </summary>
        [SourceTypeContainer(typeof(double))]
        [Variable("current time, s", zhCN: "當前時間，s", koKR: "의 현재 시간(초)", ruRU: "текущее время, с.")]
        public object CurrentTime => DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.CurrentTime, EvvavoObjectDescriptor.gameObject);

        /// <summary>
        /// The three checkers share one group so the editor can offer them together as alternative
        /// play-state tests.
        /// </summary>
        [CheckerGroup("IsPlayingStatusOptions")]
        [Checker("is playing at the moment", zhCN: "播放中", koKR: "이(가) 재생된다면", ruRU: "воспроизводится в данный момент")]
        public bool IsPlaying()
        {
            return DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.IsPlaying(), EvvavoObjectDescriptor.gameObject);
        }

        [CheckerGroup("IsPlayingStatusOptions")]
        [Checker("is paused at the moment", zhCN: "暫停中", koKR: "이(가) 일시정지 상태라면", ruRU: "на паузе в данный момент")]
        public bool IsPaused()
        {
            return DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.IsPaused(), EvvavoObjectDescriptor.gameObject);
        }

        [CheckerGroup("IsPlayingStatusOptions")]
        [Checker("is stopped at the moment", zhCN: "停止中", koKR: "이(가) 정지된다면", ruRU: "остановлено в данный момент")]
        public bool IsStopped()
        {
            return DebugUtils.ExecuteFunctionWithTryCatch(() => EvvavoAudio_0.IsStopped(), EvvavoObjectDescriptor.gameObject);
        }

        /// <summary>
        /// Marked obsolete, with a coroutine-based counterpart in the "PlayControls" group. That
        /// counterpart is PlaySound for play, StopCoroutine for stop and PauseCoroutine for pause.
        /// </summary>
        [ActionGroup("PlayControlOptions"), System.Obsolete]
        [Action("play", zhCN: "播放", koKR: "재생", ruRU: "воспроизвести")]
        public void Play()
        {
            DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.Play(), EvvavoObjectDescriptor.gameObject);
        }
        [ActionGroup("PlayControlOptions"), System.Obsolete]
        [Action("stop", zhCN: "停止", koKR: "중지", ruRU: "остановить")]
        public void Stop()
        {
            DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.Stop(), EvvavoObjectDescriptor.gameObject);
        }
        [ActionGroup("PlayControls")]
        [Action("stop", zhCN: "停止", koKR: "중지", ruRU: "остановить")]
        public IEnumerator StopCoroutine()
        {
            // Hands the audio's stop enumerator to the try/catch helper and yields the helper's
            // result once, then ends. A caller driving this enumerator therefore steps through it
            // instead of getting a plain void call.
            yield return DebugUtils.StartCoroutineWithTryCatch(EvvavoAudio_0.StopCoroutine(), EvvavoObjectDescriptor.gameObject);
        }

        [ActionGroup("PlayControlOptions"), System.Obsolete]
        [Action("pause", zhCN: "暫停", koKR: "일시 정지", ruRU: "поставить на паузу")]
        public void Pause()
        {
            DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.Pause(), EvvavoObjectDescriptor.gameObject);
        }

        [ActionGroup("PlayControls")]
        [Action("pause", zhCN: "暫停", koKR: "일시 정지", ruRU: "поставить на паузу")]
        public IEnumerator PauseCoroutine()
        {
            // Same pattern as StopCoroutine, but wrapping the audio's pause enumerator.
            yield return DebugUtils.StartCoroutineWithTryCatch(EvvavoAudio_0.PauseCoroutine(), EvvavoObjectDescriptor.gameObject);
        }

        [ActionGroup("PlayControls")]
        [Action("play", zhCN: "播放", koKR: "재생", ruRU: "воспроизвести")]
        public IEnumerator PlaySound()
        {
            // The non-obsolete play action. It yields the helper-wrapped play enumerator.
            yield return DebugUtils.StartCoroutineWithTryCatch(EvvavoAudio_0.PlaySound(), EvvavoObjectDescriptor.gameObject);
        }

        [ArgsFormat("{%} s", zhCN: "{%} s", koKR: "{%} 초", ruRU: "{%} с.")]
        [Action("play from", zhCN: "從…播放", koKR: "에서 재생", ruRU: "перемотать на время")]
        public void Seek([SourceTypeContainer(typeof(float))] object position)
        {
            // The position is converted to float before seeking. On failure the error reports
            // argument index 0, the only parameter, and no seek happens.
            if (Validation.ValidateAndConvert(position, typeof(float), out var __converted_position)) {
                DebugUtils.ExecuteActionWithTryCatch(() => EvvavoAudio_0.Seek((float)__converted_position), EvvavoObjectDescriptor.gameObject);
            } else {
                UnityEngine.Debug.LogError(TypeValidationUtils.GetMethodValidateError(this, position, nameof(Seek), 0));
            }
        }

        /// <summary>
        /// Raised only through OnCompleteInvoke, which the constructor subscribes to the audio's
        /// OnComplete.
        /// </summary>
        [EventCustomSender("Audio Source", zhCN: "重播已結束", koKR: "오디오 자료", ruRU: "Источник звука")]
        [LogicEvent("playback was ended", zhCN: "重播已結束", koKR: "재생이 종료되었습니다", ruRU: "воспроизведение завершено")]
        public event System.Action OnComplete;

        /// <summary>
        /// Public so it can serve as the audio event handler. The null-conditional call makes it a
        /// no-op when nothing has subscribed to OnComplete.
        /// </summary>
        public void OnCompleteInvoke()
        {
            OnComplete?.Invoke();
        }
    }
}
