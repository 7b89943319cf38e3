namespace App.Model.Floor.Events
{
	/// <summary>
	/// 食材不足で料理のイベントが終了
	/// </summary>
	public class FoodOut : ModelBase
	{
        /// <summary>
        /// This class carries no data of its own; the field is only a placeholder so the event has
        /// a body.
        /// </summary>
        public bool dummy;
	}
}
