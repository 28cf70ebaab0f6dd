/*
 * Settings panel for the subtraction activity. It adds a title button, a radio group over the
 * subtraction ranges and a done button, shows the saved range, and saves the chosen range when
 * done is pressed. OpenSettings stores the callback and opens the bar, whose OpenBar calls
 * InitSettings and then UpdateSettings.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.Application;

namespace math.Scripts.Pages.Settings
{
    public class SubtractionSettings : SettingsBar
    {
        TitleButton _titleButton;
        DoneButton _doneBtn;
        RadioButtonGroup _radioButtonGroup;

        public void OpenSettings(Action doneAction)
        {
            DoneAction = doneAction;

            OpenBar();
        }

        protected override void UpdateSettings()
        {
            _titleButton.Localizer.Init(_titleButton.Label, Localizer.Category.Numbers);
            // Gives the group the saved range as its value, which also fixes the enum type whose
            // members the group lists.
            _radioButtonGroup.InitValue(Application.AppOptions.SubtractionRange);
        }

        protected override void InitSettings()
        {
            _titleButton = SettingsHelper.AddControl<TitleButton>();
            _titleButton.UIButtonSimple.Click += (a, b) => {if (!IsAnimate) Application.NavigationController.GoBack();};

            _radioButtonGroup = SettingsHelper.AddControl<RadioButtonGroup>();
            _radioButtonGroup.RadiobuttonsLabels = new Dictionary<IComparable, string>
            {
                { EnumSubtractionRange.From0To5, "0 - 5" },
                { EnumSubtractionRange.From0To10, "0 - 10" },
                { EnumSubtractionRange.From0To20, "0 - 20" }
            };

            _doneBtn = SettingsHelper.AddControl<DoneButton>();
            _doneBtn.UIButtonSimple.Click += (a, b) =>
            {
                // In the trial version done does nothing, and closing is left to the buy popup.
                // The range is saved before going back, so the callback, such as the page's
                // InitGame, sees the new value.
                if (!IsAnimate && Application.Current.IsFullVersion)
                {
                    FlurryAgent.Instance.logEvent("changed_preferences_in_SubtractionActivity");
                    Application.AppOptions.SubtractionRange = (EnumSubtractionRange)_radioButtonGroup.Value;

                    Application.NavigationController.GoBack();
                    if (DoneAction != null)
                    {
                        DoneAction();
                    }
                }
            };
        }
    }
}
