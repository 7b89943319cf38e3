/*
 * Posts the three profile texts and turns the server's error id into two flags. Separately, it
 * asks whether the profile is under examination. Results are read from the properties after the
 * coroutines finish, and each flag reflects only the latest call.
 */
using System.Collections;
using System.Collections.Generic;

namespace App.Service
{
	/// <summary>
	/// プロフィール（ひとこと・好きな色・好きな料理）の保存と、審査中かどうかの確認
	/// </summary>
	public class SettingProfileService : ServiceBase
	{
		private class SaveResponse
		{
			public int error_id;
		}

		private class ExaminationResponse
		{
			public bool is_examination;
		}

		public bool hasNgWord { get; private set; }
		public bool hasEmoji { get; private set; }
		// 審査中はプロフィールを変えられない
		public bool isExamination { get; private set; }

		public SettingProfileService() : base()
		{
		}

		public IEnumerator RequestCheckExamination()
		{
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.settingRequestExaminationUrl, null);
			ExaminationResponse response = client.GetResult<ExaminationResponse>();
			// A missing reply counts as not under examination.
			isExamination = response != null && response.is_examination;
		}

		public IEnumerator SaveProfile(string profile, string likeColor, string likeRecipe)
		{
			// Both flags are reset before posting, so a failed request leaves them false.
			hasNgWord = false;
			hasEmoji = false;
			Dictionary<string, string> post = new Dictionary<string, string>();
			post.Add("profile", profile);
			post.Add("like_color", likeColor);
			post.Add("like_recipe", likeRecipe);
			HttpClient client = new HttpClient();
			yield return client.Execute(ServerConfig.settingSaveUrl, post);
			SaveResponse response = client.GetResult<SaveResponse>();
			if (response == null) {
				yield break;
			}
			// At most one flag can be true, because both compare the same error id against two
			// different codes.
			hasNgWord = response.error_id == ServerConfig.ERROR_CODE_INPUT_NGWORD;
			hasEmoji = response.error_id == ServerConfig.ERROR_CODE_INPUT_EMOJI;
		}
	}
}
