/*
 * Works out the app's storage folders once, in the static constructor, and creates any that are
 * missing; later code reads them through static properties. The document folder is the persistent
 * data path on devices and a folder under the working directory in the editor. The library,
 * caches, contents and music folders are derived from it by path arithmetic. The helpers build
 * file URLs, map a URL to a path under the caches folder, choose a resource location depending on
 * whether a contents file exists, and append lines to a log file in the caches folder.
 */
using UnityEngine;
using System;
using System.IO;
using App.UnityWrap;

using Debug = UnityEngine.Debug;

namespace App.Util
{
	public class FileUtility
	{
		public FileUtility ()
		{
		}

		// ---------------------------------------------

		private static string _documentFolder;
		private static string _libraryFolder;
		private static string _applicationFolder;
		private static string _cachesFolder;
		private static string _contentsFolder;
		private static string _musicFolder;
		/// <summary>
		/// Runs once, before the first use of any static member. The regex below strips the last
		/// folder, so "/x/Documents/" gives "/x/Library/", then "/x/Library/Caches/" and
		/// "/x/Library/Application Support/Contents/".
		/// </summary>
		static FileUtility()
		{
			if(!Application.isEditor) {
				_documentFolder = Application.persistentDataPath + "/";
			} else {
				_documentFolder = Directory.GetCurrentDirectory() + "/AppData/Documents/";
			}
			
			//_documentFolder → /var/mobile/Applications/627184F5-25A7-4961-AFCB-F268BECD84A1/Documents/
			//↓
			//_libraryFolder  → /var/mobile/Applications/627184F5-25A7-4961-AFCB-F268BECD84A1/Library/
			_libraryFolder = System.Text.RegularExpressions.Regex.Replace(_documentFolder, "[^/]+/$", string.Empty) + "Library/";
			_applicationFolder = _libraryFolder + "Application Support/";
			_cachesFolder = _libraryFolder + "Caches/";
			_contentsFolder = _applicationFolder + "Contents/";
			_musicFolder = _applicationFolder + "Music/";
			
			if(! Directory.Exists(_documentFolder)) {
				Directory.CreateDirectory(_documentFolder);
			}

			if(! Directory.Exists(_libraryFolder)) {
				Directory.CreateDirectory(_libraryFolder);
			}

			if(! Directory.Exists(_cachesFolder)) {
				Directory.CreateDirectory(_cachesFolder);
			}
			// Creating the contents folder also creates Application Support, since CreateDirectory
			// makes any missing parent folders.
			if(! Directory.Exists(_contentsFolder)) {
				Directory.CreateDirectory(_contentsFolder);
			}
			if(! Directory.Exists(_musicFolder)) {
				Directory.CreateDirectory(_musicFolder);
			}
		}

		public static string documentFolder {
			get {
				return _documentFolder;
			}
		}
		
		public static string libraryFolder {
			get {
				return _libraryFolder;
			}
		}
		public static string cachesFolder {
			get {
				return _cachesFolder;
			}
		}
		public static string contentsFolder {
			get {
				return _contentsFolder;
			}
		}
		public static string musicFolder {
			get {
				return _musicFolder;
			}
		}

		// （マルチプラッホーム向けではない） path → url
		public static string URLFromFilePath(string path)
		{
			// Only spaces are escaped; every other character goes into the URL unchanged.
			string url = "file://" + path;
			
			// URL 上の半角空白文字 - %20
			url = url.Replace (" " , "%20");
			
			return url;
		}
		
		// URL →  キャッシュ file path
		public static string CachedFilePathForURL(string url)
		{
			// ドメイン名を削除 - この辺はフォーマットがちゃんと決まっているらしい （"http://" + domainName + "/~"）
			string filename = WWW.UnEscapeURL(System.Text.RegularExpressions.Regex.Replace(url, @"^[^:]+:///?(.+?)(\?[^#]*)?(#.*)?$", "$1"));
			
			return cachesFolder + filename;
		}
		
		/// <summary>
		/// リソースファイルのURLを生成する
		/// </summary>
		/// <returns>リソースファイルのURL</returns>
		/// <param name="dir">ディレクトリ名(URL)</param>
		/// <param name="fileName">ファイル名</param>
		/// <param name="suffix">ファイルサフィックス(デフォルトは"")</param>
		/// <param name="extension">拡張子(デフォルトは"")</param>
		public static string ResourceURL(string dir, string fileName, string suffix = "", string extension = "")
		{
			string path;
			// A copy under the contents folder takes priority; otherwise the bundled streaming
			// assets are used, which sit under Raw outside the editor.
			if (ExistsContentsFile(dir, fileName, suffix, extension))
			{
				path = GetContentsPath() + dir;
			}
			else
			{
				if (Application.isEditor)
				{
					path = Application.dataPath  + "/StreamingAssets/" + dir;
				}
				else
				{
					path = Application.dataPath + "/Raw/" + dir;
				}
			}
			App.UnityWrap.Debug.SaveLog("ResourceURL path:" + path);
			return URLFromFilePath(string.Format(@"{0}/{1}{2}.{3}", path, fileName, suffix, extension));
		}
		
		public static string GetContentsPath ()
		{
			string path;
			if (Application.isEditor) {
				path = Application.dataPath + "/Editor/Contents/";
			} else {
				path = contentsFolder;
			}
			return path;
		}
		
		// Contents フォルダにファイルがあるか確認する
		public static bool ExistsContentsFile(string dir, string fileName, string suffix = "", string extension = "png")
		{
			// Builds the same layout that ResourceURL uses, so both look at the same file; here
			// the extension defaults to png.
			string tmp = string.Format(@"{0}{1}/{2}{3}.{4}", GetContentsPath(), dir, fileName, suffix, extension);
			return File.Exists(tmp);
		}
		
		
		public static void WriteToLog(string logText)
		{
			// OpenOrCreate together with a seek to the end appends to log.txt, creating the file
			// on first use.
			using (FileStream fs = new FileStream(_cachesFolder + "log.txt", FileMode.OpenOrCreate)) {
				fs.Seek(0, SeekOrigin.End);
				byte[] b = System.Text.Encoding.UTF8.GetBytes(logText + "\n");
				fs.Write(b, 0, b.Length);
				fs.Close();
			}
		}



	}
}
