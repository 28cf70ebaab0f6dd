/*
 * Settings bar for the counting exercise with a title button, a radio group with three number
 * ranges and a done button; the saved counting range is loaded into the group whenever the bar is
 * updated. Done saves the choice, logs an analytics event, goes back and runs the callback given
 * to OpenSettings.
 */
using System;
using Assets.CyneTec.Unity3D.Analytics;
using math.Scripts.Localizer;

namespace math.Scripts.Pages.Settings
{
    public class CountingSettings : SettingsBar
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
            _titleButton.Localizer.Init(_titleButton.Label, Category.Numbers);
            _radioButtonGroup.InitValue(Application.AppOptions.CountningRange);
        }

        protected override void InitSettings()
        {
            _titleButton = SettingsHelper.AddControl<TitleButton>();
            _titleButton.UIButtonSimple.Click += delegate {
                // The title goes back only while the bar is not animating, and its collider stays
                // enabled.
                if (!IsAnimate)
                    Assets.CyneTec.Unity3D.Application.EntryPointBase.NavigationController.GoBack();
            };

            _radioButtonGroup = SettingsHelper.AddControl<RadioButtonGroup>();
            _radioButtonGroup.RadiobuttonsLabels = new System.Collections.Generic.Dictionary<IComparable, string> {
                {EnumCountingRange.From1To5, "1 - 5"},
                {EnumCountingRange.From5To10, "5 - 10"},
                {EnumCountingRange.From1To10, "1 - 10"}
            };

            _doneBtn = SettingsHelper.AddControl<DoneButton>();
            _doneBtn.UIButtonSimple.Click += delegate {
                // While the bar animates or outside the full version a click does nothing: the
                // range is not saved or logged and the callback does not run.
                if (!IsAnimate && Assets.CyneTec.Unity3D.Application.EntryPointBase.Current.IsFullVersion) {
                    FlurryAgent.Instance.logEvent("changed_preferences_in_CountingActivity");
                    Application.AppOptions.CountningRange = (EnumCountingRange)_radioButtonGroup.Value;
                    Assets.CyneTec.Unity3D.Application.EntryPointBase.NavigationController.GoBack();
                    if (DoneAction != null)
                        DoneAction();
                }
            };
        }
    }
}
