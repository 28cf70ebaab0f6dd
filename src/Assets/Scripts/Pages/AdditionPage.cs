/*
 * Addition game page. Each round shows a formula with two addends, hangs FormulaPart1 apples and
 * FormulaPart2 pears at random distinct spots on two trees, and makes a tree's fruit fall the
 * first time it is pressed by making its Rigidbody2D bodies dynamic. OnNavigatedTo resets the
 * score and starts a round. InitGame is also handed to the settings popup and rebuilds the
 * formula, answers and fruit, then re-arms both trees. Items always holds apples first, then
 * pears, and the tree handlers rely on that order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Pages {
	using FindSolution;
	using Settings;

	public class AdditionPage : FindSolutionBase {
		public GameObject miniAppleGO;
		public GameObject miniPearGO;
		public UIEventListener ApplesTreeEvents;
		public UIEventListener PearsTreeEvents;
		private bool _applesGrounded;
		private bool _pearsGrounded;

		public AdditionSettings AdditionSettings;

		private Vector3 _itemsScale = Vector3.one;

		private Color32 WhiteColor32 = Color.white;

		protected override void Start()
		{
			base.Start ();

			SetNumbersEvents();

			FormulaSet.SetFormulaColor(WhiteColor32);
			FormulaSet.FormulaResetPosition(FormulaSet.FormulaPosition.Highest, true);

			ApplesTreeEvents.onPress += (go, state) =>
			{
				// The flag limits each tree to one drop per round; InitGame clears it again.
				if (!_applesGrounded)
				{
					FlurryAgent.Instance.logEvent("fruit_fall");
					_applesGrounded = true;
					// Apples occupy Items[0] through Items[FormulaPart1 - 1].
					for (int i = 0; i < FormulaPart1; i++)
					{
						Items[i].GetComponent<Rigidbody2D>().isKinematic = false;
					}
				}
			};

			PearsTreeEvents.onPress += (go, state) =>
			{
				if (!_pearsGrounded)
				{
					FlurryAgent.Instance.logEvent("fruit_fall");
					_pearsGrounded = true;
					// Example: FormulaPart1 = 3 and FormulaPart2 = 2 make Items[3] and Items[4]
					// the pears.
					for (int i = FormulaPart1; i < (FormulaPart1 + FormulaPart2); i++)
					{
						Items[i].GetComponent<Rigidbody2D>().isKinematic = false;
					}
				}
			};
		}

		public override void OnNavigatedTo(object arg) {
			base.OnNavigatedTo(arg);
            
			FlurryAgent.Instance.logEvent("AdditionActivity");

			Application.AppMediaPlayer.PlayLocalizedSound(MediaPlayer.AddApples);
			Score = 0;
			InitGame();
		}

		protected override void InitGame () {
			// The formula is updated before placement because PlaceItemsOnTree reads FormulaPart1
			// and FormulaPart2.
			FormulaSet.UpdateFormula(GenerateAdditionAnswer(), FormulaSet.FormulaPosition.Highest);
			UpdateAnswers ();
			PlaceItemsOnTree ();

			_applesGrounded = false;
			_pearsGrounded = false;
		}

		private void PlaceItemsOnTree() {
			ClearItems ();

			// Ten slots per tree. Each slot used is removed, so no two fruits share a position.
			var applesPositions = new List<Vector2>
			{
				new Vector2(-879, 42),
				new Vector2(-777, 207),
				new Vector2(-621, 404),
				new Vector2(-322, 379),
				new Vector2(-214, 251),
				new Vector2(-205, 17),
				new Vector2(-566, 232),
				new Vector2(-380, 182),
				new Vector2(-672, 61),
				new Vector2(-397, -1)
			};

			var pearsPositions = new List<Vector2>
			{
				new Vector2(-16, -26),
				new Vector2(128, 61),
				new Vector2(221, 298),
				new Vector2(407, 379),
				new Vector2(506, 168),
				new Vector2(661, 189),
				new Vector2(760, 42),
				new Vector2(898, -7),
				new Vector2(534, -47),
				new Vector2(255, -26)
			};

			for (int i = 0; i < FormulaPart1; i++) {
				var item = Instantiate (miniAppleGO) as GameObject;
				if (item != null)
				{
					Items.Add(item.transform);
					// Items was emptied by ClearItems, so the item just added sits at index i.
					Items[i].parent = ItemsParent;
					Items[i].localScale = _itemsScale;
					var index = Random.Range(0, applesPositions.Count);
					Items[i].localPosition = applesPositions[index];
					applesPositions.RemoveAt(index);
				}
			}

			for (int i = FormulaPart1; i < (FormulaPart1 + FormulaPart2); i++) {
				// Pears stop being placed once all ten slots are used.
				if (pearsPositions.Count > 0)
				{
					var item = Instantiate(miniPearGO) as GameObject;
					if (item != null)
					{
						Items.Add(item.transform);
						Items[i].parent = ItemsParent;
						Items[i].localScale = _itemsScale;
						var index = Random.Range(0, pearsPositions.Count);
						Items[i].localPosition = pearsPositions[index];
						pearsPositions.RemoveAt(index);
					}
				}
			}
		}

		protected override void ShowSettings() {
			// InitGame is handed to the settings popup as its callback.
			AdditionSettings.OpenSettings (InitGame);
			PopUps.Add(AdditionSettings);
		}
	}
}
