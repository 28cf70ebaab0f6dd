/*
 * Builds the counting settings bar with a title that navigates back, a radio group for the
 * counting range seeded from the stored option, and a done button. The selection stays in the
 * radio group until done is pressed. Done stores it, logs an analytics event, goes back and calls
 * the optional callback. OpenBar is called last, after every control has been added.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.CyneTec.Unity3D.Settings;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    public class CountingSettings : SettingsBar
    {
        public void OpenSettings(Action doneAction)
        {
            gameObject.SetActive(true);

            var titleButton =
                SettingsHelper.AddControl<TitleButton>();

            titleButton.Localizer.Init(titleButton.Label, Localizer.Category.Numbers);

            titleButton.UIButtonSimple.Click += (a,b) =>
            ApplicationBase.NavigationController.GoBack();

            var checkboxGroup =
                SettingsHelper.AddControl<RadioButtonGroup>();
            // The stored range is the group's starting value; a member missing from the label map
            // below is shown by its enum name.
            checkboxGroup.InitValue(Application.AppOptions.CountningRange);
            // Toggle order follows Enum.GetValues, which sorts by underlying value, so the order
            // of entries here does not set the on-screen order.
            checkboxGroup.RadiobuttonsLabels = new Dictionary<IComparable, string> {
                                                                                       {
                                                                                           EnumCountingRange.From1To5,
                                                                                           "1 - 5"
                                                                                       },
                                                                                       {
                                                                                           EnumCountingRange.
                                                                                               From5To10,
                                                                                           "5 - 10"
                                                                                       },
                                                                                       {
                                                                                           EnumCountingRange.From1To10,
                                                                                           "1 - 10"
                                                                                       }
                                                                                   };

            var doneButton =
                SettingsHelper.AddControl
                    <DoneButton>();

            doneButton.UIButtonSimple.Click += (a,b) =>
            {
                // Ignored while the bar animates, so nothing is saved mid transition.
                if (!IsAnimate)
                {
                    FlurryAgent.Instance.logEvent("changed_preferences_in_CountingActivity");
                    // The cast recovers the enum member that the user last toggled on.
                    Application.AppOptions.CountningRange =
                        (EnumCountingRange)checkboxGroup.Value;
                    ApplicationBase.NavigationController.GoBack();
                    // Callback runs after navigating back and may be null.
                    if (doneAction != null) doneAction();
                }
            };

            OpenBar();
        }
    }
}
