/*
 * Runs a pair-matching memory game on a grid of clouds. On navigation, Init reads the grid size
 * from the options and lays out the clouds across 80% of the screen. It then shuffles them and
 * gives each consecutive pair one shared number before resetting the progress bar. Each cloud tap
 * calls back into CheckClouds, which keeps at most two numbers visible and recognises a match
 * through the Pair link. On a match it counts a win and shows the reward once no unmatched clouds
 * remain. Finish destroys the remaining clouds and restores the buttons, and closing the settings
 * runs Finish and then Init to rebuild the board.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.ProgressTools;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using math.Scripts.Pages.FindMatch;
using math.Scripts.Pages.Settings;
using UnityEngine;
using Random = System.Random;

namespace math.Scripts.Pages
{
	/// <summary>
	/// Found match game page controller
	/// </summary>
	public class MemoryPage : MathGamesPageBase
	{
		#region Constants and Fields

		/// <summary>
		/// Together these give the range of cloud numbers. Next never returns MaxNumber, but the
		/// wrap-around in GenerateNumbers can reach it, so eleven values from 0 to 10 are possible.
		/// </summary>
		private const int MinNumber = 0;
		private const int MaxNumber = 10;

		/// <summary>
		/// The fraction of the screen width and height that the cloud grid covers.
		/// </summary>
		private const float WorkAreaCoef = 0.8f;
		/// <summary>
		/// Halving is used both to centre a cloud in its cell and to shift the grid so that its
		/// middle sits at the container origin.
		/// </summary>
		private const float CloudPosCoef = 0.5f;

		/// <summary>
		/// The cloud's native size, used to fit it into a grid cell.
		/// </summary>
		private readonly Vector2 _cloudSize = new Vector2(140f, 118f);

		public Cloud CloudPrefab;

		public Transform CloudsContainer;
		public GameObject ButtonBack;
		public GameObject SunsContainer;

		public UIButtonLockable ButtonSettings;
		public FindMatchSettings MemorySettings;

		private readonly List<Cloud> _cloudsList = new List<Cloud>();

		/// <summary>
		/// Holds the clouds whose numbers are currently shown, at most two at a time.
		/// </summary>
		private List<Cloud> _visibleTextOnClouds;

		private Random _random;

		/// <summary>
		/// These are set by SetSize, which must run before CreateClouds and GenerateNumbers because
		/// both divide or multiply by them.
		/// </summary>
		private int _cloudsCountHorizontally;
		private int _cloudsCountVertically;

		public ProgressBar ProgressBar;
		/// <summary>
		/// Holds the number of pairs, used as the denominator of the progress fraction.
		/// </summary>
		private int _maxProgress;
		private int _winsCounter;

		#endregion Constants and Fields

		#region Methods

		private void OnDisable()
		{
		}

		public override void OnNavigatedTo(object arg)
		{
			base.OnNavigatedTo(arg);

			Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.FindMatch);

			FlurryAgent.Instance.logEvent("MemoryActivity");

			// A fresh board is built every time the page is navigated to.
			Init();
		}

		public override void OnNavigatedToCompleted()
		{
			base.OnNavigatedToCompleted();

			// Redraws the progress items once the transition has finished, which also resets the
			// win count to zero.
			LoadProgressBar();
		}

		public override void OnNavigatedFromCompleted()
		{
			base.OnNavigatedFromCompleted();

			// The clouds are destroyed only after the page has fully left the screen.
			Finish();
		}

		protected override void Start()
		{
			base.Start();

			ButtonSettings.Click += ShowSettings;
		}

		private void Init()
		{
			// A new time-seeded generator is created for every board.
			_random = new Random();

			_visibleTextOnClouds = new List<Cloud>();

			SetSize();

			CreateClouds();
			GenerateNumbers();

			LoadProgressBar();
		}

		private void Finish()
		{
			Application.AppMediaPlayer.StopAllSounds();

			foreach (var cloud in _cloudsList)
			{
				Destroy(cloud.gameObject);
			}

			_cloudsList.Clear();

			SetBtnsVisible(true);

			SunsContainer.SetActive(false);
		}

		private void SetSize()
		{
			// A size that matches none of these cases leaves the previous counts unchanged.
			switch (Application.AppOptions.FindMatchSize)
			{
				case EnumFindMatchSize.Size3X2:
					_cloudsCountHorizontally = 3;
					_cloudsCountVertically = 2;
					break;
				case EnumFindMatchSize.Size4X2:
					_cloudsCountHorizontally = 4;
					_cloudsCountVertically = 2;
					break;
				case EnumFindMatchSize.Size4X3:
					_cloudsCountHorizontally = 4;
					_cloudsCountVertically = 3;
					break;
				case EnumFindMatchSize.Size4X4:
					_cloudsCountHorizontally = 4;
					_cloudsCountVertically = 4;
					break;
				case EnumFindMatchSize.Size5X4:
					_cloudsCountHorizontally = 5;
					_cloudsCountVertically = 4;
					break;
			}
		}


		private void CreateClouds()
		{
			// For example, a 1000×800 screen gives an 800×640 work area, and a 4×2 grid then gives
			// 200×320 cells.
			float workWidth = Screen.width*WorkAreaCoef;
			float workHeight = Screen.height*WorkAreaCoef;

			float cellWidth = workWidth/_cloudsCountHorizontally;
			float cellHeight = workHeight/_cloudsCountVertically;

			for (int i = 0; i < _cloudsCountHorizontally; i++)
			{
				for (int j = 0; j < _cloudsCountVertically; j++)
				{
					Cloud cloud = Instantiate(CloudPrefab);
					cloud.transform.parent = CloudsContainer;
					// Uses a uniform scale that fits the cloud inside its cell: for 200×320 cells
					// that is min(200/140, 320/118) ≈ 1.43.
					cloud.transform.localScale = Vector2.one*Mathf.Min(cellWidth/_cloudSize.x, cellHeight/_cloudSize.y);

					// Places the cloud at its cell centre minus half the work area, which centres
					// the grid. With a width of 800 and four columns, column 0 lands at 100−400 =
					// −300 and column 3 at 700−400 = 300.
					cloud.transform.localPosition = new Vector2(cellWidth*i + cellWidth*CloudPosCoef - workWidth*CloudPosCoef,
					                                            cellHeight*j - workHeight*CloudPosCoef + cellHeight*CloudPosCoef);
					_cloudsList.Add(cloud);
				}
			}
		}

		private void GenerateNumbers()
		{
			// Shuffling before pairing puts the adjacent list entries paired below at random grid
			// positions.
			_cloudsList.Shuffle();

			// Integer division gives the pair count; every listed grid size has an even number of
			// cells, for example 5×4 gives 10 pairs.
			int countPairs = _cloudsCountHorizontally*_cloudsCountVertically/2;

			var numbers = new List<int>();

			_visibleTextOnClouds.Clear();

			for (int i = 0; i < countPairs; i++)
			{
				int start = _random.Next(MinNumber, MaxNumber);
				int number = start;
				// Probes upward for an unused number, wrapping past MaxNumber to MinNumber. If 3
				// and 4 are taken and start is 3, the result is 5. If every value is taken, the
				// loop arrives back at start and that number is reused.
				while (numbers.Contains(number))
				{
					number++;

					if (number > MaxNumber)
						number = MinNumber;

					if (number == start)
						break;
				}
				numbers.Add(number);

				// Pairs are made from consecutive entries of the shuffled list.
				var cloud1 = _cloudsList[i*2];
				var cloud2 = _cloudsList[i*2+1];
				cloud1.Pair = cloud2;
				cloud2.Pair = cloud1;

				// Both clouds report their taps to CheckClouds.
				cloud1.SetCloud(number, CheckClouds);
				cloud2.SetCloud(number, CheckClouds);
			}
		}

		private void LoadProgressBar()
		{
			_winsCounter = 0;
			_maxProgress = (_cloudsCountHorizontally*_cloudsCountVertically)/2;

			// The bar shows at most five items: 10 pairs give 5 items, while 3 pairs give 3.
			ProgressBar.ItemsCount = _maxProgress > 5 ? 5 : _maxProgress;

			ProgressBar.DrawProgressItems();
		}

		private void CheckClouds(Cloud currentCloud, int number)
		{
			// Taps on a pair that has already been matched are ignored.
			if (currentCloud.Completed || currentCloud.Pair.Completed)
				return;

			// A tap while two numbers are shown hides them both and starts a new attempt with the
			// tapped cloud.
			if (_visibleTextOnClouds.Count >= 2)
			{
				foreach (Cloud cl in _visibleTextOnClouds)
				{
					cl.SetLabel(false);
				}

				_visibleTextOnClouds.Clear();
				_visibleTextOnClouds.Add(currentCloud);
				currentCloud.SetLabel(true);
			}
			else if (_visibleTextOnClouds.Count == 1)
			{
				// Tapping the same cloud twice does nothing.
				if (currentCloud == _visibleTextOnClouds[0])
					return;

				_visibleTextOnClouds.Add(currentCloud);
				currentCloud.SetLabel(true);

				// Two different numbers stay visible until the next tap clears them.
				if (_visibleTextOnClouds[0].Pair != currentCloud)
					return;

				_visibleTextOnClouds.Clear();

				// Matched clouds are taken out of the list, so the list running empty marks the
				// end of the game. Each destroys itself after its lightning, or when the page
				// hides it.
				_cloudsList.Remove(currentCloud);
				_cloudsList.Remove(currentCloud.Pair);

				currentCloud.ShowLightning();
				currentCloud.Pair.ShowLightning();

				// Counts the pair once, before both clouds are marked Completed.
				if (!currentCloud.Completed && !currentCloud.Pair.Completed)
				{
					CountWin();
				}
				
				currentCloud.Completed = true;
				currentCloud.Pair.Completed = true;

				// final step
				if (_cloudsList.Count == 0)
				{
					// Reached when the last pair has been removed from the list.
					ShowReward();
				}
			}
			else
			{
				_visibleTextOnClouds.Add(currentCloud);
				currentCloud.SetLabel(true);
			}
		}

		private void CountWin()
		{
			_winsCounter++;

			// For example, the third win out of 8 pairs fills 3/8 = 0.375 of the bar.
			ProgressBar.FillProgress(_winsCounter/(float)_maxProgress, true);
		}

		private void SetBtnsVisible(bool enable)
		{
			ButtonBack.SetActive(enable);
			ButtonSettings.gameObject.SetActive(enable);
		}

		private void ShowSettings(object sender, EventArgs e)
		{
			// The callback rebuilds the board, so a changed grid size takes effect as soon as the
			// settings close.
			MemorySettings.OpenSettings(() =>
			                            {
			                            	Finish();
			                            	Init();
			                            });
			PopUps.Add(MemorySettings);
		}

		#endregion Methods
	}
}
