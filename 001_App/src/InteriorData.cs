/// <summary>
/// 部屋に置いたインテリア1つの位置と向き（部屋データのJSONの1要素）
/// </summary>
public struct InteriorData
{
	public int id;			// item_id
	public string type;		// インテリアの種別
	public float posX;
	public float posY;
	public float posZ;
	public bool isRight;	// 右向きか
}
