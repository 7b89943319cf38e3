namespace App.Model.Floor
{
	/// <summary>
	/// フロア画面で使われる通常客のデータ
	/// </summary>
	public class FloorVisitor : BaseFloorVisitor
	{
	}
}
