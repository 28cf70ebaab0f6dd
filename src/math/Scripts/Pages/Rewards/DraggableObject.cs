/*
 * Base for touch-draggable NGUI objects that turns press and drag callbacks into TouchBegan,
 * TouchEnded and DragBegan events. DragBegan fires once per press, after the accumulated movement
 * passes a threshold scaled to the screen height. The object also keeps a border box sized from
 * its widget's world size. CorrectedPositionWithBorderControl uses that box to convert a pixel
 * delta into a new position kept inside fixed view bounds.
 */
using System;
using Assets.CyneTec.Unity3D;
using NGUI.Scripts.Internal;
using UnityEngine;
using Screen = UnityEngine.Screen;

namespace math.Scripts.Pages.Rewards
{
	public class DraggableObject : MonoBehaviour
	{
		#region Fields

		public const float InitPixelToDetectDrag = 40f;
		public const float InitScreenHeight = 960f;

		/// <summary>
		/// Scales 40 pixels at a 960-pixel screen height linearly, so a 1920-pixel-high screen
		/// needs 80.
		/// </summary>
		public float PixelToDetectDrag = (InitPixelToDetectDrag/InitScreenHeight)*Screen.height;

		/// <summary>
		/// These are fractions of the widget's world width and height: x and y offset the box from
		/// the object's position, and width and height size it. The default is the whole widget,
		/// centred.
		/// </summary>
		public Rect BorderControlRelativeRectangle = new Rect(0, 0, 1, 1);

		[HideInInspector]
		public Rect BorderControlAbsoluteRectangle;

		/// <summary>
		/// Needed for widgets whose world size changes while they are shown.
		/// </summary>
		public bool UpdateBorderRectangleEveryFrame;

		public UIWidget Widget;
		#endregion Fields

		#region Properties

		public event EventHandler TouchBegan;
		public event EventHandler TouchEnded;
		public event EventHandler DragBegan;

		#endregion Properties

		#region Methods

		protected virtual void OnTouchBegan()
		{
			var handler = TouchBegan;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		protected virtual void OnTouchEnded()
		{
			var handler = TouchEnded;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		protected virtual void OnDragBegan()
		{
			var handler = DragBegan;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		protected virtual void Start()
		{
			UpdateBorderRectangle();
		}

		protected virtual void Update()
		{
			if (UpdateBorderRectangleEveryFrame)
			{
				UpdateBorderRectangle();
			}
		}

		public void UpdateBorderRectangle()
		{
			if (Widget == null)
				Widget = gameObject.GetComponent<UIWidget>();

			// Width comes from corners 0 and 3 and height from corners 0 and 1, both in world
			// units.
			var currentBorderWidth = Math.Abs(Widget.worldCorners[0].x - Widget.worldCorners[3].x);
			var currentBorderHeight = Math.Abs(Widget.worldCorners[0].y - Widget.worldCorners[1].y);

			BorderControlAbsoluteRectangle.x = currentBorderWidth*BorderControlRelativeRectangle.x;
			BorderControlAbsoluteRectangle.y = currentBorderHeight*BorderControlRelativeRectangle.y;
			BorderControlAbsoluteRectangle.width = currentBorderWidth*BorderControlRelativeRectangle.width;
			BorderControlAbsoluteRectangle.height = currentBorderHeight*BorderControlRelativeRectangle.height;
		}


		public Vector3 CorrectedPositionWithBorderControl(Vector3 delta, GameObject targetObject)
		{
			// Converts the pixel delta into world units using the full view height. With
			// orthographicSize 1 on a 960-pixel screen, a 48-pixel drag moves the object 0.1
			// units.
			var height = 2*Camera.main.orthographicSize;
			var calcPos = targetObject.transform.position + new Vector3(delta.x, delta.y)*(height/Screen.height);

			// These are the edges of the border box around the candidate position, offset by x and
			// y and centred on it.
			var right = calcPos.x + BorderControlAbsoluteRectangle.x + BorderControlAbsoluteRectangle.width*.5f;
			var left = calcPos.x + BorderControlAbsoluteRectangle.x - BorderControlAbsoluteRectangle.width*.5f;
			var top = calcPos.y + BorderControlAbsoluteRectangle.y + BorderControlAbsoluteRectangle.height*.5f;
			var bottom = calcPos.y + BorderControlAbsoluteRectangle.y - BorderControlAbsoluteRectangle.height*.5f;

			// The bounds are fixed at ±1 vertically and ±aspect horizontally, in world units.
			var borderRight = 1f*Camera.main.aspect;
			var borderLeft = -1f*Camera.main.aspect;
			var borderTop = 1f;
			var borderBottom = -1f;

			Vector3 correctedPos = calcPos;
			// Each overshoot is subtracted to push the box back inside: a left edge at −1.9
			// against a bound of −1.78 shifts the position right by 0.12.
			if (left < borderLeft)
			{
				correctedPos -= new Vector3(left - borderLeft, 0);
			}
			if (right > borderRight)
			{
				correctedPos -= new Vector3(right - borderRight, 0);
			}
			if (bottom < borderBottom)
			{
				correctedPos -= new Vector3(0, bottom - borderBottom);
			}
			if (top > borderTop)
			{
				correctedPos -= new Vector3(0, top - borderTop);
			}
			return correctedPos;
		}

		protected Vector3 CorrectedPositionWithBorderControl(Vector3 delta)
		{
			return CorrectedPositionWithBorderControl(delta, gameObject);
		}

		protected virtual void OnPress(bool isDown)
		{
			if (isDown)
			{
				// Every press restarts drag detection from zero.
				InitDetectDrag();
				OnTouchBegan();
			}
			else
			{
				OnTouchEnded();
			}
		}

		protected virtual void OnDrag(Vector2 delta)
		{
			TryDetectDrag(delta);
		}

		#region Check Drag Event Methods

        private bool _detectDragBegan;

        private float _sumDragFromBeginTouch;
		private void InitDetectDrag()
		{
			_sumDragFromBeginTouch = 0;
			_detectDragBegan = true;
		}

		/// <summary>
		/// Sums the path length rather than the net displacement: deltas of 30 and 15 pixels reach
		/// 45 ≥ 40 and fire DragBegan once. After that, the reset blocks further firing until the
		/// next press.
		/// </summary>
		private void TryDetectDrag(Vector2 delta)
		{
			if (_detectDragBegan)
			{
				_sumDragFromBeginTouch += delta.magnitude;
				if(_sumDragFromBeginTouch >=PixelToDetectDrag)
				{
					OnDragBegan();
					ResetDetectDrag();
				}
			}
		}

		private void ResetDetectDrag()
		{
			_sumDragFromBeginTouch = 0;
			_detectDragBegan = false;
		}
		#endregion Check Drag Event Methods
		#endregion Methods
	}
}
