/*
 * Loads the user's stay quest once per controller instance and shows it as a localized
 * chapter-and-story title next to a fixed image from Resources.
 */
using System.Collections;
using UnityEngine;
using App.Controller;

namespace App.Controller.Quest
{
    /// <summary>
    /// クエスト待機表示を制御する
    /// </summary>
    public class QuestStayDialogController : DialogController
    {
        /// <summary>
        /// 表示用テキスト
        /// </summary>
        [SerializeField]
        private UILabel title;

        /// <summary>
        /// 表示用イメージ
        /// </summary>
        [SerializeField]
        private UITexture texture;

        /// <summary>
        /// 中途終了のクエスト
        /// </summary>
        private QuestService.UserQuest userQuest;

        /// <summary>
        /// クエスト管理
        /// </summary>
        private QuestService service = new QuestService();

        /// <summary>
        /// データロード
        /// </summary>
        public override IEnumerator OnLoad(ControllerRequest request)
        {
            // The quest is cached in the field, so a later OnLoad on the same instance skips
            // RequestStay and reuses it.
            if (userQuest == null)
            {
                yield return StartCoroutine(service.RequestStay());
                userQuest = service.userQuest;
            }

            // クエスト受注時にはタイトルは表示しない
            if (userQuest != null)
            {
                // chapter_id and story_id are passed as the format's first and second arguments.
                title.text = string.Format(Localization.instance.Get("QuestStayDialog_Title_Format"), userQuest.chapter_id, userQuest.story_id);
            }
            // The image is set even when no quest was found; the cast yields null if the resource
            // is missing or is not a Texture.
            texture.mainTexture = Resources.Load("Images/quest_stay_tuned") as Texture;

            yield break;
        }
    }
}
