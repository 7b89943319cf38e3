/*
 * Helper types. SsDebugLog takes log calls and does nothing with them. SsEncoding converts text
 * between Shift-JIS and UTF-8. SsTimer measures milliseconds from one shared static start time.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// All methods are empty, so calls and their arguments are discarded.
/// </summary>
public static class SsDebugLog
{
    public static void Close()
    {
    }
	public static void Printf(string format, params object[] objs)
	{
	}

	public static void Print(string str)
	{
	}

	public static void PrintLn(string str)
	{
	}
}

public static class SsEncoding
{
	public static Encoding SJIS 
	{
		// Code page 932 is Windows Shift-JIS.
		get { return Encoding.GetEncoding(932); }
	}

	public static Encoding UTF8
	{
		get { return Encoding.GetEncoding("utf-8"); }
	}

	/// <summary>
	/// Encodes with srcEnc, converts the bytes, then decodes with dstEnc. Because the result is
	/// again a .NET string, the visible effect is a round trip in which characters an encoding
	/// cannot represent come back as its replacement.
	/// </summary>
	public static string ConvertTo(Encoding srcEnc, Encoding dstEnc, string srcStr)
	{
		byte [] srcBuf = srcEnc.GetBytes(srcStr);
		byte [] buf = Encoding.Convert(srcEnc, dstEnc, srcBuf);
		char [] chars = new char[dstEnc.GetCharCount(buf, 0, buf.Length)];
		dstEnc.GetChars(buf, 0, buf.Length, chars, 0);
		return new string(chars);
	}
}


public class SsTimer
{
    /// <summary>
    /// Shared by every caller. A StartTimer call restarts timing for all, and before any call it is
    /// 0, so times count from startup.
    /// </summary>
    private static float _startTime;

    public SsTimer()
    { }

    // 開始
    public static void StartTimer()
    {
        _startTime = Time.realtimeSinceStartup;
    }

    // 終了、コンソールにログを表示
    public static void EndTimer(string label)
    {
        // Seconds are turned into milliseconds. For example, 0.0123 s logs "label: 12.3000msec".
        // The start is not reset, so later calls keep measuring from the same start.
        float endTime = (Time.realtimeSinceStartup - _startTime) * 1000;
        Debug.Log(label + ": " + endTime.ToString("F4") + "msec");
    }

    // 開始からの経過時間を返す
    public static float ElapsedTime()
    {
        float endTime = (Time.realtimeSinceStartup - _startTime) * 1000;
        return endTime;
    }
}
