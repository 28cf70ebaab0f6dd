/*
 * Extends the base player with named clip constants and three kinds of playback. Voice clips are
 * read from a language folder set by the application. Effects come from an "Effects/" folder.
 * Praise and error clips are cycled in turn through numbered variants. The two rotation counters
 * live in this instance and start at 1.
 */
using System;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Media;
using Assets.CyneTec.Unity3D.NGUI.Application;
using math.Scripts.Pages.Settings;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace math.Scripts
{
    public class MediaPlayer : MediaPlayerBase
    {
        public const string CountFlowers = "countflowers";
        public const string MagicBell = "magic_bell";
        public const string AddApples = "addapples";
        public const string FindSolution = "findsolution";
        public const string BiteIntoApple = "bite_into_apple";
        public const string LightningBolt = "lightning_bolt";
        public const string Drip = "drip";

        public const string NumbersPrefix = "en_";

        public const string FindMatch = "findmatch";
        public const string FindLargest = "findlargest";
        public const string FindSmallest = "findsmallest";

        public const string PuzzleSnap = "PuzzleSnap";
        public const string PuzzleAppear = "PuzzleAppear";
        public const string PuzzleCollected = "PuzzleCollected";
        public const string AchievementCompleted = "AchievementCompleted";

        private const int CorrectSoundsCount = 10;
        private const int IncorrectSoundsCount = 7;

        private const string IncorrectSoundPrefix = "incorrect";
        private const string CorrectSoundPrefix = "correct";

        private int _correctSoundsCounter = 1;

        private int _incorrectSoundsCounter = 1;

        public MediaPlayer(GameObject root, string soundsPath)
            : base(root, soundsPath) { }

        /// <summary>
        /// Builds "language/name" from the numbers language; with the default LocalizedSoundPath,
        /// AddApples becomes "Default/addapples". Plays it after delay seconds and returns the
        /// path.
        /// </summary>
        public string PlayLocalizedSound(string soundName, float delay = 0)
        {
            var numbersLanguage = Application.AppOptions.NumbersLanguage;

            var sound = numbersLanguage + "/" + soundName;

            PlaySoundsLine(TimeSpan.FromSeconds(delay), sound);
            return sound;
        }

        /// <summary>
        /// The flag is passed straight to PlaySound; Cloud passes false so its drip and thunder
        /// sounds don't stop other audio.
        /// </summary>
        public void PlaySoundEffect(string soundName, bool isStopAllSounds = true)
        {
            PlaySound("Effects/" + soundName, isStopAllSounds);
        }

        /// <summary>
        /// Plays correct1 through correct10 in turn; after correct10 the counter reaches 11,
        /// exceeds the count and wraps to 1.
        /// </summary>
        public void PlayNextCorrect()
        {
            Application.AppMediaPlayer.PlayLocalizedSound(CorrectSoundPrefix + _correctSoundsCounter);
            _correctSoundsCounter++;
            if (_correctSoundsCounter > CorrectSoundsCount)
            {
                _correctSoundsCounter = 1;
            }
        }

        /// <summary>
        /// Same rotation over incorrect1 through incorrect7.
        /// </summary>
        public void PlayNextIncorrect()
        {
            Application.AppMediaPlayer.PlayLocalizedSound(IncorrectSoundPrefix + _incorrectSoundsCounter);
            _incorrectSoundsCounter++;
            if (_incorrectSoundsCounter > IncorrectSoundsCount)
            {
                _incorrectSoundsCounter = 1;
            }
        }
    }
}
