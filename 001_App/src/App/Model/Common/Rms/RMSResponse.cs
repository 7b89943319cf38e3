/*
 * Holds one notification or help entry read from a server response. ParseData takes the first
 * dictionary from the "list" entry of a Hashtable and passes it to the dictionary constructor,
 * which copies five named fields. IsUseSprite, IconPath and IsHelp then branch on notify_type; the
 * news type switches icons to a built-in sprite name.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx;

namespace App.Model.Common.Rms
{
    public class RMSResponse : ModelBase
    {
        // お知らせ, ヘルプ
        private const string TYPE_QUEST = "quest";
        private const string TYPE_NEWS  = "news";
        private const string TYPE_HELP  = "help";

        public string message;
        public string icon_url;
        public string notify_type;
        public string link;
        public object[] request_params;

        public RMSResponse() {}

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException if any of the five keys is missing. A
        /// value of the wrong type becomes null through the as casts.
        /// </summary>
        public RMSResponse(Dictionary<string,object> dict)
        {
            this.message = dict["message"] as string;
            this.icon_url = dict["icon_url"] as string;
            this.notify_type = dict["notify_type"] as string;
            this.link = dict["link"] as string;
            this.request_params = dict["request_params"] as object[];
        }

        /// <summary>
        /// スプライトを使用するか判定
        /// </summary>
        public bool IsUseSprite
        {
            get
            {
                // Of the declared types, only news uses a sprite.
                switch (notify_type)
                {
                case TYPE_NEWS:
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// アイコンURL
        /// </summary>
        public string IconPath
        {
            get
            {
                switch (notify_type)
                {
                // News entries return a fixed sprite name; all other types fall back to the
                // server-supplied icon_url.
                case TYPE_NEWS:
                    return "icon_notice";
                }
                return this.icon_url;
            }
        }
        
        public bool IsHelp
        {
            get { return (notify_type == TYPE_HELP); }
        }

        public static RMSResponse ParseData(Hashtable res)
        {
            // Only list[0] is read; any further entries are ignored.
            var list = res["list"] as Dictionary<string, object>[];
            return new RMSResponse(list[0]);
        }

        public new void DebugPrint()
        {
            base.DebugPrint();
        }
    }
}
