/*
 * Builds the settings bar for the max/min number games. It has a number-range radio group and a
 * balloon-count row of three buttons. The radio group keeps its own selection, while the balloon
 * count is held in _enumCountBalloons. The done button saves both options, then logs an event
 * whose name depends on the game type before navigating back. Controls are added in on-screen
 * order: title, range group, balloons label, triple buttons, done.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Settings;
using UnityEngine;
using Localizer = Assets.Scripts.Localizer;

namespace Assets.Scripts.Pages.Settings
{
    public class FindMaxMinSettings : SettingsBar
    {
        public GameObject TripleButtonSimplePrefab;

        /// <summary>
        /// Pending balloon choice. It is loaded from the stored option when the triple buttons are
        /// added, overwritten by each button press, and saved only on done.
        /// </summary>
        private EnumCountBalloons _enumCountBalloons;

        public void OpenSettings(FindMaxMinPage.GameType gameType, Action doneAction )
        {
            gameObject.SetActive(true);

            var titleButton =
                SettingsHelper.AddControl<TitleButton>();

            titleButton.Localizer.Init(titleButton.Label, Localizer.Category.Numbers);

            titleButton.UIButtonSimple.Click += (a,b) =>
            ApplicationBase.NavigationController.GoBack();

            var checkboxGroup =
                SettingsHelper.AddControl<RadioButtonGroup>();
            // The stored compare range seeds the group; display order follows the enum's
            // underlying values.
            checkboxGroup.InitValue(Application.AppOptions.CompareRange);
            checkboxGroup.RadiobuttonsLabels = new Dictionary<IComparable, string> {
                                         {EnumCompareRange.From1To10, "1 - 10"},
                                         {EnumCompareRange.From1To20, "1 - 20"},
                                         {EnumCompareRange.From1To50, "1 - 50"},
                                         {EnumCompareRange.From1To99, "1 - 99"}
                                     };

            var settingsLabel =
                SettingsHelper.AddControl<SettingsLabel>();

            settingsLabel.Localizer.Init(settingsLabel.Label, Localizer.Category.Balloons);

            // Called between the balloons label and the done button so the triple row appears in
            // that position.
            AddTripleButtons();

            var doneButton =
                SettingsHelper.AddControl
                    <DoneButton>();

            doneButton.UIButtonSimple.Click += (a,b) =>
            {
                // Clicks while the bar animates are ignored.
                if (!IsAnimate)
                {
                    Application.AppOptions.CompareRange =
                        (EnumCompareRange)checkboxGroup.Value;
                    Application.AppOptions.CountBalloons = _enumCountBalloons;
                    // For example, GameType.Max logs
                    // "changed_preferences_in_ChooseMaxNumberActivity"; any other game type logs
                    // the ChooseMin name.
                    FlurryAgent.Instance.logEvent("changed_preferences_in_" +
                        ((gameType == FindMaxMinPage.GameType.Max)
                        ? "ChooseMaxNumberActivity"
                        : "ChooseMinNumberActivity"));
                    ApplicationBase.NavigationController.GoBack();
                    if (doneAction != null) doneAction();
                }
            };

            OpenBar();
        }

        private void AddTripleButtons()
        {
            // Registers the triple-button prefab under its control type so the following
            // AddControl can instantiate it.
            SettingsHelper._prefabsDictionary.Add(typeof(SettingsTripleButtonSimple), TripleButtonSimplePrefab);
            var tripleButton = SettingsHelper.AddControl<SettingsTripleButtonSimple>();

            _enumCountBalloons = Application.AppOptions.CountBalloons;
            // Called with the stored value so the row reflects the saved choice before any press.
            tripleButton.CheckTripleButton(_enumCountBalloons);
            // Buttons 0, 1 and 2 select 2, 3 and 4 balloons; each press also refreshes the row
            // through CheckTripleButton.
            tripleButton.ButtonSimple[0].Click += (a,b) =>
            {
                _enumCountBalloons = EnumCountBalloons.Balloons2;
                tripleButton.CheckTripleButton(_enumCountBalloons);
            };

            tripleButton.ButtonSimple[1].Click += (a,b) =>
            {
                _enumCountBalloons = EnumCountBalloons.Balloons3;
                tripleButton.CheckTripleButton(_enumCountBalloons);
            };

            tripleButton.ButtonSimple[2].Click += (a,b) =>
            {
                _enumCountBalloons = EnumCountBalloons.Balloons4;
                tripleButton.CheckTripleButton(_enumCountBalloons);
            };
        }
    }
}
