/*
 * Fills the settings bar with subtraction options and opens it. The bar holds a title that
 * navigates back, a radio group of three ranges preselected from the saved option, and a Done
 * button that saves the choice, navigates back and calls the supplied action.
 */
using System;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Application;
using Assets.Scripts.Localizer;

namespace Assets.Scripts.Pages.Settings
{
    public class SubtractionSettings: SettingsBar
    {
        /// <summary>
        /// Открытие страницы с настройками
        /// </summary>
        /// <param name="doneAction">Действие после закрытия страницы</param>
        public void OpenSettings(Action doneAction)
        {
            // Activating first triggers OnEnable, which builds the SettingsHelper that the
            // controls below are added to.
            gameObject.SetActive(true);
            TitleButton title = SettingsHelper.AddControl<TitleButton>();
            title.Localizer.Init(title.Label, Category.Numbers);
            title.UIButtonSimple.Click += (a, b) => ApplicationBase.NavigationController.GoBack();
            var radioButtonGroup = SettingsHelper.AddControl<RadioButtonGroup>();
            radioButtonGroup.InitValue(Application.AppOptions.SubtractionRange);
            radioButtonGroup.RadiobuttonsLabels = new Dictionary<IComparable, string>
                                                      {
                                                          {EnumSubtractionRange.From0To5, "0 - 5"},
                                                          {EnumSubtractionRange.From0To10, "0 - 10"},
                                                          {EnumSubtractionRange.From0To20, "0 - 20"}
                                                      };
            var done = SettingsHelper.AddControl<DoneButton>();
            done.UIButtonSimple.Click += (a, b) =>
            {
                if (IsAnimate)
                    return;
                FlurryAgent.Instance.logEvent("changed_preferences_in_SubtractionActivity");
                // The radio group's Value holds one of the enum keys listed above, so the cast
                // restores the chosen range.
                Application.AppOptions.SubtractionRange = (EnumSubtractionRange) radioButtonGroup.Value;
                ApplicationBase.NavigationController.GoBack();
                // Runs after GoBack, and a null doneAction is allowed.
                if(doneAction != null)
                    doneAction();
            };
            // Called last so the slide starts with every control already in the list.
            OpenBar();
        }
    }
}
