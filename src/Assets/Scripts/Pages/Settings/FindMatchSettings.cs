/*
 * Builds the settings bar for the matching game's board size. It adds a title that navigates back,
 * a radio group offering five grid sizes seeded from the stored option, and a done button. The
 * picked size stays in the group until done is pressed. Done stores it, logs an analytics event,
 * navigates back and calls the optional callback. Controls must all be added before OpenBar shows
 * the bar.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Localizer = Assets.Scripts.Localizer;

namespace Assets.Scripts.Pages.Settings
{
    public class FindMatchSettings : SettingsBar
    {
        public void OpenSettings(Action doneAction)
        {
            gameObject.SetActive(true);

            var titleButton =
                SettingsHelper.AddControl<TitleButton>();

            // This bar's title uses the Size category rather than Numbers.
            titleButton.Localizer.Init(titleButton.Label, Localizer.Category.Size);

            titleButton.UIButtonSimple.Click += (a,b) =>
            ApplicationBase.NavigationController.GoBack();

            var checkboxGroup =
                SettingsHelper.AddControl<RadioButtonGroup>();
            // Seeds the group with the stored board size, so the matching toggle starts on.
            checkboxGroup.InitValue(Application.AppOptions.FindMatchSize);
            // Labels are display text only; the value saved is always the enum member, and display
            // order follows the enum's underlying values.
            checkboxGroup.RadiobuttonsLabels = new Dictionary<IComparable, string> {
                                                                                       {
                                                                                           EnumFindMatchSize.Size3X2,
                                                                                           "3 X 2"
                                                                                       },
                                                                                       {
                                                                                           EnumFindMatchSize.Size4X2,
                                                                                           "4 X 2"
                                                                                       },
                                                                                       {
                                                                                           EnumFindMatchSize.Size4X3,
                                                                                           "4 X 3"
                                                                                       },
                                                                                       {
                                                                                           EnumFindMatchSize.Size4X4,
                                                                                           "4 X 4"
                                                                                       },
                                                                                       {
                                                                                           EnumFindMatchSize.Size5X4,
                                                                                           "5 X 4"
                                                                                       }
                                                                                   };

            var doneButton =
                SettingsHelper.AddControl
                    <DoneButton>();

            doneButton.UIButtonSimple.Click += (a,b) =>
            {
                // Clicks during the open or close animation are dropped, so no half-finished save
                // happens.
                if (!IsAnimate)
                {
                    // Here the size is stored before the event is logged, and the event name
                    // mentions the Memory activity.
                    Application.AppOptions.FindMatchSize =
                        (EnumFindMatchSize)checkboxGroup.Value;
                    FlurryAgent.Instance.logEvent("changed_preferences_in_MemoryActivity");
                    ApplicationBase.NavigationController.GoBack();
                    // doneAction may be null and runs only after GoBack.
                    if (doneAction != null) doneAction();
                }
            };

            OpenBar();
        }
    }
}
