namespace math.Scripts.Pages
{
    using System.Collections;

    using Assets.CyneTec.Unity3D.Application;
    using Assets.CyneTec.Unity3D.NGUI.Pages;
    using Assets.CyneTec.Unity3D.Pages;
    using math.Scripts.Pages.Rewards;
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
        /// The puzzle assembly page.
        /// </summary>
        public PuzzleAssemblyPage PuzzleAssemblyPage;

        /// <summary>
        /// The puzzle selection page.
        /// </summary>
        public PuzzleSelectionPage PuzzleSelectionPage;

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
            // A true result means the puzzle is finished, so the selection page is shown with an
            // action that leads on to the assembly page. So it is while no theme is chosen yet
            // (theme 0: the LeapFrog builds and modules start past the menu's theme choice).
            var isComplete = OptionsProvider.GetCurrentRewardActivity()[0] == 0 || this.PuzzleAssemblyPage.LoadCurrentRewardProgress(0);
            if (isComplete)
            {
                System.Action newAction = () => EntryPointBase.NavigationController.NavitageTo(this.PuzzleAssemblyPage);

                EntryPointBase.NavigationController.NavitageTo(this.PuzzleSelectionPage, newAction);
                // Takes the page just before the selection page out of the back stack and shifts
                // the current index down by one to keep it pointing at the selection page.
                NavigationControllerBase.Pages.RemoveAt(NavigationControllerBase.CurrentPageIndex - 1);
                --NavigationControllerBase.CurrentPageIndex;
            }
            else
            {
                EntryPointBase.NavigationController.NavitageTo(this.PuzzleAssemblyPage);
            }
        }
    }
}
