/*
 * A debug list row that shows one room and adds it to, or removes it from, the scene's
 * MioDecoRoomEditController checked set when its checkbox changes. The room id comes from the
 * parsed Room_id label text, so that label must hold an integer.
 */
using App.Controller.DecoRoomEdit;
using App.View.Common;

namespace App.View.DebugTool
{
	public class MioRoomInfoView : ListViewBase
	{
		[UnityEngine.SerializeField] public MioDecoRoomEditController _mioController;

		[UnityEngine.SerializeField] public TextView From_date;
		[UnityEngine.SerializeField] public TextView Room_name;
		[UnityEngine.SerializeField] public TextView Room_id;
		[UnityEngine.SerializeField] public UIToggle checkBox;

		public override void Awake()
		{
			// Replaces any inspector value with the first controller of that type found in the
			// scene, and skips base.Awake.
			_mioController = UnityEngine.Object.FindObjectOfType<MioDecoRoomEditController>();
		}
		public void OnCheck()
		{
			if(checkBox.value){
				// int.Parse throws when the label is empty or not numeric.
				_mioController.OnCheck(int.Parse(Room_id.text));
			}else{
				_mioController.RemoveCheck(int.Parse(Room_id.text));
			}
		}
	}
}
