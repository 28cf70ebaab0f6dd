/*
 * Exercises MediaPlayerBase with clips loaded from the test's Resources folder. What has played is
 * read from the 'Sound: ' lines of the engine log, and what is still playing is counted from the
 * AudioSource components on the root object. Each test builds a fresh player, and timing moves
 * forward only through EngineHost.Run with seconds of simulated time.
 */
using System;
using System.IO;
using System.Linq;
using Assets.CyneTec.Unity3D.Media;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    // Sounds under tests/Math.Tests/Resources/Sounds: Default/findlargest (1 s), Effects/drip (0.5 s).
    public class MediaTests : EngineTest
    {
        private static readonly string Resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        private readonly GameObject _root;
        private readonly MediaPlayerBase _player;

        public MediaTests()
        {
            // Registering the folder lets clip names such as Sounds/Effects/drip be found as
            // resources.
            EngineHost.ResourceFolders.Add(Resources);
            _root = new GameObject("Application");
            // Every name passed to the player is looked up under the 'Sounds/' prefix, and the
            // Playing helper counts its sources on _root.
            _player = new MediaPlayerBase(_root, "Sounds/");
        }

        private string[] Sounds()
        {
            return EngineHost.Log.Where(l => l.StartsWith("Sound: ")).ToArray();
        }

        private int Playing()
        {
            return _root.GetComponents<AudioSource>().Count(s => s.isPlaying);
        }

        [Fact]
        public void PlaysClipsFromTheSoundsPathStoppingOthersUnlessAsked()
        {
            _player.PlaySound("Default/findlargest");
            // Passing false keeps findlargest playing, so two sources play, while the next call
            // without the flag stops it.
            _player.PlaySound("Effects/drip", false);
            Assert.Equal(2, Playing());

            _player.PlaySound("Effects/drip");
            Assert.Equal(1, Playing());

            // A missing clip logs nothing but still stops the drip that was playing.
            _player.PlaySound("Default/missing");
            Assert.Equal(new[] { "Sound: findlargest", "Sound: drip", "Sound: drip" }, Sounds());
            Assert.Equal(0, Playing());

            // The duration must be within 1 ms of the clip's 1 s length, and a missing clip gives
            // zero.
            Assert.Equal(1000, _player.GetSoundDuration("Default/findlargest").TotalMilliseconds, 1);
            Assert.Equal(TimeSpan.Zero, _player.GetSoundDuration("Default/missing"));
        }

        [Fact]
        public void SoundsLinePlaysAfterTheDelayOneAfterAnother()
        {
            _player.PlaySoundsLine(TimeSpan.FromSeconds(1), "Default/findlargest", "Effects/drip");

            // The line starts after its 1 s delay: nothing has played at 0.9 s, and the first
            // sound has played by 1.1 s.
            EngineHost.Run(0.9f);
            Assert.Empty(Sounds());
            EngineHost.Run(0.2f);
            Assert.Equal(new[] { "Sound: findlargest" }, Sounds());
            // The first sound lasts 1 s, then a half-second pause.
            EngineHost.Run(1.3f);
            Assert.Single(Sounds());
            // Elapsed time here is 2.4 s, short of drip's start at 2.5 s (1 s delay plus the 1 s
            // clip plus the 0.5 s pause), and the next 0.2 s passes that point.
            EngineHost.Run(0.2f);
            Assert.Equal(new[] { "Sound: findlargest", "Sound: drip" }, Sounds());
        }

        [Fact]
        public void StopAllSoundsCancelsAWaitingLine()
        {
            _player.PlaySoundsLine(TimeSpan.FromSeconds(1), "Effects/drip");
            _player.StopAllSounds();
            // Two seconds is well past the 1 s delay, yet nothing plays.
            EngineHost.Run(2);

            Assert.Empty(Sounds());
        }

        [Fact]
        public void ClearDropsCachedClipsSoTheyLoadAgain()
        {
            _player.PlaySound("Effects/drip");
            // With no resource folders left, the second play can only use the clip the player
            // already holds, and it still logs.
            EngineHost.ResourceFolders.Clear();

            _player.PlaySound("Effects/drip");
            // After Clear, the clip has to be loaded again, which now fails, so the third play
            // logs nothing.
            _player.Clear();
            _player.PlaySound("Effects/drip");

            Assert.Equal(new[] { "Sound: drip", "Sound: drip" }, Sounds());
        }
    }
}
