/*
 * Adds a single tail object after the last item of a paginated list once the paginator reports its
 * last page, checking after every view update and every page load. The tail is placed at the cell
 * index equal to paginator.total, and the x of the panel's clip range is set to zero. Clear allows
 * the tail to be added again, and the tail object itself is removed with the other CellContainer
 * children that Clear destroys.
 */
using System.Collections;
using UnityEngine;

namespace App.View.Common.Bind
{
    public class BindPoolPaginatorAddTailView : BindPoolPaginatorView
    {
        [SerializeField]
        private GameObject tail;

        private bool isAdded;

        public override void UpdateView()
        {
            base.UpdateView();
            AddItem();
        }

        public override void Clear()
        {
            base.Clear();
            isAdded = false;
        }

        protected override IEnumerator _OnPullToGetEvent(int page)
        {
            yield return StartCoroutine(base._OnPullToGetEvent(page));

            AddItem();
        }

        protected virtual void AddItem()
        {
            if (null == paginator || isAdded)
            {
                return;
            }

            if (paginator.IsLast())
            {
                isAdded = true;
                var t = NGUITools.AddChild(CellContainer.gameObject, tail);
                // 最終の列に追加
                t.transform.localPosition = GetCellPosition(paginator.total);

                // vertical時は0に
                var range = DragContainer.panel.clipRange;
                range.x = 0;
                DragContainer.panel.clipRange = range;

                // DragContainerの上限を調整するためコルーチンを使う
                StartCoroutine(ResetPosition());
            }
        }

        private IEnumerator ResetPosition()
        {
            // Waits one frame before resetting the position of an empty list.
            yield return 0;
            if (paginator.total == 0)
            {
                // 0件時はUpdateScrollbarsした際にエラーがでるので
                DragContainer.ResetPosition();
            }
        }
    }
}
