/*
 * Shows a child-lock countdown balloon beside a lockable NGUI button. DrawBanner reparents the
 * balloon to the button, scales it to the screen and picks one of four mirrored orientations from
 * the button's quadrant. It then places the balloon at the button's horizontal middle and on its
 * top or bottom edge. Init caches the UIPanel and builds a DispatcherTimer whose tick starts the
 * fade built by CreateHideAnimation. When the fade completes, the scaling storyboard stops and the
 * balloon is killed. Seconds and the singular or plural suffix are drawn as atlas sprites.
 */
using System;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

using Assets.CyneTec.Unity3D.ChildLock;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Timer;

namespace Assets.CyneTec.Unity3D.NGUI.ChildLock
{
    public class UIChildLockBannerBalloon : UIChildLockBannerBalloonBase
    {
        public UISprite Seconds;
        public UISprite Suffix;

        private UIPanel _panel;
        private Func<UIWidget, float> _getYPosition;

        protected override void Init()
        {
            _panel = GetComponent<UIPanel>();
            // Init returns here, before the timer is created, so no hide timer exists on a balloon
            // without a panel.
            if (_panel == null)
            {
                Debug.LogError("UIChildLockBannerBalloon.Awake() - No panel attached");
                return;
            }
            _panel.alpha = 1.0f;

            // Reuses a DispatcherTimer already on the object instead of adding a second one.
            _timerBeforeHide = gameObject.GetComponent<DispatcherTimer>() ?? gameObject.AddComponent<DispatcherTimer>();
            // MillisecondsBeforeHide fills only the milliseconds argument of TimeSpan(days, hours,
            // minutes, seconds, ms); larger values still carry over into seconds.
            _timerBeforeHide.Interval = new TimeSpan(0, 0, 0, 0, MillisecondsBeforeHide);
            _timerBeforeHide.DestroyOnDisable = false;
            // The tick starts the fade and stops the timer, so one start gives one hide;
            // _hideStoryboard must already exist, which means CreateHideAnimation has run.
            _timerBeforeHide.Tick += (sender, e) =>
                                         {
                                             _hideStoryboard.Begin();
                                             _timerBeforeHide.Stop();
                                         };
        }

        protected override void DrawBanner(UIButtonLockableBase button)
        {
            gameObject.transform.parent = button.gameObject.transform;

            // Divides out the button's world scale so that the balloon's size follows screen
            // width. For example, width 960, DefaultScreenSize.x 1920 and DefaultLocalScale.x 2
            // give 1, and a parent lossy scale of 0.5 with a root scale of 0.5 gives 1 / 0.5 * 0.5
            // = 1.
            float scale = (Screen.width / DefaultScreenSize.x * DefaultLocalScale.x) /
                      gameObject.transform.parent.lossyScale.x *
                      NGUITools.GetRoot(gameObject).transform.localScale.x;
            gameObject.transform.localScale = Vector3.one * scale;

            // nextUnusedDepth places this panel above the panels already in use.
            _panel.depth = UIPanel.nextUnusedDepth;
            _panel.alpha = 1f;

            // right top
            if (button.transform.position.x >= 0f && button.transform.position.y >= 0f)
            {
                // An x or y of exactly 0 counts as right or top. Between them, the four branches
                // cover every sign of x and y, and each one sets _getYPosition before it is read
                // below.
                MakeRightTop();
            }
            // right bottom
            else if (button.transform.position.x >= 0f && button.transform.position.y < 0f)
            {
                MakeRightBottom();
            }
            // left top
            else if (button.transform.position.x < 0f && button.transform.position.y >= 0)
            {
                MakeLeftTop();
            }
            // left bottom
            else if (button.transform.position.x < 0f && button.transform.position.y < 0)
            {
                MakeLeftBottom();
            }

            // Сейчас работает только если локальные координаты балуна совпадают с мировыми
            var buttonWidget = button.GetComponent<UIWidget>();
            // NGUI's worldCorners run bottom-left, top-left, top-right, bottom-right, so 3 minus 0
            // gives the width and 1 minus 0 gives the height.
            var buttonSize = new Vector2(buttonWidget.worldCorners[3].x - buttonWidget.worldCorners[0].x,
                        buttonWidget.worldCorners[1].y - buttonWidget.worldCorners[0].y);

            // The balloon is centred on the button, then shifted by a fraction of its width. For a
            // button spanning x -1 to 1 with a shift of 0.25, the result is 1 - 1 + 0.5 = 0.5.
            float middleX = buttonSize.x / 2 + buttonWidget.worldCorners[0].x + button.ChildLockBannerShift.x * buttonSize.x;
            // Top-quadrant buttons use the bottom edge (corner 0) and bottom-quadrant buttons use
            // the top edge (corner 1), so the balloon sits on the button's side nearer the
            // screen's vertical middle.
            float edgeY = _getYPosition(buttonWidget) + button.ChildLockBannerShift.y * buttonSize.y;
            transform.position = new Vector3(middleX, edgeY);
        }

