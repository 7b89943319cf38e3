/*
 * Checks the installed APK's signing certificates against a hash held in SyConfig. It walks from
 * Unity's current activity to the PackageManager and the package info that carries the signatures.
 */
using UnityEngine;

namespace Sy {
	/// <summary>
	/// 改竄されているかどうかを検知する
	/// </summary>
	public class SyTamperDetection
	{
		// 改竄されているかどうか
		public static bool IsTampered() {
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject pm = context.Call<AndroidJavaObject> ("getPackageManager");
			string packageName = context.Call<string> ("getPackageName");
			int GET_SIGNATURES = 64;
			AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject> ("getPackageInfo", packageName, GET_SIGNATURES);
			AndroidJavaObject[] signatures = packageInfo.Get<AndroidJavaObject []>("signatures");
			foreach (AndroidJavaObject signature in signatures) {
				// Each signature's Java hashCode is formatted as uppercase hex. Negative codes
				// print their two's-complement bits, so -1 becomes "FFFFFFFF".
				string signatureHash = signature.Call<int>("hashCode").ToString("X");
				App.UnityWrap.Debug.Log(string.Format("signatureHash = {0}, originalSignatureHash = {1}", signatureHash, SyConfig.ApkSignatureHash));
				// A single mismatch reports tampering; an empty signature array falls through to
				// false.
				if (signatureHash != SyConfig.ApkSignatureHash) {
					App.UnityWrap.Debug.LogError("signatureHash Is Invalid");
					return true;
				}
			}
			return false;
		}
	}
}
