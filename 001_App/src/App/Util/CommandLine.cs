using UnityEngine;
using System.Diagnostics;
namespace App.Util {
	/// <summary>
	/// Runs an external process synchronously and returns the captured text, or an empty string on
	/// any exception.
	/// </summary>
	public static class CommandLine {

		/// <summary>
		/// 外部プログラムを実行しその結果を返します.
		/// </summary>
		/// <param name="executable">実行するプログラム</param>
		/// <param name="arguments">プログラムに与える引数</param>
		/// <param name="standardOutput">trueのときは標準出力から結果を取得する</param>
		/// <param name="standardError">trueのときは標準エラーから結果を取得する</param>
		/// <param name="throwOnError">trueのときはエラー出力があればエラーログを出す</param>
		public static string Execute(string executable, string arguments,
			bool standardOutput = false, bool standardError = false, bool throwOnError = false) {

			//コンソールの出力を格納する変数
			string result = string.Empty;
			string errorResult = string.Empty;

			try {

				//プロセスオブジェクトの生成
				Process process = new Process();

				//実行ファイル
				process.StartInfo = new ProcessStartInfo(executable, arguments);

				//Shellの機能を使用しない.
				//ただしShell機能を使用すると出力を取得できなくなる.
				process.StartInfo.UseShellExecute = false;

				if (standardOutput) {
					//コンソール出力を結果の文字列に代入
					process.StartInfo.RedirectStandardOutput = true;
				}

				// throwOnError needs stderr redirected as well, because the error check reads it.
				if (standardError || throwOnError) {
					//コンソールエラー出力を結果の文字列に代入
					process.StartInfo.RedirectStandardError = true;
				}

				//プロセスの開始
				process.Start();

				//例外処理のために事前にエラーを格納しておく
				System.Threading.Tasks.Task<string> errorTask = null;
				if (standardError || throwOnError) {
					// Stderr is read in the background while stdout is read, so neither pipe can
					// fill up and block the child.
					errorTask = process.StandardError.ReadToEndAsync();
				}

				if (standardOutput) {
					result = process.StandardOutput.ReadToEnd();
				}
				if (errorTask != null) {
					errorResult = errorTask.Result;
				}

				if (throwOnError && !string.IsNullOrEmpty(errorResult)) {
					UnityEngine.Debug.LogError(string.Format("Error in ConsoleCommand while executing {0} with arguments {1}.",
						executable, arguments, System.Environment.NewLine, errorResult));
				}
				if (standardError) {
					// Stderr text is appended after the stdout text when both are requested.
					result += errorResult;
				}

				//終了まで待機（ここで止まる）
				process.WaitForExit();

			} catch (System.Exception ex) {
				UnityEngine.Debug.LogError(string.Format("Error in ConsoleCommand while executing {0} with arguments {1} Exception.Message:{2}, StackTrace:{3}",
					executable, arguments, ex.Message, ex.StackTrace));
			}

			return result;
		}
	}
}
