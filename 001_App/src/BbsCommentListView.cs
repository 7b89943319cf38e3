/*
 * Bulletin-board comment list. Each UpdateView reads a List of BbsComment from bindPath and, when
 * it is a different list, rebuilds every row, stacking them upward from one page below the panel
 * origin and then setting the scroll bar. Rows are stamp or text prefabs, put left or right by
 * comparing post_by with uid, and all their colliders are kept so they can be switched on or off
 * together. Pulling past either end asks the BbsController for older or newer posts, and an
 * older-post request forces the next list to be redrawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.View;
using App.Controller;

public class BbsCommentListView : ViewBase
{
	private const string COMMENT_OBJECT_NAME = "COMMENT";

	public string bindPath;

	public GameObject commentPrefabLeft;

	public GameObject commentPrefabRight;

	public GameObject _pfBBSStampLeft;
	public GameObject _pfBBSStampRight;

	[SerializeField]
	private UIScrollBar _scroll;

	[SerializeField]
	private UISprite scrollBGSprite;
 
	[SerializeField]
	private UIPanel _panel;
	public UIDraggablePanel _dragPanel;
 
	[SerializeField]
	private int _margin;

	private List<BbsComment> _list;
	private List<GameObject> _goList;
	private List<Collider> _colliderList;
	private bool _isPrevious       = false;
	private float totalHeight      = 0f;
	private float pageHeight       = 0f;
	private Vector3 currentPos     = Vector3.zero;

	public override void Awake()
	{
		base.Awake();
		_goList = new List<GameObject>();
		_colliderList = new List<Collider>();
		// Grows the clip height by 176 and moves its center down by 88, so the bottom edge drops
		// 176 while the top stays put; the scroll background grows by the same 176.
		_panel.clipRange += new Vector4(0f,-88f,0f,176f);
		scrollBGSprite.height += 176;
	}

	public override void Start()
	{
		// Read in Start, after Awake has enlarged the clip.
		pageHeight = _panel.clipRange.w;
		_dragPanel.onPulldown = OnPullDown;
		ClearChild();
		UpdateView();
	}

	private void OnPullDown( UIDraggablePanel.PulldownType type )
	{
		BbsController con = controller as BbsController;
		switch( type )
		{
			case UIDraggablePanel.PulldownType.Previous :
				_isPrevious = true;
				con.RetriveOldPost();
				break;
 
			case UIDraggablePanel.PulldownType.Next :
				con.RetriveNewPost();
				break;
		}
	}

	private void RepaintList()
	{
		int count = _list.Count;
		if( count <= 0 )
		{
			return;
		}
		// The newest entry is pulled out and added after the loop; AddComment ignores the index,
		// so only the placement order matters.
		BbsComment newComment = _list[ --count ];
		totalHeight = 0f;
		// Stacking starts one page height below the panel origin and climbs with each row.
		currentPos = Vector3.down * pageHeight;
		for( int i=0 ; i < count ; i++ )
		{
			AddComment( _list[i], i );
		}
		AddComment( newComment );
		StartCoroutine( CoScrollAnimation() );
	}

	public override void UpdateView()
	{
		List<BbsComment> data = GetByPath( bindPath ) as List<BbsComment>;
		if( data == null )
		{
			return;
		}

		if( _list != data )
		{
			// The redraw is skipped only when the new list has the same non-zero length and the
			// same first and last post ids and no older-post request is pending.
			if( _list != null &&
				_list.Count == data.Count &&
				_list.Count > 0 &&
				!_isPrevious
			)
			{
				// 最後の投稿を記憶.
				int lastIdx = _list.Count - 1;

				// 先頭と最後の投稿が一致していたら、更新しない.
				if( _list[0].post_id == data[0].post_id &&
					_list[lastIdx].post_id == data[lastIdx].post_id )
				{
					return;
				}
			}

			// Any redraw clears the pending older-post flag.
			_isPrevious = false;
			_goList.Clear();
			_colliderList.Clear();
			ClearChild();
			_list = data;
			RepaintList();
		}
	}

	public void AddOldComments( List<BbsComment> oldList )
	{
		// Starts at 1, skipping the first entry; each row goes above the current top, like the
		// rows from RepaintList.
		for( int i=1 ; i < oldList.Count ; i++ )
		{
			AddComment( oldList[i], -1 );
		}
	}

	private GameObject SpawnComment( BbsComment comment )
	{
		GameObject prefab;
		GameObject go;

		// BBSスタンプ.
		if( comment.stamp_id != 0 )
		{
			prefab = ( comment.post_by != comment.uid ) ? _pfBBSStampLeft : _pfBBSStampRight;
			go = NGUITools.AddChild( gameObject, prefab );
				
			go.GetComponent<BbsStampView>().UpdateWidget( controller, comment );
		}
		else
		{
			prefab = ( comment.post_by != comment.uid ) ? commentPrefabLeft : commentPrefabRight;
			go = NGUITools.AddChild( gameObject, prefab );
				
			go.GetComponent<BbsCommentView>().UpdateWidget( controller, comment );
		}

		go.name = comment.post_id.ToString();
		_goList.Add( go );
		_colliderList.Add( go.collider );

		return go;
	}

	private void AddComment( BbsComment comment, int index=-1 ) // default value must be last
	{
		GameObject go = SpawnComment( comment );

		BoxCollider col = go.GetComponent<BoxCollider>();
		Transform goTrans = go.transform;
		// Each row sits one collider height plus margin above the previous one; e.g. from -600
		// with a 100 high row and margin 10 it lands at -490. totalHeight adds heights only, not
		// margins.
		goTrans.localPosition = Vector3.up * ( col.size.y + _margin ) + currentPos;
		currentPos = goTrans.localPosition;
		totalHeight += col.size.y;
	}

	private void OnCommentClick( GameObject go )
	{
		controller.SendMessage("OnCommentClick", go, SendMessageOptions.DontRequireReceiver );
	}

	public void SetColliderEnabled( bool flg )
	{
		_colliderList.ForEach( delegate(Collider obj){
			obj.enabled = flg;
		});
	}

	private IEnumerator CoScrollAnimation()
	{
		// Waits one frame before setting the scroll bar.
		yield return 0;

		// Content taller than a page scrolls to the end value 1; shorter content pins the bar at 0
		// with a zero-size thumb.
		if( totalHeight > pageHeight )
		{
			_scroll.value = 1f;
		}
		else
		{
			_scroll.value = 0;
			_scroll.barSize = 0f;
		}

		// 過去投稿のためのスクロール位置にする
		Vector4 clipRange = _panel.clipRange;
		clipRange.x = 0;
		_panel.clipRange = clipRange;
	}
}
