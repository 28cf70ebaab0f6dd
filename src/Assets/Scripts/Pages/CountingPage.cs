/*
 * Counting game page. Each round generates CorrectAnswer, refreshes the answer choices and lays
 * out that many flowers across the screen width, numbering them from 1.
 */
namespace Assets.Scripts.Pages
{
	using FindSolution;
	using Settings;
	using UnityEngine;

	public class CountingPage : FindSolutionBase
	{
		public GameObject FlowerPrefab;
		public CountingSettings CountingSettings;
		
		private readonly string[] _flowersSpritesNames = {
			"Sunflower",
			"Romashka",
			"Tulip"
		};

		/// <summary>
		/// Index into _flowersSpritesNames. Nothing in this class changes it, so every flower uses
		/// "Tulip".
		/// </summary>
		private int _currentFlowerSprite = 2;

		protected override void Start()
		{
			base.Start();

			SetNumbersEvents();
		}

		public override void OnNavigatedTo(object arg)
		{
			base.OnNavigatedTo(arg);

			FlurryAgent.Instance.logEvent("CountingActivity");
			Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.CountFlowers);
			Score = 0;
			InitGame();
		}

		protected override void InitGame()
		{
			GenerateCountingAnswer();
			UpdateAnswers();
			PlaceItemsInLine();
		}

		private void PlaceItemsInLine()
		{
			ClearItems();
			// Splits the width into CorrectAnswer + 1 gaps. Example: width 1366 and 4 flowers give
			// delta 273.2.
			var delta = Screen.width/(CorrectAnswer + 1f);

			var itemsCount = CorrectAnswer;
			AddItems(itemsCount, FlowerPrefab, delta, true);

			int i = 0;
			foreach (var item in Items)
			{
				var itemController = item.GetComponent<FlowerController>();
				// Flower numbers are 1-based, so the last flower carries CorrectAnswer.
				itemController.Index = i + 1;
				itemController.FlowerSprite.spriteName = _flowersSpritesNames[_currentFlowerSprite];
				i++;
			}
		}

		protected override void ShowSettings()
		{
			base.ShowSettings();

			CountingSettings.OpenSettings(InitGame);
			PopUps.Add(CountingSettings);
		}
	}
}
