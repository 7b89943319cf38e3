/*
 * Asks the server whether a string is acceptable and exposes the verdict through bool checks read
 * after CheckString finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace App
{
    namespace Service
    {
        public class InputService : ServiceBase
        {
            private int error_id;

            // string を送って、指定した文字列が正常かどうか判定する
            public IEnumerator CheckString(string message)
            {
                // Reset first, so a failed call with no parsed reply reads as no error rather than
                // as the previous string's verdict.
                error_id = 0;
                // The text is URL-escaped, so spaces, "&" and non-ASCII characters arrive intact
                // as one query value.
                string url =  ServerConfig.inputStringCheckUrl + "?string=" + System.Uri.EscapeDataString(message);
                var client = new HttpClient();
                yield return client.Execute(url);

                var res = client.GetResult<ResponseCheckString>();
                if (res != null)
                {
                    error_id = res.error_id;
                }
                yield break;
            }

            ///
            /// 外部ライブラリに渡しているのでappへの依存を切りたいのでbool返しておく
            ///
            public bool HasNgWord()
            {
                return error_id == 101;
            }

            public bool HasEmoji()
            {
                return error_id == 103;
            }

            /// <summary>
            /// Any non-zero code counts, including codes that neither HasNgWord nor HasEmoji match.
            /// </summary>
            public bool IsCheckError()
            {
                return (error_id != 0);
            }

            #region Protected Helper Classes
            protected class ResponseCheckString
            {
                public int error_id = 0;
            }
            #endregion Protected Helper Class
        }
    }
}
