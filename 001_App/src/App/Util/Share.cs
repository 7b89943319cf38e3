using System;
using UnityEngine;

namespace App.Util
{
/// <summary>
/// ソーシャルメディアへの共有
/// </summary>
public class Share
{

    /// <summary>
    /// Facebook に投稿する
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="text">タイトル</param>
    public static void Facebook(string url, string text)
    {
        // The url is inserted as given, so it must already be usable as a query value; only the
        // title is escaped.
        string spec = string.Format("https://www.facebook.com/sharer.php?u={0}&t={1}", url, Uri.EscapeUriString(text));
        // Hands the link to the OS, which opens the browser or app; nothing is returned.
        Application.OpenURL(spec);
    }

    /// <summary>
    /// Twitter に投稿する
    /// </summary>
    /// <param name="url">URL</param>
    /// <param name="text">タイトル</param>
    public static void Twitter(string url, string text)
    {
        string spec = string.Format("https://twitter.com/intent/tweet?url={0}&text={1}", url, Uri.EscapeUriString(text));
        Application.OpenURL(spec);
    }

    /// <summary>
    /// LINE に投稿する
    /// </summary>
    /// <param name="text">本文</param>
    public static void LINE(string text)
    {
        // The whole message travels in the path, so the escaped text is the only content.
        string spec = string.Format("http://line.naver.jp/R/msg/text/{0}", Uri.EscapeUriString(text));
        Application.OpenURL(spec);
    }
    
    /// <summary>
    /// Mail に投稿する
    /// </summary>
    /// <param name="subject">件名</param>
    /// <param name="body">本文</param>
    public static void Mail(string subject, string body)
    {
        // No recipient is set, so the mail app asks the user for one.
        string spec = string.Format("mailto:?subject={0}&body={1}", Uri.EscapeUriString(subject),Uri.EscapeUriString(body));
        Application.OpenURL(spec);
    }
}

}
