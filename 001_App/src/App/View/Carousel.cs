/*
 * Paged carousel over a clipped NGUI panel. The bound value is the page count; each page is one
 * clip width wide in the grid, and showing page index means spring-moving the panel to minus index
 * times the clip width. Auto-play re-arms a Unity Invoke of AutoMove after each finished move,
 * button step and drag, and skips a step while a touch is down. OnClose stops auto-play, hides the
 * object and raises onCloseFinish.
 */
using UnityEngine;
using App.View.Common.Bind;
using System;

namespace App.View
{
    public class Carousel : BindSingleView
    {
        [SerializeField]
        float duration = 3;

        [SerializeField]
        float springStrength = 8;

        [SerializeField]
        bool isAutoPlay = true;

        [SerializeField]
        bool isNavigation = true;

        [SerializeField]
        UIPanel panel = null;

        [SerializeField]
        UIDraggablePanel draggablePanel = null;

        [SerializeField]
        UIGrid grid;

        [SerializeField]
        System.Collections.Generic.List<GameObject> navigations = null;

        int count;
        int index;
        System.Action cvm;

        public event System.Action onCloseFinish {
            add {
                cvm = (System.Action)System.Delegate.Combine(cvm, value);
            }
            remove {
                cvm = (System.Action)System.Delegate.Remove(cvm, value);
            }
        }

        public override void Awake()
        {
            base.Awake();

            // Each grid cell is sized to the panel's visible clip area, so one page fills the
            // view.
            grid.cellWidth = panel.clipRange.z;
            grid.cellHeight = panel.clipRange.w;

            ActiveNavigations(true);

            draggablePanel.onDragFinished = OnDragFinished;
        }

        public override void UpdateView()
        {
            object data = Get(BindPath);

            if (data == null)
                return;

            count = (int)data;
            ActiveNavigations(count > 1);

            InitAutoMove();
        }

        void ActiveNavigations( bool active )
        {
            // Navigation stays hidden whenever isNavigation is off; otherwise UpdateView shows it
            // only for more than one page.
            active = isNavigation == false ? false : active;

            foreach( GameObject go in navigations )
                go.SetActive( active );
        }

        void InitAutoMove()
        {
            if( isAutoPlay == false )
                return;

            // Cancelling first keeps a single pending AutoMove, so repeated calls restart the
            // countdown instead of stacking it.
            CancelInvoke("AutoMove");
            Invoke("AutoMove", duration);
        }

        void AutoMove()
        {
            // Returns without re-arming, so auto-play pauses until the next drag or button press
            // starts the timer again.
            if(UICamera.touchCount != 0)
                return;

            Next();
        }

        void Previous()
        {
            if(count == 0)
                return;
            
            // Wraps below zero to the last page; e.g. count 4 and index 0 gives 3.
            index = (--index < 0) ? count - 1 : index % count;
            Move();
        }

        void Next()
        {
            if(count == 0)
                return;
            
            // Wraps past the end; e.g. count 4 and index 3 gives 0.
            index = (++index) % count;
            Move();
        }

        void Move()
        {
            Vector3 destination = Vector3.left * panel.clipRange.z * index;
          
            // When the spring stops, OnSpringFinished re-arms auto-play.
            SpringPanel.Begin(panel.gameObject, destination, springStrength).onFinished = OnSpringFinished;
        }

        void OnPrevious()
        {
            InitAutoMove();
            Previous();
        }

        void OnNext()
        {
            InitAutoMove();
            Next();
        }

        void OnClose()
        {
            CancelInvoke("AutoMove");

            gameObject.SetActive( false );
            if (cvm != null)
                cvm.Invoke();
        }

        void OnSpringFinished()
        {
            InitAutoMove();
        }

        void OnDragFinished()
        {
            Vector3 offset = panel.transform.localPosition;
            float page = panel.clipRange.z;

            // Rounds the panel's x offset to the nearest page: with a 600 clip width and offset
            // -950, (-950 + 300) / 600 floors to -2, so index 2.
            int forward = Mathf.Abs( Mathf.FloorToInt( (offset.x + page * 0.5f ) / page ) );
            index = Mathf.Clamp( forward, 0, count );

            InitAutoMove();
            Move();
        }
    }
}
