/*
 * Turns either a requested error action or an API error into the texts and follow-up action an
 * error dialog needs. ErrorProvider wraps an ErrorObject and forwards its values through read-only
 * properties; the API-error constructor also keeps the request path and the posted data.
 * ErrorObject fills its message, button text and ErrorActionState from Localization keys when it
 * is constructed. API errors start from the default reconnect and retry values, which are then
 * narrowed by HTTP status and, for Ok or ApplicationError responses, by the range the app code
 * falls in.
 */
using System.Collections.Generic;
using App.UnityWrap;
using Sy;

namespace App.Util
{
    /// <summary>
    /// エラー情報オブジェクト
    /// </summary>
    public class ErrorProvider
    {
#region const
        /// <summary>
        /// These three constants bound two ranges that include their upper ends: 110000 to 110100
        /// selects restart, and 110101 to 110500 selects scene reload.
        /// </summary>
        public const int DEFAULT_APP_CODE = 110000;
        public const int LAST_RESTART_APP_CODE = 110100;
        public const int LAST_RELOADSCENE_APP_CODE = 110500;
#endregion


#region variable

        /// <summary>
        /// エラー情報
        /// </summary>
        ErrorObject errorObject;

#endregion

#region property

        /// <summary>
        /// エラーを吐いたパス
        /// </summary>
        /// <value>The url path.</value>
        public string UrlPath { get; protected set; }
        /// <summary>
        /// エラーを吐く前に入力しようとしたデータ
        /// </summary>
        /// <value>The post data.</value>
        public Dictionary<string, string> PostData { get; protected set; }
        /// <summary>
        /// エラーコード
        /// </summary>
        /// <value>The error code.</value>
        public int ErrorCode { get { return errorObject.ErrorCode; } }
        /// <summary>
        /// エラーメッセージ
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get { return errorObject.Message; } }
        /// <summary>
        /// リトライボタンのテキスト
        /// </summary>
        /// <value>The resume button text.</value>
        public string ResumeButtonText { get { return errorObject.ResumeButtonText; } }
        /// <summary>
        /// エラー時のアクション情報
        /// </summary>
        /// <value>The error action state.</value>
        public ErrorActionState ErrorActionState { get { return errorObject.ErrorActionState; } }

#endregion


#region constructor

        /// <summary>
        /// Used when no API call is involved, so UrlPath and PostData stay null and ErrorCode stays
        /// 0.
        /// </summary>
        public ErrorProvider (ErrorActionState errorActionState)
        {
            this.errorObject = new ErrorObject(errorActionState);
        }

        /// <summary>
        /// postData is stored by reference, so later changes by the caller show through PostData.
        /// </summary>
        public ErrorProvider (SyApiError apiError, string urlPath, Dictionary<string, string>postData)
        {
            this.UrlPath = urlPath;
            this.PostData = postData;
            this.errorObject = new ErrorObject(apiError);
        }

#endregion
        public class ErrorObject{
            /// <summary>
            /// エラーコード
            /// </summary>
            /// <value>The error code.</value>
            public int ErrorCode { get; protected set; }
            /// <summary>
            /// エラーメッセージ
            /// </summary>
            /// <value>The error message.</value>
            public string Message { get; protected set; }
            /// <summary>
            /// リトライボタンのテキスト
            /// </summary>
            /// <value>The resume button text.</value>
            public string ResumeButtonText { get; protected set; }
            /// <summary>
            /// エラー時のアクション情報
            /// </summary>
            /// <value>The error action state.</value>
            public ErrorActionState ErrorActionState { get; protected set; }
            
            public ErrorObject(ErrorActionState errorActionState)
            {
                // Only AppVersionUp and LoginError get their own texts; any other state, including
                // AppRestart or ReloadScene, falls through to SetDefault and ends up as RetryUrl.
                switch(errorActionState) {
                    case ErrorActionState.AppVersionUp:
                        Message = Localization.instance.Get("Common_ErrorDialog_Error_Message_VersionUp");
                        ResumeButtonText = Localization.instance.Get("Common_ErrorDialog_Button_Message_VersionUp");
                        ErrorActionState = ErrorActionState.AppVersionUp;
                        break;
                    case ErrorActionState.LoginError:
                        Message = Localization.instance.Get("Common_ErrorDialog_Error_Message_Login");
                        ResumeButtonText = Localization.instance.Get("Common_ErrorDialog_Button_Message_Retry");
                        ErrorActionState = ErrorActionState.LoginError;
                        break;
                    default:
                        SetDefault();
                        break;
                }
            }
            
            public ErrorObject(SyApiError error)
            {
                // A positive AppCode wins, and otherwise the HTTP status becomes the code; for
                // example AppCode 110050 gives 110050, while AppCode 0 gives the integer value of
                // error.Code.
                ErrorCode = error.AppCode <= 0 ? (int)error.Code : error.AppCode;
                // Defaults are set first because each status case below overrides only some of the
                // three values; a timeout, for example, changes only the message and keeps the
                // reconnect button and RetryUrl.
                SetDefault();
                
                switch(error.Code) {
                    case HttpStatusCode.ConnectionFailed:
                        Message = Localization.instance.Get("Common_ErrorDialog_Error_Message_ConnectFaile");
                        break;
                    case HttpStatusCode.Ok:
                    case HttpStatusCode.ApplicationError:
                        // Ok is handled like ApplicationError, so a successful status with an app
                        // code in range still yields an error action. Restart keeps the default
                        // message, and a code outside both ranges, such as 110600 or 0, keeps all
                        // the defaults.
                        if(isRestartAppCode(error.AppCode)) {
                            ResumeButtonText = Localization.instance.Get("Common_ErrorDialog_Button_Message_Restart");
                            ErrorActionState = ErrorActionState.AppRestart;
                        }
                        else if(isReloadSceneAppCode(error.AppCode)) {
                            Message = Localization.instance.Get("Common_ErrorDialog_Error_Message_DataError");
                            ResumeButtonText = Localization.instance.Get("Common_ErrorDialog_Button_Message_ReloadScene");
                            ErrorActionState = ErrorActionState.ReloadScene;
                        }
                        break;
                    // These statuses force a restart whatever the AppCode, keeping the default
                    // message; statuses not listed in this switch keep every default.
                    case HttpStatusCode.NotFound:
                    case HttpStatusCode.InternalServerError:
                        ResumeButtonText = Localization.instance.Get("Common_ErrorDialog_Button_Message_Restart");
                        ErrorActionState = ErrorActionState.AppRestart;
                        break;
                    case HttpStatusCode.RequestTimeout:
                        Message = Localization.instance.Get("Common_ErrorDialog_Error_Message_Timeout"
                                                            );
                        break;
                }
            }
            
            private bool isRestartAppCode(int appCode)
            {
                // Both ends count, so 110000 and 110100 are both restart codes.
                return (appCode >= DEFAULT_APP_CODE && appCode <= LAST_RESTART_APP_CODE);
            }
            
            private bool isReloadSceneAppCode(int appCode)
            {
                // Starts just above the restart range, so 110100 is never a reload code, while
                // 110101 and 110500 both are.
                return (appCode > LAST_RESTART_APP_CODE && appCode <= LAST_RELOADSCENE_APP_CODE);
            }
            
            private void SetDefault()
            {
                Message = Localization.instance.Get("Common_ErrorDialog_Error_Message_Default");
                ResumeButtonText = Localization.instance.Get("Common_ErrorDialog_Button_Message_Reconnect");
                ErrorActionState = ErrorActionState.RetryUrl;
            }
        }
    }
}
