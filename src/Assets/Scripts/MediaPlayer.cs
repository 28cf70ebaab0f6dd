/*
 * Names the app's sound clips and builds their paths under the sounds root handed to the base
 * player. Localized voice clips live in a folder named by the current NumbersLanguage option, and
 * effects live under "Effects/".
 */
using UnityEngine;

namespace Assets.Scripts {
	// ReSharper disable once CheckNamespace
	using CyneTec.Unity3D.Media;
	
	public class MediaPlayer : MediaPlayerBase {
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
		public const string Incorrect = "incorrect";
		public const string Correct = "correct";

		public const string PuzzleSnap = "PuzzleSnap";
		public const string PuzzleAppear = "PuzzleAppear";
		public const string PuzzleCollected = "PuzzleCollected";
		public const string AchievementCompleted = "AchievementCompleted";

		public const int CorrectSoundsCount = 11;

		public MediaPlayer (GameObject root, string soundsPath) : base (root, soundsPath) {
		}

		public void PlayLocalizedSound(string soundName)
		{
			var lang = Application.AppOptions.NumbersLanguage;
			// Example: NumbersLanguage "Default" and AddApples give "Default/addapples". The
			// option must already be set, which Application does in Start.
			PlaySound(lang + "/" + soundName);
		}
		
		public void PlaySoundEffect(string soundName, bool isStopAllSounds = true)
		{
			// Unlike PlayLocalizedSound, this lets callers keep other sounds playing; the default
			// stops them.
			PlaySound("Effects/" + soundName, isStopAllSounds);
		}
	}
}
