/*
 * Adds a drop target to the draggable base. While it is dragged, the object follows the pointer,
 * clamped to the camera view. It snaps to its destination point when released within 0.25 units,
 * or, with hover attachment on, as soon as it passes within 0.15 units. A static field lets only
 * one instance move at a time. Snapping disables the collider and raises AttachedToDestination,
 * while InitWithImage readies the object for reuse with a new texture and target and puts it back
 * at InitPoint.
 */
using System;
using Assets.CyneTec.Unity3D;
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.ResourcesHelpers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace math.Scripts.Pages.Rewards
{
    public class DragAndDropObject : DraggableObject
    {
        #region Fields

        /// <summary>
        /// Shared by all instances: holds the object currently being dragged, or null. Only that
        /// object moves on drag.
        /// </summary>
        protected static DragAndDropObject _draggingObject;
        #endregion Fields

        #region Properties

		/// <summary>
		/// When false, OnDrag returns before running the base drag detection or moving the object.
		/// </summary>
		public bool EnableDrag { get; set; }

        public bool AnimateToInitialPositionWhenRelease { get; set; }

        public Transform DestinationPointPosition;
        public Transform InitPoint;

		public bool AttachToDestinationPoint { get; set; }
    	public bool AttachWhenHoverDestination { get; set; }

        public float ScaleCoeff { get; set; }
	
        /// <summary>
        /// Caches transform lazily on first access.
        /// </summary>
        public Transform CashedTransform
			{
				get
				{
					if (_cashedTranform != null)
						return _cashedTranform;

					_cashedTranform = transform;

					return _cashedTranform;
				}
			}

		private Transform _cashedTranform;

		/// <summary>
		/// Raised after the object snaps onto its destination.
		/// </summary>
		public Action AttachedToDestination;
		/// <summary>
		/// Set once the object has snapped, which blocks further snapping until a new press or
		/// InitWithImage clears it.
		/// </summary>
		private bool _attached;

		#endregion Properties

		#region Methods
		protected virtual void OnAttachedToDestination()
		{
			var handler = AttachedToDestination;
			if(handler != null)
				handler();
		}

        protected virtual void Awake()
        {
            // These defaults apply until InitWithImage, which turns hover attachment on.
            EnableDrag = true;
            AnimateToInitialPositionWhenRelease = false;
            AttachToDestinationPoint = true;
            AttachWhenHoverDestination = false;
        }

        protected override void Update()
        {
            base.Update();

            // Hover snapping takes effect during the drag, before release.
            if (AttachWhenHoverDestination && !_attached && AttachToDestinationPoint)
            {
                // The destination's z is treated as 0, so the object's own z adds to the distance.
                // Reaching the target also frees the shared dragging slot.
                if ((CashedTransform.position - new Vector3(DestinationPointPosition.position.x, DestinationPointPosition.position.y)).magnitude < 0.15f &&
                     _draggingObject == this)
                {
                    _draggingObject = null;
                }
                // For example, 0.1 units away snaps here, while 0.2 waits for release, where the
                // 0.25 threshold applies.
                if ((CashedTransform.position - new Vector3(DestinationPointPosition.position.x, DestinationPointPosition.position.y)).magnitude < 0.15f)
                {
                    EnableDrag = false;
                    AttachToDestination();
                    _attached = true;
                }
            }
        }

        public void InitWithImage(Texture2D image, float scaleCoeff, Transform destinationPoint)
        {
            var widget = gameObject.GetComponent<UITexture>();
            EnableDrag = true;
            
            _attached = false;

            // The collider is re-enabled because AttachToDestination disabled it on the previous
            // snap.
            GetComponent<Collider>().enabled = true;

            widget.mainTexture = image;
            gameObject.SetActive(true);
            AttachWhenHoverDestination = true;

            // The widget takes the texture's pixel size divided by the graphic coefficient: a
            // 256-pixel texture with a coefficient of 2 gives 128, and the cast truncates any
            // fraction.
            widget.width = (int)(widget.mainTexture.width / GraphicCoefficient.GetCoefficient());
            widget.height = (int) (widget.mainTexture.height/GraphicCoefficient.GetCoefficient());

            DestinationPointPosition = destinationPoint;
            ScaleCoeff = scaleCoeff;

			SetToInitPlace();
        }

		public void SetToInitPlace()
        {
			transform.position = InitPoint.position;
        }

        protected override void OnPress(bool isDown)
        {
            base.OnPress(isDown);

            if (isDown)
            {
                // A new press clears the attached flag so the object can snap again on release.
                _attached = false;
            }
            else
            {
                if (!_attached && AttachToDestinationPoint )
                {
                	// The release threshold of 0.25 is wider than the hover threshold of 0.15.
                	if ((CashedTransform.position - new Vector3(DestinationPointPosition.position.x, DestinationPointPosition.position.y)).magnitude < 0.25f)
                	{
                		AttachToDestination();
                		_attached = true;
                	}
                }
                   
                // Only an object that did not snap slides back.
                if (!_attached && AnimateToInitialPositionWhenRelease)
                {
					AnimateToPlace(null);
                }

                // Releasing frees the shared slot for other objects.
                if (_draggingObject == this)
                    _draggingObject = null;
            }
        }

        protected override void OnDrag(Vector2 delta)
        {
			if (!EnableDrag)
			{
				return;
			}

            base.OnDrag(delta);
           
            // The first object to drag claims the slot, while others still run the base drag
            // detection but stay put.
            if (_draggingObject == null)
                _draggingObject = this;

            if (_draggingObject == this)
			CashedTransform.position = CorrectedPositionWithBorderControl(delta);
        }

        /// <summary>
        /// Slides back to InitPoint over half a second; on completion it sets the exact position
        /// and then calls onComplete. A new Storyboard is added on every call.
        /// </summary>
        protected virtual void AnimateToPlace(Action onComplete)
        {
			var animation = new Vector3Animation
			{
				Duration = TimeSpan.FromSeconds(0.5),
				From = transform.position,
				To = InitPoint.position
			};

			animation.Tick += delegate(object value)
			{
				CashedTransform.position = (Vector3)value;
			};

			var storyboard = gameObject.AddComponent<Storyboard>();
			storyboard.Children.Add(animation);

			storyboard.Completed += delegate
			{
				SetToInitPlace();
				if (onComplete != null)
				{
					onComplete();
				}
			};
			storyboard.Begin();
        }

		protected virtual void AttachToDestination()
		{
			// Disabling the collider stops further presses on the snapped object.
			GetComponent<Collider>().enabled = false;

			CashedTransform.position = DestinationPointPosition.position;

			OnAttachedToDestination();
		}

        #endregion Methods
    }
}
