/*
 * Loads tab-separated key/value text into a lazily created singleton once and looks values up by
 * key.
 */
using System;
using System.Collections;
using UnityEngine;
using Sy;

namespace Sy {
public class SyText {
	private static SyText instance;
	private Hashtable textTable;

	public static SyText GetInstance()
	{
		if (instance == null) {
			instance = new SyText();
			instance.LoadData();
		}
		return instance;
	}

	public bool LoadData()
	{
		if (textTable == null)
			textTable = new Hashtable();

		textTable.Clear();

		{
			string filepath = "Config/Text";
			var asset = (TextAsset)Resources.Load(filepath, typeof(TextAsset));

			// The bundled Resources asset only decides whether loading goes ahead. The lines
			// actually parsed come from SyConfig.GetTextResource for the same path.
			if (asset == null)
				return false;

			var servertext = SyConfig.GetInstance().GetTextResource(filepath);
			using (var reader = new System.IO.StringReader(servertext)) {
				string line;
				while ((line = reader.ReadLine()) != null)	//一行ずつ読み込み
				{
					//タブで分割
					var row = line.Split('\t');
					// Only lines with exactly one tab are kept, so "title\tHello" maps title to
					// Hello, while lines with no tab or extra tabs are skipped. A repeated key
					// makes Hashtable.Add throw.
					if (null != row && row.Length == 2) {
						textTable.Add(row[0], row[1]);
					}
				}
				reader.Close();
			}
		}

		return true;
	}

	public string GetValue(string key)
	{
		string value = null;

		if (key != null && textTable != null && textTable.ContainsKey(key))
			value = (string)textTable[key];

		// Null for a null or unknown key, and also when loading stopped early.
		return value;
	}
	
	public static string Get(string key)
	{
		if(instance == null) GetInstance();
		return instance.GetValue(key);
	}
}
}
