/*
 * Builds the addition settings bar: a title that navigates back, a radio group for the addition
 * range seeded from the stored option, and a done button. Controls are added through
 * SettingsHelper in on-screen order, then OpenBar shows the bar. The chosen range lives only in
 * the radio group until done is pressed, so leaving through the title discards it. Done saves the
 * range, logs an analytics event, navigates back and then invokes the caller's callback.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using UnityEngine;

namespace Assets.Scripts.Pages.Settings
{
    public class AdditionSettings : SettingsBar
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
            // InitValue must get an enum value, because RadioButtonGroup.Start rejects null or
            // non-enum values. The labels below are assigned before Start runs, so they take
            // effect, and any member missing from the map shows its enum name.
            checkboxGroup.InitValue(Application.AppOptions.AdditionRange);
            checkboxGroup.RadiobuttonsLabels = new Dictionary<IComparable, string> {
                                                                                       {
                                                                                           EnumAdditionRange.
                                                                                               From0To5,
                                                                                           "0 - 5"
                                                                                       },
                                                                                       {
                                                                                           EnumAdditionRange.
                                                                                               From0To10,
                                                                                           "0 - 10"
                                                                                       }
                                                                                   };

            var doneButton =
                SettingsHelper.AddControl
                    <DoneButton>();

            // Clicks while the bar is animating are ignored, so a transition in progress cannot
            // save or navigate twice.
            doneButton.UIButtonSimple.Click += (a,b) =>
            {
                if (!IsAnimate)
                {
                    FlurryAgent.Instance.logEvent("changed_preferences_in_AdditionActivity");
                    // The group's Value holds whichever enum member was last toggled on.
                    Application.AppOptions.AdditionRange =
                        (EnumAdditionRange)checkboxGroup.Value;
                    ApplicationBase.NavigationController.GoBack();
                    // doneAction runs after GoBack and may be null.
                    if (doneAction != null) doneAction();
                }
            };

            OpenBar();
        }
    }
}
