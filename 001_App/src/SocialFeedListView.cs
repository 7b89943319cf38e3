/*
 * Keeps a scrolling list of bulletin comments, optionally headed by a parent post view. Comments
 * become child objects named by post_id; duplicates are skipped, and the count is capped at
 * MAX_ACTIVE by trimming the opposite end. The objects are then sorted newest id first and stacked
 * downward. Pulling past either end asks the controller for newer or older posts, and a coroutine
 * on the next frame updates the scroll bar.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using App.Controller;

public class SocialFeedListView : App.View.ViewBase
{
    private const string COMMENT_OBJECT_NAME = "COMMENT";

    public enum ADD
    {
        OLD,
        NEW,
    };

    public const int MAX_ACTIVE = 40;
    public string bindPath;
    
	public GameObject commentPrefab;
	public GameObject parentPrefab;
    public GameObject parentView;
    protected BbsComment parentComment;
    protected bool loadedParent;
	public int maxId;
	public int minId;
    protected int prevMaxId;
    protected int prevMinId;

	[SerializeField]private UIScrollBar _scroll;
	[SerializeField]private UISprite scrollBGSprite;

	[SerializeField]private UIPanel _panel;

	public UIDraggablePanel _dragPanel;

	[SerializeField]private int _margin;

	private List<BbsComment> _list;

	private List<GameObject> _goList;

	private float totalHeight;
	private float pageHeight;

	[SerializeField]private Vector3 currentPos;

    public bool adjustClipRange = true;
    protected bool loadParent = true;

    public int listCount { get { return _goList.Count; } }

	public override void Awake()
	{
		base.Awake();
		_goList = new List<GameObject>();

        if (adjustClipRange)
        {
            // The centre moves down 88, half of the 176 added height, so the top edge stays put
            // while the bottom grows.
            _panel.clipRange += new Vector4(0, -88, 0, 176);
            scrollBGSprite.height += 176;
        }
	}
	
	public override void Start()
	{
		// Read after Awake's enlargement, so it includes the extra 176.
		pageHeight = _panel.clipRange.w;
		_dragPanel.onPulldown = new UIDraggablePanel.OnPulldown(OnPullDown);

        ResetComment();
	}

    void Update()
	{
		// Repeats every frame until LoadParent finds a parent comment and clears the flag.
		if (loadParent)
			LoadParent();
	}

	
	private void OnPullDown(UIDraggablePanel.PulldownType type)
	{
		SocialFeedController con = controller as SocialFeedController;
		Debug.Log (type);
		switch(type)
		{
		case UIDraggablePanel.PulldownType.Previous:
			con.RetriveNewPost();
			break;
		case UIDraggablePanel.PulldownType.Next:
			con.RetriveOldPost();
			break;
		}
	}

    public void ResetComment()
    {
		for (int i = 0; i < transform.childCount; ++i)
		{
			GameObject go = transform.GetChild(i).gameObject;
			// The parent post view survives a reset; every other child is destroyed.
			if (parentView != null && parentView == go)
				continue;

			go.SetActive(false);
			Destroy(go);
		}

        _goList.Clear();

		totalHeight = 0;
		// With totalHeight at zero, the coroutine sets the scroll value and bar size to 0 on the
		// next frame.
		StartCoroutine(CoScrollAnimation());
    }

	public void AddOldComments(List<BbsComment> oldList)
	{
        AddComments(oldList, ADD.OLD);
	}

	public void AddNewComments(List<BbsComment> newList)
	{
        AddComments(newList, ADD.NEW);
	}

    protected void AddComments(List<BbsComment> list, ADD flag)
    {
        bool needResize = false;
        if (_goList.Count + list.Count > MAX_ACTIVE)
        {
            // Example: 35 shown and 10 arriving gives sup 5. NEW removes from the lowest-id end,
            // OLD from the highest.
            int sup = _goList.Count + list.Count - MAX_ACTIVE;
            GameObject target = null;
            for (int i = 0; i < sup && _goList.Count > 0; ++i)
            {
                if (flag == ADD.NEW)
                    target = _goList[_goList.Count - 1];
                else
                    target = _goList[0];

                _goList.Remove(target);
                target.SetActive(false);
                Destroy(target);
            }

            needResize = true;
        }

        // Checked after trimming: an empty list takes the full scroll reset instead of the
        // position adjustment.
        bool needSettings = _goList.Count == 0;

        for (int i = 0; i < list.Count; ++i)
            AddComment(list[i]);

        ChildSort();

        if (needSettings)
            StartCoroutine(CoScrollAnimation());
        else if (needResize)
            StartCoroutine(ScrollAjuster(flag));
    }

    protected void AddComment(BbsComment comment)
	{
        // 중복 오브젝트 방어      
        if (null != _goList.Find(x => int.Parse(x.name) == comment.post_id))
            return;

		GameObject go = NGUITools.AddChild(gameObject, commentPrefab);
        go.GetComponent<SocialFeedCommentView>().UpdateWidget(controller, comment);
		go.name = comment.post_id.ToString();

		_goList.Add(go);		
	}

	public void DeleteComment(BbsComment comment)
	{
        GameObject go = _goList.Find(x => int.Parse(x.name) == comment.post_id);
        if (go == null)
            return;

        _goList.Remove(go);
        go.SetActive(false);
        Destroy(go);
		
		ChildSort();
	}

	/// <summary>
	/// 원본 글을 설정합니다.
	/// </summary>
	/// <param name="parent"></param>
	public void SetParent(BbsComment parent)
	{
        parentComment = parent;
        loadParent = true;
	}

    protected void LoadParent()
    {
        if (parentComment == null)
            return;

        // Create Parent View
        if (loadedParent == false)
        {
            parentView = NGUITools.AddChild(gameObject, parentPrefab);
            // The parent view is kept out of _goList, so sorting and id parsing never see this
            // name.
            parentView.name = "Parent";
            loadedParent = true;
        }

        var view = parentView.GetComponent<SocialFeedCommentView>();
        view.UpdateWidget(controller, parentComment);
        view.DisableDeleteButton();
        
        if (parentComment.child == null)
            parentComment.child = new List<BbsComment>();
        else if (parentComment.child.Count > 0)
            AddNewComments(parentComment.child);

        loadParent = false;
    }

	protected void ChildSort()
	{
		_goList.Sort((x, y) => {
			int a = int.Parse(x.name);
			int b = int.Parse(y.name);
			// Descending order: ids 7, 12, 9 become 12, 9, 7, putting the newest post at the top.
			return a == b ? 0 : (b > a ? 1 : -1);
		});

		Vector3 pos = Vector3.zero;

		if (parentView != null)
		{
			BoxCollider col = parentView.GetComponent<BoxCollider>();
			Transform trfm = parentView.transform;
			trfm.localPosition = pos;
			pos += -Vector3.up * (col.size.y + _margin);
		}

		int i = 0;

		// The old bounds let ScrollAjuster find the item that was at the edge before this add.
		prevMinId = minId;
		prevMaxId = maxId;
		minId = maxId = 0;

		foreach (GameObject go in _goList)
		{
			BoxCollider go_col = go.GetComponent<BoxCollider>();
			Transform trfm = go.transform;
			
			trfm.localPosition = pos;
			// With a height of 100 and a margin of 10, the next item goes at y -110.
			pos += -Vector3.up * (go_col.size.y + _margin);

			int csid = int.Parse(go.name);

			if (minId == 0)
			{
				minId = csid;
				maxId = csid;
			}
			else
			{
				if (minId > csid)
					minId = csid;
				else if (maxId < csid)
					maxId = csid;
			}

			++i;
		}

		// pos.y is zero or negative, so totalHeight is the negated stacked height, parent view
		// included.
		totalHeight = pos.y;
	}

	private void OnCommentClick(GameObject go)
	{
		go.GetComponent<SocialFeedCommentView>().OnCommentClick();
	}

	public void SetColliderEnabled(bool flg)
	{
		_goList.ForEach( obj => obj.collider.enabled = flg);
	}
	
	public IEnumerator CoScrollAnimation()
	{
		yield return 0;
		
		// Content taller than the page sets the scroll value to 1; otherwise the value and bar
		// size go to 0.
		if (-totalHeight > pageHeight)
		{
			_scroll.value = 1;
		}
		else
		{
			_scroll.value = 0;
			_scroll.barSize = 0;
		}

		Vector4 pos = _panel.clipRange;
		pos.x = 0;
		_panel.clipRange = pos;
	}
	
	private IEnumerator ScrollAjuster(ADD flag)
	{
		yield return 0;
		
		float height = 0;

		GameObject obj;
		if (flag == ADD.NEW)
			obj = _goList.Find(x => int.Parse(x.name) == prevMaxId);
        else
            obj = _goList.Find(x => int.Parse(x.name) == prevMinId);

        if (obj != null)
			height = obj.transform.localPosition.y;

		// Example: a previous edge item at y -300 in a total of -1200 gives 0.25. If that item is
		// gone, height stays 0.
		float per = (float)height / (float)totalHeight;
		_scroll.value = per;
	}
}
