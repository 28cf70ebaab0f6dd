namespace math.Scripts.Pages
{
    using System.Collections;

    using Assets.CyneTec.Unity3D.Application;
    using Assets.CyneTec.Unity3D.NGUI.Pages;
    using math.Scripts.Pages.Settings;
    using math.Scripts.TasksManagers;

    using UnityEngine;

    using Application = math.Scripts.Application;

    /// <summary>
    /// The math games page base.
    /// </summary>
    public class MathGamesPageBase : PageBase
    {
        /// <summary>
        /// The delay for reward.
        /// </summary>
        private const float DelayForReward = 1f;

        /// <summary>
        /// The activity index.
        /// </summary>
        public int ActivityIndex;

        /// <summary>
        /// The tasks of this game (an asset); in module mode a Modulario one.
        /// </summary>
        public MathGameTasksManager MathGameTasksManager;

        /// <summary>
        /// Seconds between the page being shown and its spoken assignment.
        /// </summary>
        public float IntroDelayVo = 1f;

        /// <summary>
        /// The page's navigation buttons (back, settings), which the tasks manager may hide.
        /// </summary>
        public GameObject[] NavigationButtons = new GameObject[0];

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            MathGameTasksManager.SetNavigationButtons(NavigationButtons, gameObject.scene);
        }

        /// <summary>
        /// The show reward.
        /// </summary>
        protected void ShowReward()
        {
            // The coroutine's first step waits DelayForReward, so the activity is recorded below
            // before the reward check runs.
            this.StartCoroutine(this.DelayedAction());
            // As in the menu page, the first entry is not an activity index and is removed before
            // the lookup.
            var completed = OptionsProvider.GetCurrentRewardActivity();
            completed.RemoveAt(0);
            // Recording only when missing keeps the same activity from being stored twice.
            if (!completed.Contains(this.ActivityIndex))
            {
                Application.AppOptions.SetCurrentRewardActivity(this.ActivityIndex, false);
            }
            // The game is won: in module mode this reports the exercise to the host app.
            MathGameTasksManager.OnGameFinish();
        }

        /// <summary>
        /// The delayed action.
        /// </summary>
        /// <returns>
        /// The <see cref="IEnumerator"/>.
        /// </returns>
        private IEnumerator DelayedAction()
        {
            yield return new WaitForSeconds(DelayForReward);
            // The puzzle pages plug in here once they are joined: the reward then leads to the
            // assembly page (or, when the puzzle is finished, to the selection page). Until then
            // the game goes back to the game menu, which shows the new check mark.
            if (EntryPointBase.NavigationController.CanGoBack())
            {
                EntryPointBase.NavigationController.GoBack();
            }
        }
    }
}
