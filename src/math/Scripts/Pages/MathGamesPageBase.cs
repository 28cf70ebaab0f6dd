namespace Assets.Scripts.Pages
{
    using System.Collections;

    using Assets.CyneTec.Unity3D.Application;
    using Assets.CyneTec.Unity3D.Pages;
    using Assets.Scripts.Pages.Rewards;
    using Assets.Scripts.Pages.Settings;

    using UnityEngine;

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
            // action that leads on to the assembly page.
            var isComplete = this.PuzzleAssemblyPage.LoadCurrentRewardProgress(0);
            if (isComplete)
            {
                System.Action newAction = () => ApplicationBase.NavigationController.NavitageTo(this.PuzzleAssemblyPage);

                ApplicationBase.NavigationController.NavitageTo(this.PuzzleSelectionPage, newAction);
                // Takes the page just before the selection page out of the back stack and shifts
                // the current index down by one to keep it pointing at the selection page.
                NavigationController.Pages.RemoveAt(NavigationController.CurrentPageIndex - 1);
                --NavigationController.CurrentPageIndex;
            }
            else
            {
                ApplicationBase.NavigationController.NavitageTo(this.PuzzleAssemblyPage);
            }
        }
    }
}
