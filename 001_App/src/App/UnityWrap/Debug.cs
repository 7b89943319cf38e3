/*
 * Wraps Unity's logging so that long messages are split into pieces of at most LETTER_LIMIT
 * characters before output. SaveLog also writes the message text to a log file first. Log,
 * LogWarning and LogError all pass through LogPartitionByLetterLimit with the matching Unity
 * method, while LogException hands the exception straight to Unity.
 */
using UnityEngine;

namespace App.UnityWrap
{
    public static class Debug
    {
        private static readonly int LETTER_LIMIT = 10000;

        /// <summary>
        /// ログリストとして、ログを書き込みます。このログはファイルに保存されます。
        /// </summary>
        /// <param name="message"></param>
        public static void SaveLog(object message)
        {
            if (message != null)
            {
                Util.FileUtility.WriteToLog(message.ToString());
            }

            // Inside this class Debug.Log is the wrapper below, so saved messages are also split.
            Debug.Log(message);
        }

        /// <summary>
        /// ログメッセージを書きこみます。
        /// </summary>
        /// <param name="message"></param>
        public static void Log(object message)
        {
            LogPartitionByLetterLimit(UnityEngine.Debug.Log, message);
        }

        /// <summary>
        /// エラー出力をします。実機ビルド中もエラーは表示されます。
        /// </summary>
        /// <param name="message"></param>
        public static void LogError(object message)
        {
            LogPartitionByLetterLimit(UnityEngine.Debug.LogError, message);
        }

        /// <summary>
        /// 警告を出力をします。実機ビルド中も警告を表示されます。
        /// </summary>
        /// <param name="message"></param>
        public static void LogWarning(object message)
        {
            LogPartitionByLetterLimit(UnityEngine.Debug.LogWarning, message);
        }

        /// <summary>
        /// try - catch 文で、catchした例外を表示する
        /// </summary>
        /// <param name="err"></param>
        public static void LogException(System.Exception err)
        {
            UnityEngine.Debug.LogException(err);
        }

        private static void write(object message)
        {
        }

        private static void LogPartitionByLetterLimit(System.Action<object> logger, object message)
        {
            // A null message logs nothing, and an empty one also logs nothing because the loop
            // does not run.
            if (message != null)
            {
                int length = message.ToString().Length;
                bool isOver = length > LETTER_LIMIT;

                object outputMessage;
                for (int i = 0; i < length; i += LETTER_LIMIT)
                {
                    // A message within the limit is passed once as the original object. Longer
                    // ones are cut by index, so 25000 characters give pieces of 10000, 10000 and
                    // 5000.
                    outputMessage = (!isOver) ? message : message.ToString().Substring(i, System.Math.Min(LETTER_LIMIT, length - i));
                    logger(outputMessage);
                }
            }
        }
    }
}
