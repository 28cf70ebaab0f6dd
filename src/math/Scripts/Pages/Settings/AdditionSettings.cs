/*
 * Settings bar for the addition exercise that builds a title button, a radio group with two number
 * ranges and a done button, and loads the saved addition range into the group whenever the bar is
 * updated. Done saves the choice, logs an analytics event, goes back and runs the callback given
 * to OpenSettings.
 */
using System;
using Assets.CyneTec.Unity3D.Analytics;
using math.Scripts.Localizer;

namespace math.Scripts.Pages.Settings
{
    public class AdditionSettings : SettingsBar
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
            _radioButtonGroup.InitValue(Application.AppOptions.AdditionRange);
        }

        protected override void InitSettings()
        {
            _titleButton = SettingsHelper.AddControl<TitleButton>();
            _titleButton.UIButtonSimple.Click += delegate {
                // Disabling the collider stops further clicks on the title from calling GoBack
                // again.
                _titleButton.UIButtonSimple.GetComponent<UnityEngine.BoxCollider>().enabled = false;
                Assets.CyneTec.Unity3D.Application.EntryPointBase.NavigationController.GoBack();
            };

            _radioButtonGroup = SettingsHelper.AddControl<RadioButtonGroup>();
            _radioButtonGroup.RadiobuttonsLabels = new System.Collections.Generic.Dictionary<IComparable, string> {
                {EnumAdditionRange.From0To5, "0 - 5"},
                {EnumAdditionRange.From0To10, "0 - 10"}
            };

            _doneBtn = SettingsHelper.AddControl<DoneButton>();
            _doneBtn.UIButtonSimple.Click += delegate {
                // Clicks are ignored while the bar animates or outside the full version, so the
                // choice is then neither saved nor logged and the callback does not run.
                if (!IsAnimate && Assets.CyneTec.Unity3D.Application.EntryPointBase.Current.IsFullVersion) {
                    FlurryAgent.Instance.logEvent("changed_preferences_in_AdditionActivity");
                    Application.AppOptions.AdditionRange = (EnumAdditionRange)_radioButtonGroup.Value;
                    Assets.CyneTec.Unity3D.Application.EntryPointBase.NavigationController.GoBack();
                    if (DoneAction != null)
                        DoneAction();
                }
            };
        }
    }
}
