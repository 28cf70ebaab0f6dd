/*
 * Settings bar for choosing the board size of the match-finding game. InitSettings builds a title,
 * a radio group of five sizes and a Done button. UpdateSettings refreshes the title text and
 * selects the stored size. OpenSettings stores a callback before opening the bar; Done saves the
 * chosen size, logs an analytics event, goes back and runs that callback.
 */
using System;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Popup;
using static math.Scripts.Application;
using UnityEngine;

namespace math.Scripts.Pages.Settings
{
	public class FindMatchSettings : SettingsBar
	{
		private TitleButton _titleButton;
		private RadioButtonGroup _radioButtonGroup;
		private DoneButton _doneBtn;

		public void OpenSettings(Action doneAction)
		{
			DoneAction = doneAction;
			OpenBar();
		}

		protected override void UpdateSettings()
		{
			_titleButton.Localizer.Init(_titleButton.Label, Localizer.Category.Size);
			_radioButtonGroup.InitValue(AppOptions.FindMatchSize);
		}

		protected override void InitSettings()
		{
			_titleButton                        = SettingsHelper.AddControl<TitleButton>();
			_titleButton.UIButtonSimple.Click   += (a, b) =>
				{
					// Ignored while the bar is animating.
					if (!IsAnimate)
						EntryPointBase.NavigationController.GoBack();
				};

			_radioButtonGroup                   = SettingsHelper.AddControl<RadioButtonGroup>();
			_radioButtonGroup.RadiobuttonsLabels = new System.Collections.Generic.Dictionary<IComparable, string>()
			{
				{EnumFindMatchSize.Size3X2, "3 X 2"},
				{EnumFindMatchSize.Size4X2, "4 X 2"},
				{EnumFindMatchSize.Size4X3, "4 X 3"},
				{EnumFindMatchSize.Size4X4, "4 X 4"},
				{EnumFindMatchSize.Size5X4, "5 X 4"}
			};

			_doneBtn                            = SettingsHelper.AddControl<DoneButton>();
			_doneBtn.UIButtonSimple.Click       += (a, b) =>
				{
					// Outside the full version Done does nothing, so the stored size and the
					// callback are left untouched.
					if (!IsAnimate && EntryPointBase.Current.IsFullVersion)
					{
						// Value is IComparable; the keys above are EnumFindMatchSize values, so
						// the cast unboxes the enum.
						AppOptions.FindMatchSize = (EnumFindMatchSize)_radioButtonGroup.Value;
						FlurryAgent.Instance.logEvent("changed_preferences_in_MemoryActivity");
						EntryPointBase.NavigationController.GoBack();
						if (DoneAction != null)
							DoneAction();
					}
				};
		}
	}
}
