/*
 * Drives the game menu page, which shows a check mark for each finished activity and pulses any
 * that are newly finished. On arrival, OnNavigatedTo hides every check mark and records whether
 * this visit should play a sound. Once navigation completes, SetCheckMarks re-reads the reward
 * list and shows the marks. It compares that list with _oppendActs, which persists between visits,
 * to find newly finished activities. OnNavigatedFrom clears the sound flag, so only a navigation
 * whose argument is true plays the sound.
 */
namespace math.Scripts.Pages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Assets.CyneTec.Unity3D.Analytics;
    using Assets.CyneTec.Unity3D.Animations;
    using Assets.CyneTec.Unity3D.Animations.EasingFunction;
    using Assets.CyneTec.Unity3D.Application;
    using Assets.CyneTec.Unity3D.NGUI.Pages;
    using math.Scripts.Pages.Settings;

    using UnityEngine;

    using Application = math.Scripts.Application;

    /// <summary>
    /// The game menu page.
    /// </summary>
    public class GameMenuPage : PageBase
    {
        /// <summary>
        /// The max button.
        /// </summary>
        public UIButtonSimple MaxButton;

        /// <summary>
        /// The min button.
        /// </summary>
        public UIButtonSimple MinButton;

        /// <summary>
        /// The home button.
        /// </summary>
        public GameObject HomeButton;

        /// <summary>
        /// The min max page.
        /// </summary>
        public PageBase MinMaxPage;

        /// <summary>
        ///  The check marks game objects.
        /// </summary>
        public GameObject[] CheckMarks;

        /// <summary>
        ///  The need to animate activity.
        /// </summary>
        private bool _needToAnimateActivity;

        /// <summary>
        /// The oppend acts.
        /// </summary>
        private List<int> _oppendActs;

        /// <summary>
        /// The on navigated to.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);
            // Only an argument that is true sets the flag, and a null argument leaves it
            // unchanged.
            if (arg != null && (bool)arg)
            {
                this._needToAnimateActivity = true;
            }

            // Every mark is hidden first, so SetCheckMarks can show exactly the activities that
            // are currently completed.
            foreach (var checkMark in this.CheckMarks)
            {
                if (checkMark.activeInHierarchy)
                {
                    checkMark.SetActive(false);
                }
            }

            FlurryAgent.Instance.logEvent("GameMenuActivity");
        }

        /// <summary>
        /// The on navigated to completed.
        /// </summary>
        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();
            // Pop-ups are requested before the marks are set, and both happen only after the page
            // has finished appearing.
            EntryPointBase.Current.PromoNotifyManager.ShowPopUps();
            this.SetCheckMarks();
        }

        /// <summary>
        /// The on navigated from.
        /// </summary>
        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            this._needToAnimateActivity = false;
        }

        /// <summary>
        /// The start.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Hiding the Home button depends on the LeapFrog setting of the application.
            if (((Application)EntryPointBase.Current).LeapFrog)
            {
                this.HomeButton.SetActive(false);
            }

            // Both buttons open the same page, and the FindMaxMinType value passed as the argument
            // tells it which mode to use.
            this.MaxButton.Click += (sender, args) => EntryPointBase.NavigationController.NavitageTo(this.MinMaxPage, FindMaxMinType.max);
            this.MinButton.Click += (sender, args) => EntryPointBase.NavigationController.NavitageTo(this.MinMaxPage, FindMaxMinType.min);
        }

        /// <summary>
        /// The set check marks.
        /// </summary>
        private void SetCheckMarks()
        {
            var completed = OptionsProvider.GetCurrentRewardActivity();
            // With no reward list, every mark stays hidden from OnNavigatedTo and the stored
            // record is left as it was.
            if (completed == null)
            {
                return;
            }

            // The first entry is dropped before the list is read as activity indices, as
            // MathGamesPageBase also does. Negative entries are then removed.
            completed.RemoveAt(0);
            completed.RemoveAll(i => i < 0);

            // Indices at or beyond CheckMarks.Length never show a mark.
            for (var i = 0; i < this.CheckMarks.Length; i++)
            {
                if (!completed.Contains(i))
                {
                    continue;
                }

                this.CheckMarks[i].SetActive(true);
            }

            // The first call only records the completed activities as a baseline, so nothing
            // animates and no sound plays.
            if (this._oppendActs == null)
            {
                this._oppendActs = new List<int>();
                this._oppendActs.AddRange(completed);
            }
            else
            {
                // If a recorded activity is no longer completed, the whole record is cleared, so
                // every completed mark counts as new again. Example: record {0,2} with completed
                // {1} gives reset {0,2}, then new {1}.
                var reset = this._oppendActs.Except(completed).ToList();
                if (reset.Count > 0)
                {
                    this._oppendActs.Clear();
                }

                var newItems = completed.Except(this._oppendActs).ToList();
                // The sound depends on the flag, but the pulse below plays whenever there are new
                // items. Example: record {0,2} with completed {0,2,3} pulses mark 3.
                if (this._needToAnimateActivity && newItems.Count > 0)
                {
                    Application.AppMediaPlayer.PlaySoundEffect(MediaPlayer.AchievementCompleted, true);
                }

                foreach (var index in newItems.Where(index => index >= 0))
                {
                    this.AnimateObject(this.CheckMarks[index]);
                    this._oppendActs.Add(index);
                }
            }
        }

        /// <summary>
        /// The animate object.
        /// </summary>
        /// <param name="target">
        /// The target.
        /// </param>
        private void AnimateObject(GameObject target)
        {
            // The scale goes from 1 to 1.4 over half a second, and AutoReverse brings it back to
            // 1.
            var animation = new Vector3Animation
                                {
                                    From = Vector3.one,
                                    To = new Vector3(1.4f, 1.4f, 1.4f),
                                    AutoReverse = true,
                                    Duration = TimeSpan.FromSeconds(0.5f),
                                    EasingFunction = new QuarticEase { EasingMode = EasingMode.EaseIn }
                                };
            animation.Tick += value => { target.transform.localScale = (Vector3)value; };

            // Each call adds a separate Storyboard component to the page object.
            var storyboard = this.gameObject.AddComponent<Storyboard>();
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
    }
}
