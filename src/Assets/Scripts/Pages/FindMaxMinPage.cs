/*
 * Runs a find-the-largest or find-the-smallest number game with floating balloons. Navigation
 * picks the game type, and navigation completion builds the balloons and starts a round. Each
 * round gives every balloon a distinct number and floats it down. Taps go to CheckNumber, which
 * sinks wrong picks and, after a correct pick, lifts all balloons before the next round starts.
 * The settings popup and navigating away both clear the balloons and the score; after settings,
 * the page is rebuilt from the current options.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Pages.FindMax;
using Assets.Scripts.Pages.Settings;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.ProgressTools;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Pages
{
	/// <summary>
	/// Each correct tap adds one to the score, and ScoreToWin correct taps trigger the reward.
	/// </summary>
	public class FindMaxMinPage : MathGamesPageBase
	{
		private const float BottomPointCoef = 3.1f;
		private const float WrongPointCoef = 4.8f;
		private const int ScoreToWin = 4;
		private const int IncorrectSoundsMax = 7;

		public enum GameType
		{
			Max,
			Min
		}

		public Balloon BalloonPrefab;
		public Transform BalloonsContainer;
		public UIButtonLockable ButtonSettings;
		public FindMaxMinSettings FindMaxMinSettings;
		public ProgressBar ProgressBarController;


		/// <summary>
		/// The balloon objects that exist now, in left-to-right order.
		/// </summary>
		private readonly List<Balloon> _balloonsList = new List<Balloon>();
		/// <summary>
		/// The numbers shown on the balloons this round; TappedIncorrectBalloon judges taps against
		/// this list.
		/// </summary>
		private readonly List<int> _numbersList = new List<int>();

		private readonly List<int> _randomNumbers = new List<int>();
		private readonly float _spawnPoint = Screen.height * 0.8f;
		/// <summary>
		/// With a screen height of 1000, this is -100; _topPoint becomes -310 and _wrongPoint -480
		/// in Init, and balloons spawn at 800.
		/// </summary>
		private readonly float _bottomPoint = -Screen.height / 2.0f * 0.2f;
		private readonly TimeSpan _moveDownSlow = TimeSpan.FromMilliseconds(4000);
		private readonly TimeSpan _moveDownQuick = TimeSpan.FromMilliseconds(500);

		private int _balloonsCount;
		private int _maxRandomNumber;
		private int _score;
		private float _topPoint;
		private float _wrongPoint;
		private bool _correctAnswerTapped;
		private GameType _gameType;

		public override void OnNavigatedTo(object arg)
		{
			// A null argument defaults to Max; the defaulted value is also what goes to the base
			// class.
			if (arg == null) arg = GameType.Max;
			_gameType = (GameType)arg;

			ActivityIndex = _gameType == GameType.Max ? 1 : 2;

			base.OnNavigatedTo(arg);
			FlurryAgent.Instance.logEvent(_gameType == GameType.Max ? "ChooseMaxNumberActivity" : "ChooseMinNumberActivity");
			Application.AppMediaPlayer.PlayLocalizedSound(_gameType == GameType.Max ? MediaPlayer.FindLargest : MediaPlayer.FindSmallest);
		}

		public override void OnNavigatedToCompleted()
		{
			base.OnNavigatedToCompleted();
			Init();
		}

		public override void OnNavigatedFromCompleted()
		{
			base.OnNavigatedFromCompleted();
			Finish();
		}

		protected override void Start()
		{
			base.Start();
			ButtonSettings.Click += ShowSettings;
		}

		private void Init()
		{
			// The positions depend on _bottomPoint, which is negative, so larger coefficients put
			// balloons lower.
			_topPoint = _bottomPoint * BottomPointCoef;
			_wrongPoint = _bottomPoint * WrongPointCoef;
			// The balloon count and number range are read once here, so changed options only apply
			// after Finish and Init run again.
			_balloonsCount = (int)Application.AppOptions.CountBalloons;
			_maxRandomNumber = (int)Application.AppOptions.CompareRange;

			CreateBalloons();
			ShowBalloons();
			ProgressBarController.ItemsCount = ScoreToWin;
			ProgressBarController.DrawProgressItems();
		}

		private void Finish()
		{
			Application.AppMediaPlayer.StopAllSounds();
			foreach (Balloon balloon in _balloonsList) Destroy(balloon.gameObject);
			_balloonsList.Clear();
			_score = 0;
		}

		private void ShowSettings(object sender, EventArgs e)
		{
			// After the settings callback, all balloons rise off screen, and only the last
			// balloon's callback rebuilds the page with Finish then Init.
			FindMaxMinSettings.OpenSettings(_gameType, () => { for (var i = 0; i < _balloonsCount; i++) _balloonsList[i].MoveUp(_spawnPoint, i == _balloonsCount - 1 ? () => { Finish(); Init(); } : (Action)null); });
			PopUps.Add(FindMaxMinSettings);
		}

		private void CreateBalloons()
		{
			// This splits the screen into count+1 gaps, centred on zero: with width 1200 and 3
			// balloons, x is -300, 0 and 300.
			var width = (float)Screen.width / (_balloonsCount + 1);
			for (var i = 0; i < _balloonsCount; i++)
			{
				var balloon = (Balloon)Instantiate(BalloonPrefab);
				balloon.transform.parent = BalloonsContainer;
				balloon.transform.localPosition = new Vector2(width * (i + 1) - Screen.width * 0.5f, _spawnPoint);
				balloon.gameObject.SetActive(true);
				_balloonsList.Add(balloon);
			}
		}

		private void ShowBalloons()
		{
			// This reopens tapping for the new round, which CheckNumber blocks after a correct
			// tap.
			_correctAnswerTapped = false;
			_numbersList.Clear();
			_randomNumbers.Clear();

			// The pool holds 1 to _maxRandomNumber-1 with no repeats, so the balloons never share
			// a number and there is only one max and one min.
			for (var i = 1; i < _maxRandomNumber; i++)
			{
				_randomNumbers.Add(i);
			}

			_randomNumbers.Shuffle();

			var index = 0;
			foreach (Balloon balloon in _balloonsList)
			{
				// The index goes up before use, so sprites start at 1 and the first balloon reads
				// the pool's entry at position 1.
				index++;
				// A per-iteration copy gives each completion lambda its own balloon to loop.
				Balloon balloon1 = balloon;
				SetBalloon(balloon, _randomNumbers[index], index);
				// Once a balloon reaches _topPoint, it bobs between its current y and
				// -_bottomPoint.
				balloon.MoveDown(_spawnPoint, _topPoint, _moveDownSlow, true, () => balloon1.Loop(balloon1.transform.localPosition.y, -_bottomPoint));
			}
		}

		private void SetBalloon(Balloon balloon, int number, int sprite)
		{
			_numbersList.Add(number);
			balloon.gameObject.SetActive(true);
			balloon.SetBallon(number, sprite, CheckNumber);
		}

		private void CheckNumber(Balloon balloon, int number)
		{
			// Taps are ignored between a correct answer and the next ShowBalloons.
			if (_correctAnswerTapped) return;

			// A wrong tap sinks that balloon.
			if (TappedIncorrectBalloon(number))
			{
				// Unity's integer Random.Range excludes the upper bound, so this picks one of
				// sounds 1 to 6.
				Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.Incorrect + Random.Range(1, IncorrectSoundsMax));
				balloon.MoveDown(balloon.transform.localPosition.y, _wrongPoint, _moveDownQuick, false, null);
				return;
			}

			_correctAnswerTapped = true;
			Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.Correct + Random.Range(1, MediaPlayer.CorrectSoundsCount));
			_score++;
			ProgressBarController.FillProgress(_score, true);
			// When the score reaches ScoreToWin, it is reset and the reward is shown instead of a
			// new round.
			if (_score >= ScoreToWin)
			{
				_score = 0;
				ShowReward();
			}
			else
				for (var i = 0; i < _balloonsCount; i++)
				{
					// Only the last balloon's rise starts the next round.
					if (i == _balloonsCount - 1)
						_balloonsList[i].MoveUp(_spawnPoint, ShowBalloons);
					else
						_balloonsList[i].MoveUp(_spawnPoint, null);
				}
		}

		private bool TappedIncorrectBalloon(int number)
		{
			// With numbers 3, 7, 5 in a Max game, tapping 5 is wrong because 5 < 7, and tapping 7
			// is correct.
			var maxNumber = _numbersList[0];
			for (var i = 1; i < _numbersList.Count; i++) if (_numbersList[i] > maxNumber) maxNumber = _numbersList[i];
			var minNumber = _numbersList[0];
			for (var i = 1; i < _numbersList.Count; i++) if (_numbersList[i] < minNumber) minNumber = _numbersList[i];

			return _gameType == GameType.Max ? number < maxNumber : number > minNumber;
		}
	}
}
