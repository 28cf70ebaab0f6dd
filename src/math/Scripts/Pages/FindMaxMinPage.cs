/*
 * Runs the balloon game in which the child taps the largest or smallest number, depending on the
 * game type read from the navigation argument. OnNavigatedToCompleted plays the spoken
 * instruction, holds back taps until it ends, and calls Init. Init creates one row of balloons and
 * drops them in with numbers from the task manager. CheckNumber judges each tap: a wrong balloon
 * falls away, and a right one sends all balloons back up. The page then starts the next round with
 * the same balloons or, after four correct rounds, shows the reward. _score drives the progress
 * bar and the task manager's choice of numbers and balloon count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.CyneTec.Unity3D.Analytics;
using Assets.CyneTec.Unity3D.NGUI.Pages;
using Assets.CyneTec.Unity3D.NGUI.ProgressTools;
using Assets.CyneTec.Unity3D.Popup;
using Assets.CyneTec.Unity3D.Timer;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.Settings;
using math.Scripts.TasksManagers;
using UnityEngine;

namespace math.Scripts.Pages
{
    public class FindMaxMinPage : MathGamesPageBase
    {
        public Balloon BalloonPrefab;
        public Transform BalloonsContainer;
        public UIButtonLockable ButtonSettings;
        public FindMaxMinSettings FindMaxMinSettings;
        public ProgressBar ProgressBarController;

        private int _balloonsCount;
        private int _score;
        private float _topPoint;
        private float _wrongPoint;
        /// <summary>
        /// Set by the first correct tap of a round, so later taps are ignored until ShowBalloons
        /// starts the next round.
        /// </summary>
        private bool _correctAnswerTapped;

        private const float BottomPointCoef = 3.1f;
        private const float WrongPointCoef = 4.8f;
        private int _scoreToWin;
        private FindMaxMinType _findMaxMinType;
        private FindMaxMinTaskManager _findMaxMinTaskManager;

        /// <summary>
        /// False until the intro voice has ended. Taps before that are dropped, but the balloon
        /// stays tappable.
        /// </summary>
        private bool _balloonsInteractable;

        private DispatcherTimer _voiceEndDispatcherTimer;
        private readonly List<Balloon> _balloonsList = new List<Balloon>();
        private readonly List<int> _numbersList = new List<int>();

        /// <summary>
        /// Height where balloons start and where they rise back to after each round, for example
        /// 864 on a 1080 px screen.
        /// </summary>
        private readonly float _spawnPoint = Screen.height*0.8f;

        /// <summary>
        /// One tenth of the screen height, negated; its negation is the upper end of the looping
        /// bob.
        /// </summary>
        private readonly float _bottomPoint = -Screen.height/2f * 0.2f;

        private readonly TimeSpan _moveDownSlow = TimeSpan.FromMilliseconds(4000);
        private readonly TimeSpan _moveDownQuick = TimeSpan.FromMilliseconds(500);

        public override void OnNavigatedTo(object arg)
        {
            base.OnNavigatedTo(arg);

            MathGameTasksManager.SetRepeatAssignmentButton(null, RepeatTask, gameObject.scene, Position.LeftBottom);
            // The cast throws InvalidCastException if the page's task manager is of another type.
            _findMaxMinTaskManager = (FindMaxMinTaskManager) MathGameTasksManager;
            _findMaxMinType = _findMaxMinTaskManager.GetGameType(arg);
            // 1 for the max game, 2 for the min game.
            ActivityIndex = _findMaxMinType == FindMaxMinType.max ? 1 : 2;

            _balloonsInteractable = false;
            _scoreToWin = 4;
            ButtonSettings.Click += ShowSettings;
            FlurryAgent.Instance.logEvent(_findMaxMinType == FindMaxMinType.max ? "ChooseMaxNumberActivity" : "ChooseMinNumberActivity");
        }

        public override void OnNavigatedToCompleted()
        {
            base.OnNavigatedToCompleted();

            var soundName = _findMaxMinType == FindMaxMinType.max ? MediaPlayer.FindLargest : MediaPlayer.FindSmallest;
            var completeSoundName = Application.AppMediaPlayer.PlayLocalizedSound(soundName, IntroDelayVo);
            var introDuration = Application.AppMediaPlayer.GetSoundDuration(completeSoundName).TotalSeconds;
            // IntroDelayVo and the sound length are both in seconds, so taps unlock once the
            // instruction has been spoken.
            StartCoroutine(DelayedInteraction((float)introDuration));
            LockAndUnlockRepeatButton(IntroDelayVo, completeSoundName);

            // One progress segment for each correct round needed to win.
            ProgressBarController.ItemsCount = _scoreToWin;
            ProgressBarController.DrawProgressItems();

            Init();
        }

        /// <summary>
        /// Replays the instruction at once and locks the repeat button for the length of the sound.
        /// </summary>
        protected void RepeatTask()
        {
            var soundName = _findMaxMinType == FindMaxMinType.max ? MediaPlayer.FindLargest : MediaPlayer.FindSmallest;
            var completeSoundName = Application.AppMediaPlayer.PlayLocalizedSound(soundName, 0);
            LockAndUnlockRepeatButton(0, completeSoundName);
        }

        public override void OnNavigatedFromCompleted()
        {
            ButtonSettings.Click -= ShowSettings;
            // Finish destroys the balloons, stops all sounds and zeroes the score.
            Finish();

            base.OnNavigatedFromCompleted();
        }

        private IEnumerator DelayedInteraction(float introDuration)
        {
            yield return new WaitForSeconds(IntroDelayVo + introDuration);
            _balloonsInteractable = true;
        }

        private void Init()
        {
            // Both heights scale from _bottomPoint. At 1080 px height, _bottomPoint is -108,
            // _topPoint is -334.8 and _wrongPoint is -518.4.
            _topPoint = _bottomPoint * BottomPointCoef;
            _wrongPoint = _bottomPoint * WrongPointCoef;
            // The balloon count is fixed here from the current score. Every later round reuses it
            // until Init runs again.
            _balloonsCount = _findMaxMinTaskManager.GetBalloonsCount(_score);
            CreateBalloons();
            ShowBalloons();
        }

        private void Finish(bool resetScore = true)
        {
            // Destroys every balloon. With resetScore false, the score and playing sounds are
            // kept.
            foreach (var balloon in _balloonsList)
            {
                Destroy(balloon.gameObject);
            }
            _balloonsList.Clear();

            if (!resetScore)
                return;

            Application.AppMediaPlayer.StopAllSounds();
            _score = 0;
        }

        private void ShowSettings(object sender, EventArgs e)
        {
            FindMaxMinSettings.OpenSettings(_findMaxMinType, () =>
            {
                // Every rise takes 800 ms, so the last one started finishes last. Its callback
                // rebuilds the balloons, restarts the score at zero and empties the progress bar.
                for (var i = 0; i < _balloonsCount; i++)
                {
                    var balloon = _balloonsList[i];
                    if (i == _balloonsCount - 1)
                    {
                        balloon.MoveUp(_spawnPoint, () =>
                        {
                            Finish();
                            Init();
                            ProgressBarController.DrawProgressItems();
                        });
                        continue;
                    }
                    balloon.MoveUp(_spawnPoint);
                }
            });
            PopUps.Add(FindMaxMinSettings);
        }

        private void CreateBalloons()
        {
            // Spreads the balloons evenly. With width 1200 and three balloons, the interval is 300
            // and the x values are -300, 0 and 300.
            var xInterval = (float)Screen.width / (_balloonsCount + 1);
            for (var i = 0; i < _balloonsCount; i++)
            {
                var balloon = Instantiate(BalloonPrefab);
                balloon.transform.parent = BalloonsContainer;
                balloon.transform.localPosition = new Vector2(xInterval * (i + 1) - Screen.width * 0.5f, _spawnPoint);
                balloon.gameObject.SetActive(true);
                _balloonsList.Add(balloon);
            }
        }

        private void ShowBalloons()
        {
            // Starts a round on the existing balloons: it clears the previous numbers and takes
            // new ones for the current score.
            _correctAnswerTapped = false;
            _numbersList.Clear();
            var tasksList = _findMaxMinTaskManager.GetBalloonsNumbers(_score);
            var i = 0;
            foreach (var balloon in _balloonsList)
            {
                i++;
                // Copied so that each completion lambda captures its own balloon rather than the
                // shared loop variable.
                var b = balloon;
                // i was already incremented, so sprites are numbered from 1 while the task list is
                // read from index 0. The list must hold at least as many numbers as there are
                // balloons.
                SetBalloon(balloon, tasksList[i - 1], i);
                // Each balloon falls from the spawn height to _topPoint over 4 s after a random
                // start offset. It then loops between where it stopped and -_bottomPoint.
                balloon.MoveDown(_spawnPoint, _topPoint, _moveDownSlow, true, () =>
                {
                    b.Loop(b.transform.localPosition.y, -_bottomPoint);
                });
            }
        }

        private void SetBalloon(Balloon balloon, int number, int spriteNum)
        {
            _numbersList.Add(number);
            balloon.gameObject.SetActive(true);
            balloon.SetBallon(number, spriteNum, CheckNumber);
        }

        private void CheckNumber(Balloon balloon, int number)
        {
            // Taps during the intro are undone by switching the collider that OnClick disabled
            // back on.
            if (!_balloonsInteractable)
            {
                balloon.BoxCollider.enabled = true;
                return;
            }
            if (_correctAnswerTapped)
                return;

            // A wrong balloon keeps its disabled collider and drops to _wrongPoint in 500 ms,
            // which replaces its loop.
            if (TappedIncorrectBalloon(number))
            {
                Application.AppMediaPlayer.PlayNextIncorrect();
                balloon.MoveDown(balloon.transform.localPosition.y, _wrongPoint, _moveDownQuick);
                return;
            }

            _correctAnswerTapped = true;
            Application.AppMediaPlayer.PlayNextCorrect();

            _score++;
            ProgressBarController.FillProgress(_score);

            // Every rise takes 800 ms, so the last balloon's callback runs once the whole row is
            // gone. That callback either ends the game at _scoreToWin or refills the same
            // balloons.
            for (var i = 0; i < _balloonsCount; i++)
            {
                var b = _balloonsList[i];
                b.MoveUp
                (
                    _spawnPoint,
                    i == _balloonsCount - 1 ? (Action)(() =>
                    {
                        if (_score >= _scoreToWin)
                        {
                            _score = 0;
                            ShowReward();
                            MathGameTasksManager.RepeatAssignmentInteractable = false;
                            return;
                        }
                        ShowBalloons();

                    }) : null);
            }
        }

        /// <summary>
        /// Finds the max and min of the round's numbers, so _numbersList must not be empty. In the
        /// max game any number below the max is wrong, and a tie with the max counts as correct.
        /// For [3, 7, 5], a tap on 5 gives 5 &lt; 7, so it is incorrect.
        /// </summary>
        private bool TappedIncorrectBalloon(int number)
        {
            var max = _numbersList[0];
            for (var i = 1; i < _numbersList.Count; i++)
            {
                if (_numbersList[i] > max)
                {
                    max = _numbersList[i];
                }
            }

            var min = _numbersList[0];
            for (var i = 1; i < _numbersList.Count; i++)
            {
                if (_numbersList[i] < min)
                {
                    min = _numbersList[i];
                }
            }
            return _findMaxMinType == FindMaxMinType.max ?  number < max : number > min;
        }

        /// <summary>
        /// Locks the repeat button until all the sounds would have played with 500 ms gaps, plus
        /// additionalDelay seconds. Sounds of 2000 and 1500 ms give 2500 + 2000 - 500 = 4000 ms.
        /// Destroying the previous timer stops an older wait from unlocking the button early.
        /// </summary>
        private void LockAndUnlockRepeatButton(float additionalDelay, params string[] soundNames)
        {
            MathGameTasksManager.RepeatAssignmentInteractable = false;

            if (_voiceEndDispatcherTimer != null)
            {
                Destroy(_voiceEndDispatcherTimer);
            }

            double duration = 0;
            foreach (var s in soundNames)
            {
                duration += Application.AppMediaPlayer.GetSoundDuration(s).TotalMilliseconds + 500;
            }
            // Removes the gap counted after the last sound.
            duration -= 500;

            _voiceEndDispatcherTimer = gameObject.AddComponent<DispatcherTimer>();
            _voiceEndDispatcherTimer.DestroyOnDisable = true;
            _voiceEndDispatcherTimer.Interval = TimeSpan.FromMilliseconds(duration) + TimeSpan.FromSeconds(additionalDelay);

            _voiceEndDispatcherTimer.Tick += (sender, args) =>
            {
                MathGameTasksManager.RepeatAssignmentInteractable = true;
            };

            _voiceEndDispatcherTimer.Begin();
        }
    }
}
