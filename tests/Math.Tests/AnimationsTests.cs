/*
 * Drives the program's animation pieces (pop-up close, drag hand hint, storyboard children with a
 * negative begin time, the answer bounce, balloons, button pulsing and the easing curves) through
 * the engine host's frames, checking positions, tick values and completion counts at set times.
 * Each test builds its game objects directly, starts an animation, advances the host with
 * EngineHost.Run by a number of seconds and asserts between and after the runs. Tick handlers
 * record every value they get, so the assertions can check order and end values as well as the
 * final transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Animations.EasingFunction;
using Assets.CyneTec.Unity3D.HandHint.Drag;
using Assets.CyneTec.Unity3D.Popup;
using math.Scripts.Pages.FindMax;
using math.Scripts.Pages.FindSolution;
using math.Scripts.Pages.Menu;
using NGUI.Scripts.UI;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Math.Tests
{
    public class AnimationsTests : EngineTest
    {
        /// <summary>
        /// Pop-up whose open and close animation moves the Panel field, so the slide can be read
        /// from a plain transform.
        /// </summary>
        private class TestPopUp : PopUpBase
        {
            public Transform Panel;
            protected override Transform ObjectForOpenCloseAnimation { get { return Panel; } }
        }

        [Fact]
        public void PopUpClose_SlidesOutAndFadesTogether_ThenCompletesOnce()
        {
            var popUp = new GameObject("popup").AddComponent<TestPopUp>();
            popUp.Panel = new GameObject("panel").transform;
            var ys = new List<float>();
            var alphas = new List<float>();
            var completed = 0;
            // Each tick records its value, the fade, together with the panel height at that
            // moment, so the slide and the fade can be checked as one sequence.
            popUp.EnableDisableAnimationTick = value => { alphas.Add((float)value); ys.Add(popUp.Panel.localPosition.y); };

            popUp.Close(() => completed++);
            EngineHost.Run(0.5f);
            // Half a second in, the close has not finished yet.
            Assert.Equal(0, completed);
            EngineHost.Run(1f);

            Assert.Equal(1, completed);
            // BackEase EaseIn first pulls the panel up, then it leaves one screen height down.
            Assert.True(ys.Max() > 0);
            Assert.Equal(-Screen.height, popUp.Panel.localPosition.y, 3);
            Assert.Equal(0f, alphas.Last());
            // Deactivating after the close must not call the completion handler a second time.
            popUp.gameObject.SetActive(false);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void DragHandHint_DragsHandAndObject_ThenMovesTheObjectBack()
        {
            var anchor = new GameObject("anchor");
            var hand = new GameObject("hand");
            hand.transform.parent = anchor.transform;
            var animator = hand.AddComponent<Animator>();
            var hint = hand.AddComponent<DragHandHint>();
            var piece = new GameObject("piece").transform;
            // Drags piece from (0,0) to (100,0) over 0.5 s; the anchor's expected end x of 110 is
            // that target x of 100 plus the 10 of the last vector.
            hint.Init(Vector2.zero, new Vector2(100, 0), TimeSpan.FromSeconds(0.5), piece, true, TimeSpan.FromSeconds(0.25), new Vector2(10, 0), true);

            hint.Play();
            // The animator's event once the press is shown.
            hand.SendMessage("Taken");
            EngineHost.Run(0.25f);
            // A quarter second into the half-second drag the piece is near halfway; the 40 to 60
            // range leaves room for easing.
            Assert.InRange(piece.localPosition.x, 40f, 60f);
            EngineHost.Run(0.3f);
            // After 0.55 s the drag is over: the anchor sits at the end and the animator has been
            // set to its Unpress state.
            Assert.Equal(110f, anchor.transform.localPosition.x);
            Assert.Equal("Unpress", animator.State);
            EngineHost.Run(0.5f);

            // The piece is back at its start while the anchor stays at the end, and one Storyboard
            // is left on the hand.
            Assert.Equal(0f, piece.localPosition.x);
            Assert.Equal(110f, anchor.transform.localPosition.x);
            Assert.Single(hand.GetComponents<Storyboard>());
        }

        [Fact]
        public void NegativeBeginTime_PlaysTheSecondChildAfterTheFirst()
        {
            // As RewardThemeItemController: grow 1 to 1.3, then shrink back with BeginTime = -duration.
            var storyboard = new GameObject("tile").AddComponent<Storyboard>();
            var duration = TimeSpan.FromSeconds(0.5);
            var grow = new DoubleAnimation { From = 1f, To = 1.3f, Duration = duration, EasingFunction = new BackEase { EasingMode = EasingMode.EaseIn } };
            // BeginTime of minus one duration; the test expects shrink to start only after grow
            // ends at 0.5 s, so both are done by 1 s.
            var shrink = new DoubleAnimation { From = 1.3f, To = 1f, Duration = duration, BeginTime = -duration };
            var ticks = new List<string>();
            grow.Tick += value => ticks.Add("grow " + (float)value);
            shrink.Tick += value => ticks.Add("shrink " + (float)value);
            var completed = 0;
            storyboard.Children.Add(grow);
            storyboard.Children.Add(shrink);
            storyboard.Completed += (sender, args) => completed++;

            storyboard.Begin();
            EngineHost.Run(0.75f);
            // At 0.75 s shrink is still running, so Completed has not fired.
            Assert.Equal(0, completed);
            EngineHost.Run(1f);

            Assert.Equal(1, completed);
            // Grow's last tick is its To value 1.3 and comes before the first shrink tick, so the
            // two children never interleave.
            var lastGrow = ticks.FindLastIndex(t => t.StartsWith("grow"));
            Assert.Equal("grow 1.3", ticks[lastGrow]);
            Assert.True(ticks.FindIndex(t => t.StartsWith("shrink")) > lastGrow);
            Assert.Equal("shrink 1", ticks.Last());
        }

        [Fact]
        public void AnswerController_BouncesUpAndBack_OncePerTap()
        {
            var answer = new GameObject("answer").AddComponent<AnswerController>();
            // Label, transform and start position are set by hand; the Vector2 gives z 0.
            answer.Text = answer.gameObject.AddComponent<UILabel>();
            answer.Text.text = "7";
            answer.Transform = answer.transform;
            answer.Transform.localPosition = new Vector2(5, 100);
            var taps = new List<string>();
            var done = 0;
            // Click gets the label text and returns the action to run once the bounce is over; the
            // test counts both.
            answer.Click = text => { taps.Add(text); return () => done++; };

            answer.gameObject.SendMessage("OnClick");
            EngineHost.Run(0.1f);
            // At 0.1 s the answer is at its high point, 20 above the start of 100.
            Assert.Equal(120f, answer.Transform.localPosition.y, 1);
            // This second tap comes while the bounce runs and must be dropped.
            answer.gameObject.SendMessage("OnClick");
            EngineHost.Run(0.2f);

            // AutoReverse ends exactly at From; the tap during the bounce was ignored.
            Assert.Equal(new Vector3(5, 100, 0), answer.Transform.localPosition);
            Assert.Equal(new[] { "7" }, taps);
            Assert.Equal(1, done);
            answer.gameObject.SendMessage("OnClick");
            // Once the bounce has finished a tap is taken again, and it is counted at once, with
            // no frames run.
            Assert.Equal(2, taps.Count);
        }

        [Fact]
        public void Balloon_BobsUntilMovedUp_ThenCallsBackOnceAndDropsItsStoryboard()
        {
            var balloon = new GameObject("balloon").AddComponent<Balloon>();
            // Bobbing between 0 and 10: it is at 10 after 4 s and back at 0 after 8 s.
            balloon.Loop(0, 10);
            EngineHost.Run(4f);
            Assert.Equal(10f, balloon.transform.localPosition.y, 2);
            EngineHost.Run(4f);
            Assert.Equal(0f, balloon.transform.localPosition.y, 2);

            var arrived = 0;
            // Moving up takes over from the bobbing; within 2 s it reaches exactly 300 and calls
            // back once.
            balloon.MoveUp(300, () => arrived++);
            EngineHost.Run(2f);

            Assert.Equal(300f, balloon.transform.localPosition.y);
            Assert.Equal(1, arrived);
            // Its Completed handler stops the storyboard, which removes it.
            Assert.Null(balloon.GetComponent<Storyboard>());
        }

        [Fact]
        public void ReusedStoryboard_DoesNotReplayFinishedChildrenOrHandlers()
        {
            // As StripManager: one storyboard kept with IsDestroyOnStop false, a new child and
            // handler per snap.
            var gameObject = new GameObject("strip");
            var storyboard = gameObject.AddComponent<Storyboard>();
            // The same storyboard is kept for both runs; each loop pass adds a fresh child and a
            // fresh Completed handler to it.
            storyboard.IsDestroyOnStop = false;
            var log = new List<string>();
            foreach (var run in new[] { "first", "second" })
            {
                var move = new Vector3Animation { From = Vector3.zero, To = new Vector2(10, 0), Duration = TimeSpan.FromSeconds(0.3), EasingFunction = new QuarticEase { EasingMode = EasingMode.EaseOut } };
                move.Tick += value => log.Add(run + " tick " + ((Vector3)value).x);
                storyboard.Children.Add(move);
                storyboard.Completed += (sender, args) => log.Add(run + " completed");
                storyboard.Begin();
                EngineHost.Run(1f);
            }

            // The tick just before the first completion carries the end value 10.
            Assert.Equal("first tick 10", log[log.IndexOf("first completed") - 1]);
            // Each handler fires exactly once: the first is not called again when the second run
            // completes.
            Assert.Equal(new[] { "first completed", "second completed" }, log.Where(l => l.EndsWith("completed")));
            // The first child does not tick again during the second run.
            Assert.DoesNotContain(log.Skip(log.IndexOf("first completed")), l => l.StartsWith("first tick"));
            Assert.Equal("second tick 10", log[log.Count - 2]);
            // With IsDestroyOnStop false, a stop and one more frame leave the component in place.
            storyboard.Stop();
            EngineHost.Frame();
            Assert.NotNull(gameObject.GetComponent<Storyboard>());
        }

        [Fact]
        public void ButtonScaling_PulsesForeverUntilDisabled()
        {
            var button = new GameObject("button");
            button.AddComponent<ButtonScaling>();

            // The pulse takes 0.8 s each way between scale 1 and 1.09.
            EngineHost.Run(0.8f);
            Assert.Equal(1.09f, button.transform.localScale.x, 2);
            EngineHost.Run(0.8f);
            Assert.Equal(1f, button.transform.localScale.x, 2);
            EngineHost.Run(0.8f);
            Assert.Equal(1.09f, button.transform.localScale.x, 2);

            // Deactivating removes the storyboard by the next frame.
            button.SetActive(false);
            EngineHost.Frame();
            Assert.Null(button.GetComponent<Storyboard>());
        }

        [Fact]
        public void EasingModes_ApplyTheCoreCurveToEitherEnd()
        {
            // Cubic in is t cubed: 0.25^3 = 0.015625; out mirrors it, 1 - 0.75^3 = 0.578125.
            Assert.Equal(0.015625, new CubicEase { EasingMode = EasingMode.EaseIn }.Ease(0.25), 6);
            Assert.Equal(0.578125, new CubicEase { EasingMode = EasingMode.EaseOut }.Ease(0.25), 6);
            // InOut runs the in curve on the first half, scaled by one half: 0.5 × 0.5^3 = 0.0625;
            // OutIn runs the out curve there: 0.5 × (1 - 0.5^3) = 0.4375.
            Assert.Equal(0.0625, new CubicEase { EasingMode = EasingMode.EaseInOut }.Ease(0.25), 6);
            Assert.Equal(0.4375, new CubicEase { EasingMode = EasingMode.EaseOutIn }.Ease(0.25), 6);
            // Power 2 in gives 0.25^2 = 0.0625; quartic out gives 1 - 0.75^4 = 0.68359375; Linear
            // returns t whatever the mode.
            Assert.Equal(0.0625, new PowerEase { EasingMode = EasingMode.EaseIn, Power = 2 }.Ease(0.25), 6);
            Assert.Equal(0.68359375, new QuarticEase { EasingMode = EasingMode.EaseOut }.Ease(0.25), 6);
            Assert.Equal(0.25, new Linear { EasingMode = EasingMode.EaseOut }.Ease(0.25), 6);
            // Back and elastic overshoot but end on the target.
            Assert.True(new BackEase { EasingMode = EasingMode.EaseOut }.Ease(0.6) > 1);
            Assert.True(new ElasticEase { EasingMode = EasingMode.EaseOut }.Ease(0.2) > 1);
            Assert.Equal(1, new ElasticEase { EasingMode = EasingMode.EaseOut }.Ease(1), 6);
        }
    }
}
