/*
 * Checks the audio player's wrapper end to end on objects made by the example's Build. It covers
 * setting variables from keys, enums, names, numbers and text, the playing, paused and stopped
 * checkers, playback timing, the end-of-playback event, passing values from server to client, and
 * the example's line interpreter. The constructor gives each test a fresh object and wrapper. Time
 * moves only when a test calls PlayerLoop.Run, and each run is 0.02-second frames, so every timing
 * check follows from frames counted by hand. Refused values are detected through what gets written
 * to standard error.
 */
using System;
using System.IO;
using Evvavo;
using Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3;
using Example;
using Unity.Netcode;
using UnityEngine;
using Xunit;
using static Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3.EvvavoAudio.SetLoopedOptions;

#pragma warning disable CS0612

// The engine's frames, the dynamic values and the console are shared by every object.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class EvvavoAudioTests
    {
        /// <summary>
        /// Prefix that, joined to a member name, forms the dynamic-value key the test expects the
        /// wrapper to have registered for that loop option.
        /// </summary>
        private const string Key = "Evvavo.Types.EvvavoAudio_5224d1b14af24efa86f01b8fcc1065c3.EvvavoAudio.SetLoopedOptions.";
        /// <summary>
        /// A 3-second clip: 3 × 44100 = 132300 samples at 44100 Hz.
        /// </summary>
        private readonly GameObject _object = Program.Build(3f);
        private readonly EvvavoAudioWrapper _wrapper;

        public EvvavoAudioTests()
        {
            _wrapper = new EvvavoAudioWrapper(_object);
        }

        private static string Errors(System.Action action)
        {
            // Debug.LogError writes to Console.Error, so swapping it in captures any refusal the
            // action logs; the finally restores the stream even when the action throws.
            var console = Console.Error;
            var errors = new StringWriter();
            Console.SetError(errors);
            try
            {
                action();
            }
            finally
            {
                Console.SetError(console);
            }
            return errors.ToString();
        }

        private void AssertStatus(bool playing, bool paused, bool stopped) =>
            Assert.Equal((playing, paused, stopped), (_wrapper.IsPlaying(), _wrapper.IsPaused(), _wrapper.IsStopped()));

        [Fact]
        public void BuildingTheWrapperFindsThePartsAndRegistersTheLoopKeys()
        {
            Assert.Same(_object.GetComponent<EvvavoAudio>(), _wrapper.EvvavoAudio_0);
            Assert.Same(_object.GetComponent<NetworkEvvavoAudio>(), _wrapper.EvvavoAudioSync_0);
            Assert.Same(_object.GetComponent<NetworkObject>(), _wrapper.NetworkObject_0);
            Assert.Null(_wrapper.OutlineHighligher_0);
            Assert.Null(_wrapper.OutlineSpriteRenderer_0);
            Assert.True(Validation.ValidateAndConvert(Key + "NotLopped", typeof(EvvavoAudio.SetLoopedOptions), out var value));
            Assert.Equal(NotLopped, value);
        }

        [Fact]
        public void LoopModeIsSetFromAKeyTheEnumOrItsName()
        {
            _wrapper.SetLoopedOption = Key + "Looped";
            Assert.Equal(Looped, _wrapper.SetLoopedOption);
            _wrapper.SetLoopedOption = NotLopped;
            Assert.Equal(NotLopped, _wrapper.SetLoopedOption);
            _wrapper.SetLoopedOption = "Looped";
            Assert.True(_object.GetComponent<AudioSource>().loop);
            // "1" names no member, and an enum is accepted only by name, so the value is refused,
            // the error names the property and the mode stays Looped.
            Assert.Contains("SetLoopedOption", Errors(() => _wrapper.SetLoopedOption = "1"));
            Assert.Equal(Looped, _wrapper.SetLoopedOption);
        }

        [Theory]
        [InlineData("Volume")]
        [InlineData("Speed")]
        public void AFloatVariableIsSetFromTextOrANumber(string name)
        {
            var variable = typeof(EvvavoAudioWrapper).GetProperty(name);
            // Text goes through an invariant-culture conversion, so "0.25" becomes 0.25f, and the
            // int 2 below becomes 2f.
            variable.SetValue(_wrapper, "0.25");
            Assert.Equal(0.25f, variable.GetValue(_wrapper));
            variable.SetValue(_wrapper, 2);
            Assert.Equal(2f, variable.GetValue(_wrapper));
            // "loud" fails to convert, so the error is logged and the earlier value 2 stays.
            Assert.Contains(name, Errors(() => variable.SetValue(_wrapper, "loud")));
            Assert.Equal(2f, variable.GetValue(_wrapper));
        }

        [Fact]
        public void LengthAndCurrentTimeFollowTheClipAndTheSpeed()
        {
            // 132300 samples / 44100 Hz = 3.0 seconds.
            Assert.Equal(3.0, (double)_wrapper.Length, 3);
            _wrapper.Speed = 2f;
            _wrapper.Play();
            PlayerLoop.Run(0.5f);
            // 0.5 s is 25 frames, each adding 0.02 × speed 2 = 0.04, so the position reaches 1.0.
            Assert.Equal(1.0, (double)_wrapper.CurrentTime, 3);
        }

        [Fact]
        public void TheCheckersTellPlayingPausedAndStopped()
        {
            AssertStatus(false, false, true);
            _wrapper.Play();
            AssertStatus(true, false, false);
            _wrapper.Pause();
            AssertStatus(false, true, false);
            _wrapper.Stop();
            AssertStatus(false, false, true);
        }

        [Fact]
        public void PlayControlsPauseResumeAndStop()
        {
            var descriptor = _wrapper.EvvavoObjectDescriptor;
            // StartCoroutine runs a routine's first step at once, so playback starts here without
            // waiting for a frame.
            descriptor.StartCoroutine(_wrapper.PlaySound());
            PlayerLoop.Run(1f);
            descriptor.StartCoroutine(_wrapper.PauseCoroutine());
            PlayerLoop.Run(1f);
            // 50 frames played to 1.0; the paused second after that added nothing.
            Assert.Equal(1.0, (double)_wrapper.CurrentTime, 3);
            _wrapper.Play();
            PlayerLoop.Run(0.5f);
            // UnPause resumes from 1.0, and 25 more frames reach 1.5.
            Assert.Equal(1.5, (double)_wrapper.CurrentTime, 3);
            descriptor.StartCoroutine(_wrapper.StopCoroutine());
            AssertStatus(false, false, true);
            // Stop takes effect at once and resets the source's time to 0.
            Assert.Equal(0.0, (double)_wrapper.CurrentTime);
        }

        [Fact]
        public void PlayFromMovesThePositionAndStartsNothing()
        {
            // The text "2.5" converts to a float; the position moves, but the status stays
            // stopped.
            _wrapper.Seek("2.5");
            Assert.Equal(2.5, (double)_wrapper.CurrentTime);
            AssertStatus(false, false, true);
            Assert.Contains("Seek", Errors(() => _wrapper.Seek("later")));
            Assert.Equal(2.5, (double)_wrapper.CurrentTime);
        }

        [Fact]
        public void PlaybackWasEndedOnlyWhenAClipPlaysToItsEnd()
        {
            var ended = 0;
            _wrapper.OnComplete += () => ended++;
            _wrapper.Play();
            // The clip reaches 3.0 after about 150 of the 175 frames and stops itself; the
            // player's Update then sees it not playing and raises the event once.
            PlayerLoop.Run(3.5f);
            Assert.Equal(1, ended);
            AssertStatus(false, false, true);
            _wrapper.SetLoopedOption = Looped;
            _wrapper.Play();
            // Looped playback wraps the position and never stops, so the seven seconds raise
            // nothing. The Pause and Stop that follow clear the flag, so they raise nothing
            // either, and the count stays 1.
            PlayerLoop.Run(7f);
            _wrapper.Pause();
            PlayerLoop.Run(0.1f);
            _wrapper.Play();
            _wrapper.Stop();
            PlayerLoop.Run(0.1f);
            Assert.Equal(1, ended);
        }

        [Fact]
        public void TheServerPushesItsValuesToTheClientCopyUntilItDespawns()
        {
            var clientObject = Program.Build(3f);
            var client = clientObject.GetComponent<EvvavoAudio>();
            Program.PassChanges(_wrapper.EvvavoAudioSync_0, clientObject.GetComponent<NetworkEvvavoAudio>());
            _wrapper.NetworkObject_0.Spawn();
            // The client's network volume is expected to be 1 before anything is set on the
            // server.
            Assert.Equal(1f, clientObject.GetComponent<NetworkEvvavoAudio>().Volume.Value);
            _wrapper.SetLoopedOption = Looped;
            _wrapper.Volume = 0.5f;
            _wrapper.Speed = 1.5f;
            PlayerLoop.Run(0.02f);
            clientObject.GetComponent<NetworkObject>().SpawnAsClient();
            // The values set on the server before the client spawned are expected on the client's
            // player once it spawns.
            Assert.Equal((Looped, 0.5f, 1.5f), (client.SetLoopedOption, client.Volume, client.Speed));
            _wrapper.Volume = 0.7f;
            PlayerLoop.Run(0.02f);
            Assert.Equal(0.7f, client.Volume);
            clientObject.GetComponent<NetworkObject>().Despawn();
            _wrapper.Volume = 0.2f;
            PlayerLoop.Run(0.02f);
            // Only the client's player is checked: after Despawn, the server's change to 0.2 is
            // expected not to reach it.
            Assert.Equal(0.7f, client.Volume);
        }

        [Fact]
        public void TheExampleRunsLogicLines()
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            // In a 1-second clip, "wait 1.5" runs 75 frames. Playback ends near frame 50, so
            // "playback was ended" is printed during the wait, before the client line.
            Console.SetIn(new StringReader("Volume 0.5\nPlaySound\nIsPlaying\nwait 1.5\nNoSuchName\n"));
            try
            {
                Program.Main(new[] { "1" });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal("True\nplayback was ended\nclient: NotLopped, volume 0.5, speed 1\nunknown: NoSuchName\n", output.ToString());
        }
    }
}
