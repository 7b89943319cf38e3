/*
 * Fills a level-up dialog from the model bound at the path LevelUp. It shows the before and after
 * values of friend count, stamina and table count, and the new level. UpdateView fills the labels
 * and then calls startAnimations.
 */
using App.Controller;
using App.Model.Floor.Events;
using App.Util;


using UnityEngine;

namespace App.View.Floor
{
    /// <summary>
    /// レベルアップパネルビュー
    /// </summary>
    public class LevelUpPanelView : ViewBase
	{
        #region property
        /** バインドのパス **/
        private const string BIND_PATH = "LevelUp";
        #endregion

		#region view
	    public UILabel lbl_dialog_nakama;
	    public UILabel lbl_dialog_stamina;
	    public UILabel lbl_dialog_table;
        public UILabel lbl_dialog_level;
        #endregion

		#region delegate
		#endregion

        #region override ViewBase
        /// <summary>
        /// ビュー更新
        /// </summary>
        public override void UpdateView()
        {
	        //モデルが無かったら表示しない
	    	setUpDialog();
            startAnimations();
        }
        #endregion

        #region define

        private void setUpDialog()
        {
	        LevelUp levelUp = GetByPath( BIND_PATH) as LevelUp;

	        // With no bound model, the labels keep whatever text they already had.
	        if( levelUp == null )
	        {
		        return;
	        }

	        // Each line reads old value, arrow, new value; for example, max_stamina 50 before and
	        // 55 after gives 50 → 55.
	        string nakamaText = levelUp.before.max_friend_num + " → " + levelUp.after.max_friend_num;
	        string stamina_text = levelUp.before.max_stamina + " → " + levelUp.after.max_stamina;
	        string table_text = levelUp.before.max_table_num + " → " + levelUp.after.max_table_num;
	        string level_text = "レベル" + levelUp.after.level + "になりました！";
	        
	        
	        lbl_dialog_nakama.text = nakamaText;
	        lbl_dialog_stamina.text = stamina_text;
	        lbl_dialog_table.text = table_text;
	        lbl_dialog_level.text = level_text;
        }

        private void startAnimations()
        {
	        
        }
		#endregion

    }
}
