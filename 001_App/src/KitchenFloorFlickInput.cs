/*
 * Detects flicks by polling the mouse or touch every frame in viewport coordinates, which run from
 * 0 to 1. A press records where and when the touch started. While held, the absolute movement on
 * each axis is added up. On release, a direction is chosen only if the touch lasted under
 * FlickTime and moved far enough on its main axis, both in a straight line and in total. The
 * direction is reset to None on each call, so GetDirection reports a flick only in the frame of
 * the release. For example, a 0.3 s drag from x 0.2 to x 0.7 gives Right.
 */
using UnityEngine;

public class KitchenFloorFlickInput 
{
	public const float FlickTime = 0.5f ;
	public const float FlickXLength = 0.4f;
	public const float FlickYLength = 0.4f;
	public enum FlickDirection
	{
		None = 0,
		Left,
		Right,
		Up,
		Down,
		All
	}

	protected bool m_IsTouchStart = false ;
	protected Vector3 m_TouchStartPos ;
	protected KitchenFloorFlickInput.FlickDirection m_NowDirection ;
	protected float m_TouchStartTime ;
	protected float m_XMoveTotal ;
	protected float m_YMoveTotal ;
	protected Vector3 m_MovingPos = Vector3.zero;

	/// <summary>
	/// Resets the touch start, but not the totals, which are reset on the next press.
	/// </summary>
	public void Init()
	{
		m_IsTouchStart = false ;
		m_TouchStartPos = Vector3.zero ;
		m_TouchStartTime = 0.0f ;
	}
	
	public void CheckUpdate()
	{
		m_NowDirection = KitchenFloorFlickInput.FlickDirection.None ;

		// カメラ参照
		if(UICamera.currentCamera == null)
		{
			return ;
		}

		if(!m_IsTouchStart)
		{
			if(Input.GetMouseButtonDown(0))
			{
				m_IsTouchStart = true;
				m_TouchStartPos = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
				m_TouchStartTime = Time.time ;
				m_XMoveTotal = 0f;
				m_YMoveTotal = 0f;
				m_MovingPos = m_TouchStartPos;
			}
			// The press frame only records the start and never reports a direction.
			return ;
		}
		else if(Input.GetMouseButtonUp(0))
		{
			m_IsTouchStart = false ;
			// Touches lasting 0.5 s or more are not flicks, even if they moved far.
			float time = (Time.time - m_TouchStartTime);
			if(time >= KitchenFloorFlickInput.FlickTime)
			{
				// 時間切れ
				return ;
			}

			Vector3 endPos = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
			float xLength = Mathf.Abs (endPos.x - m_TouchStartPos.x);
			float yLength = Mathf.Abs (endPos.y - m_TouchStartPos.y);
			
			if(xLength > 0.05f || yLength > 0.05f)
			{
				// タッチ位置に移動あり
				if(xLength >= yLength)
				{
					var length = xLength ;
					if(length >= KitchenFloorFlickInput.FlickXLength && m_XMoveTotal >= KitchenFloorFlickInput.FlickXLength/2)
					{
						// X方向
						if(endPos.x > m_TouchStartPos.x)
						{
							m_NowDirection = KitchenFloorFlickInput.FlickDirection.Right ;
						}
						else
						{
							m_NowDirection = KitchenFloorFlickInput.FlickDirection.Left ;
						}
					}
				}
				else
				{
					var length = yLength ;

					if(length >= KitchenFloorFlickInput.FlickYLength && m_YMoveTotal >= KitchenFloorFlickInput.FlickYLength/2)
					{

						// Y方向
						if(endPos.y > m_TouchStartPos.y)
						{
							m_NowDirection = KitchenFloorFlickInput.FlickDirection.Up ;
						}
						else
						{
							m_NowDirection = KitchenFloorFlickInput.FlickDirection.Down ;
						}
					}
				}
			}
		}
		else if(Input.GetMouseButton(0))
		{
			Vector3 movingPos = UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
			// Adds up the absolute movement since the last frame, so back-and-forth motion also
			// counts toward the totals.
			float xLength = movingPos.x - m_MovingPos.x;
			float yLength = movingPos.y - m_MovingPos.y;
			m_XMoveTotal += Mathf.Abs(xLength);
			m_YMoveTotal += Mathf.Abs(yLength);
			m_MovingPos = movingPos;
		}
	}


	public KitchenFloorFlickInput.FlickDirection GetDirection()
	{
		return m_NowDirection ;
	}
}
