/*
 * Fills a dialog with the account status held in the migration service and lets the player choose
 * between migrating and starting a new game. OnLoad runs the base load first, then writes each
 * label that is wired, then starts an optional web image taken from the request. OnMigration or
 * OnNewGame stores the choice before closing the dialog, so a caller reads IsSelectedMigration
 * after the dialog has closed.
 */
namespace App.Controller
{
	using UnityEngine;
	using System.Collections;
	using App.Model;
	using App.View.Common;
	using Service = App.Service.MigrationService;
	using View = App.View;

	public class MigrationDetailDialogController : DialogController
	{
		/// <summary>
		/// Label slots for the status lines; any slot left unassigned is skipped in OnLoad.
		/// </summary>
		[System.Serializable]
		public class UserStatus
		{
			public UILabel chefName;
			public UILabel level;
			public UILabel peco;
			public UILabel diamond;
			public UILabel quest;
		}
		
		/// <summary>
		/// Request key whose string value is the URL of the image to show.
		/// </summary>
		public const string REQUEST_KEY_IMAGE = "image";
		
		private const string KEY_CHEF_NAME = "TopScene_MigrationDialog_UserStatus_ChefName";
		private const string KEY_CHEF_LEVEL = "TopScene_MigrationDialog_UserStatus_Level";
		private const string KEY_CHEF_PECO = "TopScene_MigrationDialog_UserStatus_Peco";
		/// <summary>
		/// Format string that takes two arguments, info.free then info.paid.
		/// </summary>
		private const string KEY_CHEF_DIAMOND = "TopScene_MigrationDialog_UserStatus_Diamond_Format";
		private const string KEY_CHEF_QUEST = "TopScene_MigrationDialog_UserStatus_Quest_Format";
		
		[SerializeField] protected UserStatus userStatus = null;
		[SerializeField] protected View.Common.WebImageView image = null;
		
		protected bool selectedMigration = false;
		
		public override IEnumerator OnLoad(ControllerRequest request)
		{
			yield return StartCoroutine(base.OnLoad(request));
			
			Service.MigrationInfo info = Service.Info;
			// With no info from the service, the labels keep their prefab text and no image is
			// loaded.
			if (info == null) yield break;
			
			Localization localize = Localization.instance;
			
			if (userStatus.chefName != null)
			{
				userStatus.chefName.text = localize.Get(KEY_CHEF_NAME) + info.nickname;
			}
			
			if (userStatus.level != null)
			{
				userStatus.level.text = localize.Get(KEY_CHEF_LEVEL) + info.level;
			}
			
			if (userStatus.peco != null)
			{
				userStatus.peco.text = localize.Get(KEY_CHEF_PECO) + info.peco;
			}
			
			if (userStatus.diamond != null)
			{
				// For example, a format holding {0} and {1} with free 10 and paid 5 puts 10 at {0}
				// and 5 at {1}.
				userStatus.diamond.text = string.Format(localize.Get(KEY_CHEF_DIAMOND), info.free, info.paid);
			}
			
			if (userStatus.quest != null)
			{
				userStatus.quest.text = string.Format(localize.Get(KEY_CHEF_QUEST), info.chapter_id, info.story_id);
			}
			
			string imageUrl = request.Get<string>(REQUEST_KEY_IMAGE);
			if (image != null && !string.IsNullOrEmpty(imageUrl))
			{
				// The callback is set before ImageUrl and Repaint so that it is already in place
				// when loading finishes.
				image._onWebImageLoaded = OnWebImageLoaded;
				image.ImageUrl = imageUrl;
				image.gameObject.SetActive(true);
				image.Repaint();
			}
		}
		
		public void OnMigration()
		{
			selectedMigration = true;
			Global.SceneManager.CloseDialog(this);
		}
		
		public void OnNewGame()
		{
			selectedMigration = false;
			Global.SceneManager.CloseDialog(this);
		}
		
		/// <summary>
		/// Stays false unless OnMigration ran, so any other way of closing reads as a new game.
		/// </summary>
		public bool IsSelectedMigration
		{
			get { return selectedMigration; }
		}
		
		/// <summary>
		/// Resizes the widget to the native pixel size of the loaded image.
		/// </summary>
		private void OnWebImageLoaded(View.Common.WebImageView src)
		{
			image.MakePixelPerfect();
		}
	}
}
