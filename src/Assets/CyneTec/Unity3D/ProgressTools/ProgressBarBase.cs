/*
 * Builds a bar under Root from ItemsCount segments and ItemsCount + 1 items, leaving their
 * positions to the subclass, and fills it by fraction. DrawProgressItems must run first;
 * FillProgress does nothing until the items exist. A fill sets items up to a new index, either at
 * once or through a callback given to each segment. It then empties the rest and records the index
 * for the next call.
 */
using Assets.CyneTec.Unity3D.StandardClassesExtended;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.CyneTec.Unity3D.ProgressTools
{
    public abstract class ProgressBarBase : MonoBehaviour
    {
        public int ItemsCount;

        public float XItemOffset = 0.4f,
                     XItemPadding = 0.32f,
                     YScreenOffset = 0.02f;

        public ProgressBarLayout Layout;

        public ProgressItemBase ProgressItemPrefab;
        public ProgressSegmentBase ProgressSegmentPrefab;

        protected List<ProgressItemBase> ProgressItems;
        protected List<ProgressSegmentBase> ProgressSegments;

        protected ushort ItemsAlreadyMarked;

        protected Transform Root;

        protected abstract void LayoutItems();
        protected abstract void LayoutProgressBar();

        protected virtual void InitProgressSegment( ProgressSegmentBase segment )
        {
        }

        protected virtual void InitProgressItem( ProgressItemBase item )
        {
        }

        public virtual void DrawProgressItems()
        {
            // Old children are removed first so a redraw does not stack a second set. With an
            // invalid count the bar is left empty.
            DestroyProgress();

            if ( ItemsCount <= 0 )
            {
                Debug.LogError( "ProgressBar: incorrect ItemsCount", gameObject );
                return;
            }

            InitItems();
            LayoutItems();
            LayoutProgressBar();
            ItemsAlreadyMarked = 0;
        }

        public virtual void InitItems()
        {
            ProgressItems = new List<ProgressItemBase>();
            ProgressSegments = new List<ProgressSegmentBase>();

            for ( var i = 0; i < ItemsCount; i++ )
            {
                var segment = Instantiate<ProgressSegmentBase>( ProgressSegmentPrefab );
                segment.transform.parent = Root;
                // Setting parent keeps the world scale, which changes the local scale, so it is
                // reset after reparenting.
                segment.transform.localScale = Vector3.one;
                InitProgressSegment( segment );

                // Each segment gets its index. With ItemsCount 3 there are segments 0 to 2 and, in
                // the next loop, items 0 to 3, with item 0 flagged IsFirst and item 3 flagged
                // IsLast.
                segment.CountMarketStarsBefore = i;
                segment.SetEmpty();
                ProgressSegments.Add( segment );
            }


            // draw stars
            for ( var i = 0; i <= ItemsCount; i++ )
            {
                var item = Instantiate<ProgressItemBase>( ProgressItemPrefab );
                item.transform.parent = Root;
                item.transform.localScale = Vector3.one;
                item.IsFirst = ( i == 0 );
                item.IsLast = ( i == ItemsCount );
                InitProgressItem( item );

                item.SetEmpty();

                ProgressItems.Add( item );
            }
        }

        public virtual void DestroyProgress()
        {
            Root.gameObject.RemoveAllChild();
        }

        public virtual void FillProgress(float progress, bool animateNewItems = true)
        {
            if (ProgressItems == null || !gameObject.activeSelf || !Root.gameObject.activeSelf )
            {
                return;
            }

            // progress is expected in 0 to 1. With 5 items and progress 0.6 this is floor(4 * 0.6)
            // = 2, so items 0 to 2 end up filled.
            var itemsToMark = (ushort)Mathf.Floor((ProgressItems.Count - 1) * progress);

            // Items already reached are set filled without animation. Item 0 is filled on every
            // call, even at progress 0.
            for (var j = 0; j <= ItemsAlreadyMarked; j++)
                ProgressItems[j].SetFill();

            // Copied because the field is overwritten at the end of this method, before the
            // segments may call back.
            var localItemsAlreadyMarked = ItemsAlreadyMarked;
            System.Action onComplete = () =>
                {
                    for ( var i = localItemsAlreadyMarked + 1; i <= itemsToMark; i++ )
                    {
                        if (animateNewItems)
                            ProgressItems[i].AnimateFill();
                        else
                            ProgressItems[i].SetFill();
                    }
                };

            

            // Runs after the refill above, so lowering progress works. If 3 were marked and 1 is
            // now, items 0 to 3 are filled and then items 2 onward are emptied.
            for (var i = itemsToMark + 1; i < ProgressItems.Count; i++)
                ProgressItems[i].SetEmpty();

            foreach ( var progressSegmentBase in ProgressSegments )
            {
                progressSegmentBase.FillProgress( progress * ItemsCount, onComplete, animateNewItems );
            }

            ItemsAlreadyMarked = itemsToMark;
        }

        public virtual void FillProgress(int markedItems, bool animateNewItems = true)
        {
            // Converts a count to a fraction: 3 of 4 gives 0.75, and floor(4 * 0.75) = 3 fills
            // items 0 to 3.
            FillProgress((float)markedItems / ItemsCount, animateNewItems);
        }
    }
}
