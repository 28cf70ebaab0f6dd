/*
 * Settings bar for the max and min number games, with a number-range radio group and a
 * three-button balloon count. The balloon count is kept in _enumCountBalloons as a pending choice:
 * button clicks change only that field. Done writes it, along with the chosen range, to
 * AppOptions, but only in the full version and when not animating. UpdateSettings reloads both
 * from AppOptions on each open, so unsaved picks are dropped. The game type passed to OpenSettings
 * only selects which analytics event is logged.
 */
using System;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Application;
using static math.Scripts.Application;
using UnityEngine;

namespace math.Scripts.Pages.Settings
{
	public class FindMaxMinSettings : SettingsBar
	{
		public GameObject TripleButtonSimplePrefab;

		private EnumCountBalloons _enumCountBalloons;
		private FindMaxMinType _gameType;

		private TitleButton _titleButton;
		private SettingsLabel _balloonsLabel;
		private RadioButtonGroup _radioButtonGroup;
		private DoneButton _doneBtn;

		private SettingsTripleButtonSimple _tripleButton;

		public void OpenSettings(FindMaxMinType gameType, Action doneAction)
		{
			DoneAction = doneAction;
			_gameType = gameType;
			OpenBar();
		}

		protected override void UpdateSettings()
		{
			_titleButton.Localizer.Init(_titleButton.Label, Localizer.Category.Numbers);
			_balloonsLabel.Localizer.Init(_balloonsLabel.Label, Localizer.Category.Balloons);

			_radioButtonGroup.InitValue(AppOptions.CompareRange);
			// Resets the pending count to the stored one, discarding picks made in a previous open
			// that was not confirmed.
			_enumCountBalloons = AppOptions.CountBalloons;
			_tripleButton.CheckTripleButton(_enumCountBalloons);
		}

		protected override void  InitSettings()
		{
			_titleButton = SettingsHelper.AddControl<TitleButton>();
			_titleButton.UIButtonSimple.Click += (a, b) =>
			{
				if (!IsAnimate)
					EntryPointBase.NavigationController.GoBack();
			};

			_radioButtonGroup = SettingsHelper.AddControl<RadioButtonGroup>();
			_radioButtonGroup.RadiobuttonsLabels = new System.Collections.Generic.Dictionary<IComparable, string>()
 			{
				{EnumCompareRange.From1To10, "1 - 10"},
				{EnumCompareRange.From1To20, "1 - 20"},
				{EnumCompareRange.From1To50, "1 - 50"},
				{EnumCompareRange.From1To99, "1 - 99"}
			};

			_balloonsLabel = SettingsHelper.AddControl<SettingsLabel>();
			AddTripleButtons();

			_doneBtn = SettingsHelper.AddControl<DoneButton>();
			_doneBtn.UIButtonSimple.Click += (a, b) =>
			{
				// Same guard as the title: no action mid-animation, and no saving in the free
				// version.
				if (!IsAnimate && EntryPointBase.Current.IsFullVersion)
				{
					AppOptions.CompareRange = (EnumCompareRange)_radioButtonGroup.Value;
					AppOptions.CountBalloons = _enumCountBalloons;

					// Example: FindMaxMinType.max logs the max-number event; any other type logs
					// the min-number event.
					FlurryAgent.Instance.logEvent(_gameType == FindMaxMinType.max ? "changed_preferences_in_ChooseMaxNumberActivity" : "changed_preferences_in_ChooseMinNumberActivity");
					EntryPointBase.NavigationController.GoBack();
					if (DoneAction != null)
						DoneAction();
				}
			};
		}

		private void AddTripleButtons()
		{
			// Registers the triple-button prefab under its type, so that AddControl on the next
			// line has a prefab to create.
			SettingsHelper._prefabsDictionary.Add(typeof(SettingsTripleButtonSimple), TripleButtonSimplePrefab);
			_tripleButton = SettingsHelper.AddControl<SettingsTripleButtonSimple>();

			_enumCountBalloons = AppOptions.CountBalloons;

			// Buttons 0, 1 and 2 set 2, 3 and 4 balloons; each click also re-highlights the chosen
			// button.
			_tripleButton.ButtonSimple[0].Click += (a, b) =>
				{
					_enumCountBalloons = EnumCountBalloons.Balloons2;
					_tripleButton.CheckTripleButton(_enumCountBalloons);
				};

			_tripleButton.ButtonSimple[1].Click += (a, b) =>
				{
					_enumCountBalloons = EnumCountBalloons.Balloons3;
					_tripleButton.CheckTripleButton(_enumCountBalloons);
				};

			_tripleButton.ButtonSimple[2].Click += (a, b) =>
				{
					_enumCountBalloons = EnumCountBalloons.Balloons4;
					_tripleButton.CheckTripleButton(_enumCountBalloons);
				};
		}

	}
}
