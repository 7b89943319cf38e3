// Stand-in for Unity's Android bridge: there is no JVM behind it. java.util.Locale answers from the machine's
// culture; every other call is logged and answers the default value.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		readonly CultureInfo locale;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		internal AndroidJavaObject(string className, CultureInfo locale)
		{
			this.className = className;
			this.locale = locale;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (locale != null) {
				string answer = null;
				string[] parts = locale.Name.Split('-');
				string region = parts.Length > 1 ? parts[parts.Length - 1] : "";
				if (methodName == "getLanguage")
					answer = locale.TwoLetterISOLanguageName;
				else if (methodName == "getCountry")
					answer = region;
				else if (methodName == "toString")
					answer = region.Length > 0 ? locale.TwoLetterISOLanguageName + "_" + region : locale.TwoLetterISOLanguageName;
				if (answer != null && typeof(T) == typeof(string))
					return (T)(object)answer;
			}
			Debug.Log("AndroidJavaObject(" + className + ")." + methodName + ": no JVM");
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaObject(" + className + ")." + methodName + ": no JVM");
		}

		public T Get<T>(string fieldName)
		{
			Debug.Log("AndroidJavaObject(" + className + ")." + fieldName + ": no JVM");
			return default(T);
		}

		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}

		public IntPtr GetRawClass()
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			// Only Locale.getDefault answers here, with an object backed by the machine's culture:
			// with en-US, its getLanguage, getCountry and toString give en, US and en_US, where on
			// Android these calls reach Java.
			if (className == "java.util.Locale" && methodName == "getDefault" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("java.util.Locale", CultureInfo.CurrentCulture);
			Debug.Log("AndroidJavaClass(" + className + ")." + methodName + ": no JVM");
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass(" + className + ")." + methodName + ": no JVM");
		}

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("AndroidJavaClass(" + className + ")." + fieldName + ": no JVM");
			return default(T);
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// JNI calls and method lookups give a zero pointer here instead of a Java reference or a
		/// method id.
		/// </summary>
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return IntPtr.Zero;
		}
	}

	public struct jvalue
	{
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			return IntPtr.Zero;
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return new jvalue[args.Length];
		}
	}
}