        protected override void SetSeconds(UInt32 seconds)
        {
            // The sprite name is the decimal number, for example 5 becomes "5", so the atlas needs
            // a sprite for each value shown; MakePixelPerfect resizes the widget to that sprite's
            // native size.
            Seconds.spriteName = seconds.ToString();
            Seconds.MakePixelPerfect();
        }

        protected override void SetSuffix(UInt32 seconds)
        {
            // Only 1 takes the singular sprite; 0 and everything above 1 take the plural one.
            Suffix.spriteName = seconds == 1 ? "singular_suffix" : "plural_suffix";
            Suffix.MakePixelPerfect();
        }

        protected override void MakeRightBottom()
        {
            // A 180° turn about z flips the whole balloon, including the Background artwork. Text
            // gets a second 180° so that its net turn is 360° and it reads upright.
            gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 180);
            Background.localEulerAngles = Vector3.zero;
            Text.localEulerAngles = new Vector3(0, 0, 180);
            _getYPosition = buttonWidget => buttonWidget.worldCorners[1].y;
        }

        protected override void MakeLeftBottom()
        {
            // A 180° turn about x flips the balloon vertically; the same local turn on Text
            // cancels it out.
            gameObject.transform.localEulerAngles = new Vector3(180, 0f, 0f);
            Background.localEulerAngles = Vector3.zero;
            Text.localEulerAngles = new Vector3(180, 0, 0);
            _getYPosition = buttonWidget => buttonWidget.worldCorners[1].y;
        }

        protected override void MakeLeftTop()
        {
            // The unrotated base orientation, used for buttons in the left-top quadrant.
            gameObject.transform.localEulerAngles = Vector3.zero;
            Background.localEulerAngles = Vector3.zero;
            Text.localEulerAngles = Vector3.zero;
            _getYPosition = buttonWidget => buttonWidget.worldCorners[0].y;
        }

        protected override void MakeRightTop()
        {
            // A 180° turn about y mirrors the balloon horizontally; Text's own 180° about y
            // cancels the mirror.
            gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
            Background.localEulerAngles = Vector3.zero;
            Text.localEulerAngles = new Vector3(0, 180, 0);
            _getYPosition = buttonWidget => buttonWidget.worldCorners[0].y;
        }

        protected override void CreateHideAnimation()
        {
            if (_hideStoryboard)
                _hideStoryboard.Stop();

            // Makes the balloon fully visible again and cancels any pending hide, so the new fade
            // only runs when the timer is started again.
            _panel.alpha = 1.0f;
            _timerBeforeHide.Stop();

            var opacityAnimation = new DoubleAnimation()
            {
                From = 1.0f,
                To = 0.0f,
                Duration = TimeSpan.FromSeconds(0.7f)
            };

            // The boxed animation value drives the panel alpha from 1 to 0 over 0.7 s.
            opacityAnimation.Tick += delegate(object value) { _panel.alpha = (float)value; };
            _hideStoryboard = gameObject.AddComponent<Storyboard>();
            _hideStoryboard.Children.Add(opacityAnimation);
            // On completion the scaling storyboard is stopped before Kill removes the balloon.
            _hideStoryboard.Completed += delegate
                                            {
                                                _scalingStoryboard.Stop();
                                                Kill();
                                            };
        }
    }
}
