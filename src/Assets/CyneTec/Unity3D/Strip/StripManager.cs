/*
 * Drives a horizontal strip of StripItemBase children that is moved by hand and by a Rigidbody2D.
 * Redraw lays out the items and subscribes to their events. Each drag moves the strip at once and
 * records the recent x deltas. On release, the averaged delta becomes a swipe, which is animated
 * by a Storyboard and can snap by one item or to the item nearest AutoCorrectingPoint. When the
 * strip is past its first or last item and nothing touches the screen, a border SpringJoint2D is
 * enabled and the body becomes non-kinematic so physics pulls it back. A press makes the body
 * kinematic again and cancels the animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;
using UnityEngine.UI;
using EasingFunction = Assets.CyneTec.Unity3D.Animations.EasingFunction;

namespace Assets.CyneTec.Unity3D.Strip
{
    public class StripManager : MonoBehaviour
    {
        public GameObject Strip;
        public SpringJoint2D LeftSpring;
        public SpringJoint2D RightSpring;
        public Transform AutoCorrectingPoint;
        public float ScaleCoeffForDrag;
        public bool OneItemStep;
        public bool AutoLayoutRightSpring;
        public Camera Camera;
        public bool AutoCorrectPosition = true;
        public bool BorderControl = true;
        public float DragFactorForOnePosition = 100;
        public float MinimumOneSwipeDragFactor = 5;
        public float MaximumOneSwipeDragFactor = 60;
        public float SenseCoefficient = 0.02f;
        public float AnimationTimeInSeconds = 0.4f;
        /// <summary>
        /// Reference resolution that screen-dependent factors are compared against.
        /// </summary>
        public Vector2 InitScreenSize = new Vector2(1920, 1200);
        public bool IsManipulationsEnabled = true;

        /// <summary>
        /// List order is the left-to-right layout order, and First and Last act as the strip's
        /// borders.
        /// </summary>
        [HideInInspector]
        public readonly List<StripItemBase> Items = new List<StripItemBase>();

        /// <summary>
        /// Swipe speed is averaged over at most the last 50 drag deltas.
        /// </summary>
        private const int QueueCapacity = 50;
        private float _screenCoeff;
        private float _dragCoeff;
        private StripItemBase _startManipulationItem;
        private float _worldRightPosition;
        /// <summary>
        /// Nullable so that a value set through SetRightSpringLocalPosition before Awake is kept
        /// instead of being overwritten by the spring's scene position.
        /// </summary>
        private Vector2? _rightSpringLocalPosition;
        private Storyboard _animatingStoryboard;
        private readonly Queue<float> _deltaPositions = new Queue<float>(QueueCapacity);
        private Rigidbody2D _cashedRigidbody2D;
        private Vector2 _lastVelocity;
        /// <summary>
        /// Reset to 1 every FixedUpdate, then lowered near the borders; it damps drag movement.
        /// </summary>
        private float _borderSlowCoefficient;
        
        private static bool NoActualTouches
        {
            get
            {
                // True only when there are no touches and the left mouse button is up.
                return UnityEngine.Input.touchCount <= 0 && !UnityEngine.Input.GetMouseButton(0);
            }
        }

        private void Awake()
        {
            _cashedRigidbody2D = Strip.GetComponent<Rigidbody2D>();
            // Aspect ratio relative to the reference. For 1280x800 against 1920x1200 both ratios
            // are 1.6, giving 1; 1920x1080 gives 1.778 / 1.6 ≈ 1.11. _dragCoeff is a plain width
            // ratio, for example 960/1920 = 0.5.
            _screenCoeff = (float)Screen.width / Screen.height / (InitScreenSize.x / InitScreenSize.y);
            _dragCoeff = Screen.width / InitScreenSize.x;

            Camera cam = Camera != null ? Camera : Camera.main;
            // Half the width of the orthographic view in world units; size 5 with aspect 1.6 gives
            // 8.
            _worldRightPosition = cam.orthographicSize * cam.aspect;
            if (!_rightSpringLocalPosition.HasValue)
                _rightSpringLocalPosition = RightSpring.transform.localPosition;

            ReadExistingItems();
        }

        private void FixedUpdate()
        {
            // Returns early when there are no items, because the border check reads First and
            // Last.
            if (Items.Count <= 0) return;

            _borderSlowCoefficient = 1.0f;

            if (BorderControl)
                ActivateBorderSpringIfNeed();
        }

        public void AddNewItem(StripItemBase item)
        {
            Items.Add(item);
        }

        public void RemoveAllItems()
        {
            Strip.RemoveAllChild();
            Items.Clear();
        }

        public void SetRightSpringLocalPosition(Vector2 position)
        {
            _rightSpringLocalPosition = position;
        }

        public void Redraw()
        {
            // Items are placed centre to centre. Widths 2, 4 and 2 give local x positions 0, 3 and
            // 6.
            float offset = 0;

            for (int i = 0; i < Items.Count; i++)
            {
                StripItemBase item = Items[i];

                if (i > 0)
                {
                    StripItemBase prevItem = Items[i - 1];
                    offset += prevItem.Width * 0.5f + item.Width * 0.5f;
                }

                item.transform.parent = Strip.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(offset, 0);
            }

            foreach (StripItemBase item in Items)
            {
                // Removing before adding keeps repeated Redraw calls from subscribing a handler
                // twice; removing a handler that was never added does nothing.
                item.DragEvent -= ScrollIfNeed;
                item.PressEvent -= PressEventHandler;

                item.DragEvent += ScrollIfNeed;
                item.PressEvent += PressEventHandler;
            }

            if (AutoLayoutRightSpring && Items.Count > 0)
                UpdateRightSpringPostion();
        }

        private void UpdateRightSpringPostion()
        {
            float itemsSummaryWidth = 0;

            foreach (StripItemBase item in Items)
                itemsSummaryWidth += item.Width;

            // Equals the last item's layout x shifted by the left spring's x. With widths 2, 4 and
            // 2 and a left spring at x 1, it is 8 + 1 - 2 = 7. The spring goes there, but no
            // further right than the stored position.
            float lastPosition = itemsSummaryWidth + LeftSpring.transform.localPosition.x - (Items.Last().Width + Items.First().Width) * 0.5f;

            if (lastPosition > _rightSpringLocalPosition.GetValueOrDefault().x)
                RightSpring.transform.localPosition = new Vector3(_rightSpringLocalPosition.GetValueOrDefault().x, Strip.transform.localPosition.y);
            else
                RightSpring.transform.localPosition = new Vector3(lastPosition, Strip.transform.localPosition.y);
        }

        /// <summary>
        /// A press makes the body kinematic, clears the swipe history, stops any animation and
        /// records the item nearest AutoCorrectingPoint. A release first checks the borders; if a
        /// spring took over, physics settles the strip, otherwise the swipe is animated.
        /// </summary>
        private void PressEventHandler(object sender, StripItemBase.PressEventArgs e)
        {
            if (!IsManipulationsEnabled)
                return;

            if (e.IsDown)
            {
                _cashedRigidbody2D.isKinematic = true;

                _deltaPositions.Clear();

                if(_animatingStoryboard != null)
                {
                    _animatingStoryboard.Stop();
                    _animatingStoryboard.Children.Clear();
                }
                _startManipulationItem = FindNearestItem();
            }
            else
            {
                if (BorderControl)
                    ActivateBorderSpringIfNeed();

                if (RightSpring.enabled || LeftSpring.enabled)
                    return;

                float resultDragFactor = CalculateResultDragFactor();

                MoveStrip(resultDragFactor);
                _startManipulationItem = null;
            }
        }

        private StripItemBase FindNearestItem()
        {
            float minValue = float.MaxValue;
            StripItemBase nearestItem = null;

            foreach (StripItemBase item in Items)
            {
                if (Vector3.Distance(item.transform.position, AutoCorrectingPoint.position) < minValue)
                {
                    minValue = Vector3.Distance(item.transform.position, AutoCorrectingPoint.position);
                    nearestItem = item;
                }
            }
            return nearestItem;
        }

        /// <summary>
        /// With Min 5, Max 60, a drag coefficient of 1 and one-position 100, an average of 20
        /// becomes 100, -20 becomes -100, 80 stays 80 as a fast fling, and 3 becomes 0. The result
        /// is then scaled by _screenCoeff.
        /// </summary>
        private float CalculateResultDragFactor()
        {
            List<float> listOfDeltas = _deltaPositions.ToList();
            float averageOfDeltaPosition = listOfDeltas.Count > 0
                ? listOfDeltas.Average() : 0;

            float resultDragFactor;
            if (Math.Abs(averageOfDeltaPosition) > MinimumOneSwipeDragFactor && Math.Abs(averageOfDeltaPosition) < MaximumOneSwipeDragFactor * _dragCoeff)
                resultDragFactor = Math.Sign(averageOfDeltaPosition) > 0 ? DragFactorForOnePosition : -DragFactorForOnePosition;
            else
                resultDragFactor = averageOfDeltaPosition;

            if (Math.Abs(averageOfDeltaPosition) < MinimumOneSwipeDragFactor)
                resultDragFactor = 0;

            resultDragFactor *= _screenCoeff;
            return resultDragFactor;
        }

        private void MoveStrip(float resultDragFactor)
        {
            // The drag factor is turned into a world x offset; 100 * 0.02 gives 2 units.
            Vector3 offset = new Vector3(resultDragFactor * SenseCoefficient, 0);
            Vector3 newPlace = Strip.transform.position + offset;

            if (OneItemStep)
            {
                // OneItemOffset returns a target position rather than an offset, so it replaces
                // newPlace instead of adding to it.
                newPlace = OneItemOffset(offset);
            }
            else if (AutoCorrectPosition)
            {
                newPlace += CorrectedDistance(offset);
            }
            // After the animation the body stays kinematic, so physics does not move the strip
            // until a border spring releases it.
            AnimateStripToPlace(newPlace, () => _cashedRigidbody2D.isKinematic = true);
        }

        private Vector3 OneItemOffset(Vector3 offset)
        {
            // On a release without a recorded press, the strip snaps to the currently nearest
            // item.
            if (_startManipulationItem == null)
                return Items.First().transform.position - FindNearestItem().transform.position;

            // A zero swipe snaps back to the item that was nearest at press time.
            if (Math.Abs(offset.x) < 0.000001)
                return (Items.First().transform.position - _startManipulationItem.transform.position);

            // Scrollbar.Direction serves only as a two-way flag. A leftward offset looks for the
            // closest item to the right of the start item (distance < 0), and a rightward one for
            // the closest item to its left.
            Scrollbar.Direction direction = offset.x < 0 ? Scrollbar.Direction.RightToLeft : Scrollbar.Direction.LeftToRight;

            float minDistance = float.MaxValue;
            StripItemBase currentItem = null;

            foreach (StripItemBase item in Items)
            {
                if (ReferenceEquals(item, _startManipulationItem))
                    continue;

                float distance = _startManipulationItem.transform.position.x - item.transform.position.x;
                bool isCorrectDistanceDirection = direction == Scrollbar.Direction.RightToLeft
                                                          ? distance < 0
                                                          : distance > 0;
                if (Math.Abs(distance) < Math.Abs(minDistance) && isCorrectDistanceDirection)
                {
                    minDistance = distance;
                    currentItem = item;
                }
            }

            // When no item lies in that direction, as at either end, the strip snaps to the
            // nearest item.
            if (currentItem == null)
                return Items.First().transform.position - FindNearestItem().transform.position;

            // First minus the chosen item. Because Redraw puts the first item at the strip's local
            // origin, this moves the chosen item to world x 0 when the strip has unit scale.
            return new Vector3(Items.First().transform.position.x - currentItem.transform.position.x, 0);
        }

        /// <summary>
        /// Among the item positions after the offset, picks the one nearest AutoCorrectingPoint and
        /// returns the x shift that lands it on the point. On a swipe, only items ending on the
        /// side the strip moves toward count. For example, offset +2, point x 0 and items at -1.5
        /// and 1 move to 0.5 and 3; 0.5 wins and the shift is -0.5.
        /// </summary>
        private Vector3 CorrectedDistance(Vector3 offset)
        {
            bool onSwipe = Math.Abs(offset.x) > 0.000001;

            Scrollbar.Direction direction = offset.x > 0
                ? Scrollbar.Direction.LeftToRight
                : Scrollbar.Direction.RightToLeft;

            float minDistance = float.MaxValue;
            bool findItem = false;
            foreach (StripItemBase item in Items)
            {
                Vector3 newItemPosition = item.transform.position + offset;

                bool isNewDistanceLessOldDistance = Vector3.Distance(newItemPosition, AutoCorrectingPoint.position) < Math.Abs(minDistance);
                if (isNewDistanceLessOldDistance)
                {
                    if (IsNewPositionAtCorrectSide(direction, newItemPosition) || !onSwipe)
                    {
                        minDistance = newItemPosition.x - AutoCorrectingPoint.position.x;
                        findItem = true;
                    }
                }
            }

            // If no item qualifies, no correction is applied.
            if (!findItem)
                minDistance = 0;
            return new Vector3(-minDistance, 0);
        }
      
        private bool IsNewPositionAtCorrectSide(Scrollbar.Direction direction, Vector3 newItemPosition)
        {
            return direction == Scrollbar.Direction.LeftToRight
                                         ? newItemPosition.x > AutoCorrectingPoint.position.x
                                         : newItemPosition.x < AutoCorrectingPoint.position.x;
        }

        /// <summary>
        /// A change of direction clears the history, so the average reflects only the latest
        /// direction; the queue is then trimmed back to 50. The strip moves by the delta divided by
        /// ScaleCoeffForDrag and damped by _borderSlowCoefficient.
        /// </summary>
        private void ScrollIfNeed(object sender, StripItemBase.DragEventArgs eventArgs)
        {
            if (!IsManipulationsEnabled)
                return;

            if (_deltaPositions.Count > 0)
                if (Math.Sign(_deltaPositions.Peek()) != Math.Sign(eventArgs.DeltaPosition.x))
                    _deltaPositions.Clear();

            _deltaPositions.Enqueue(eventArgs.DeltaPosition.x);
            if (_deltaPositions.Count > QueueCapacity)
                _deltaPositions.Dequeue();

            Strip.transform.localPosition += new Vector3(eventArgs.DeltaPosition.x * _borderSlowCoefficient / ScaleCoeffForDrag, 0);
        }

        private void ReadExistingItems()
        {
            StripItemBase[] items = Strip.GetComponentsInChildren<StripItemBase>(true);
            foreach (StripItemBase item in items)
                AddNewItem(item);
        }

        /// <summary>
        /// The left spring engages when the first item is right of it and nothing touches the
        /// screen, with its anchor on that item; the right spring is checked the same way for the
        /// last item. When neither engages, the damping shrinks as the strip nears a border. With W
        /// = 8 and the first item at x 2, it is |2 - 8| / 8 = 0.75, and it falls toward 0 as x
        /// nears 8; when both ends qualify, the last-item case wins.
        /// </summary>
        private void ActivateBorderSpringIfNeed()
        {
            Transform firstItem = Items.First().transform;
            if (firstItem.position.x - LeftSpring.transform.position.x > 0 && NoActualTouches)
            {
                LeftSpring.enabled = true;
                LeftSpring.connectedAnchor = new Vector2(firstItem.localPosition.x, firstItem.localPosition.y);

                EnablePhisycsIfNeed();
                return;
            }
            LeftSpring.enabled = false;

            Transform lastItem = Items.Last().transform;
            if (lastItem.position.x - RightSpring.transform.position.x < 0 && NoActualTouches)
            {
                RightSpring.enabled = true;
                RightSpring.connectedAnchor = new Vector2(lastItem.localPosition.x, lastItem.localPosition.y);

                EnablePhisycsIfNeed();
                return;
            }
            RightSpring.enabled = false;

            if (firstItem.position.x > 0)
            {
                _borderSlowCoefficient = Math.Abs(firstItem.position.x - _worldRightPosition) / _worldRightPosition;
            }
            if (lastItem.position.x < 0)
            {
                _borderSlowCoefficient = Math.Abs(lastItem.position.x + _worldRightPosition) / _worldRightPosition;
            }
        }

        /// <summary>
        /// Physics is released only when nothing touches the screen, and the running animation is
        /// stopped so that it does not fight the spring.
        /// </summary>
        private void EnablePhisycsIfNeed()
        {
            if (NoActualTouches)
            {
                _cashedRigidbody2D.isKinematic = false;

                if (_animatingStoryboard != null)
                {
                    _animatingStoryboard.Stop();
                    _animatingStoryboard.Children.Clear();
                }
            }

        }

        private void AnimateStripToPlace(Vector3 newPlace, Action onComplete)
        {
            // The world-space target is converted into this manager's local space and tweened from
            // the strip's current local position with a quartic ease-out.
            var vector3Animation = new Vector3Animation
            {
                Duration = TimeSpan.FromSeconds(AnimationTimeInSeconds),
                From = Strip.transform.localPosition,
                To = transform.InverseTransformPoint(newPlace),
                EasingFunction =
                    new EasingFunction.QuarticEase { EasingMode = EasingFunction.EasingMode.EaseOut }
            };
            vector3Animation.Tick += value => Strip.transform.localPosition = (Vector3)value;

            // A single Storyboard is kept (IsDestroyOnStop false) and reused; press and physics
            // handling clear its children before new ones are added.
            if (_animatingStoryboard == null)
            {
                _animatingStoryboard = gameObject.AddComponent<Storyboard>();
                _animatingStoryboard.IsDestroyOnStop = false;
            }

            _animatingStoryboard.Children.Add(vector3Animation);
            _animatingStoryboard.Completed += (sender, args) =>
            {
                if (onComplete != null)
                    onComplete();
            };
            _animatingStoryboard.Begin();
        }
    }
}
