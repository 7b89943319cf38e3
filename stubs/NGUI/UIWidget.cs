// Stand-in for NGUI's UIWidget: holds colour, alpha, depth, size and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected UIPanel mPanel;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; MarkAsChanged(); }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; MarkAsChanged(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; MarkAsChanged(); }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; MarkAsChanged(); }
	}

	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}

	// The share of the size that lies left of / below the widget's position, from its pivot.
	public Vector2 pivotOffset
	{
		get
		{
			float x = (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f
				: (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f;
			float y = (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f
				: (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f;
			return new Vector2(x, y);
		}
	}

	// The widget's rectangle in its own transform's space: bottom-left and top-right corners.
	public Vector3[] localCorners
	{
		get
		{
			Vector2 po = pivotOffset;
			float x0 = -po.x * mWidth;
			float y0 = -po.y * mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0 + mWidth, y0 + mHeight, 0f) };
		}
	}

	public virtual Material material { get; set; }

	public virtual Texture mainTexture { get; set; }

	/// <summary>
	/// Empty here, so changing colour, size or pivot only sets the fields, while NGUI's widget
	/// marks itself changed so that its geometry is rebuilt.
	/// </summary>
	public virtual void MarkAsChanged()
	{
	}

	public virtual void MakePixelPerfect()
	{
	}

	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
	}

	public Bounds CalculateBounds()
	{
		Vector3[] c = localCorners;
		Bounds b = new Bounds(c[0], Vector3.zero);
		b.Encapsulate(c[1]);
		return b;
	}

	/// <summary>
	/// Only finds the panel above, while NGUI's widget also adds itself to that panel.
	/// </summary>
	protected void CreatePanel()
	{
		if (mPanel == null)
		{
			mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
		}
	}

	protected void RemoveFromPanel()
	{
		mPanel = null;
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
		RemoveFromPanel();
	}

	protected virtual void OnStart()
	{
	}

	void Start()
	{
		OnStart();
	}

	public virtual void Update()
	{
	}

	protected virtual void OnDestroy()
	{
		RemoveFromPanel();
	}
}
