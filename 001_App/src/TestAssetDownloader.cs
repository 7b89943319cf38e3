/*
 * Manual test harness for AssetDownloader. Start registers one zip and one raw asset definition,
 * keyed by path, and caps downloads at three at a time. On-screen buttons then download either
 * asset, bump every definition's Version, or delete the cache. Disabling the object aborts the
 * downloader's threads.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Sy;

public class TestAssetDownloader : MonoBehaviour
{
	public GameObject target;

	private string assetZip = "Stamp";
	private string assetRaw = "subfolder2/raw";
	private string fileName = "01.png";

	void Start ()
	{
		AssetDefinition assetZipDef = new AssetDefinition ();
		assetZipDef.Path = assetZip;
		assetZipDef.Url = "http://cdn.example/v5/%40noop/bkrsn/assetbundle/common/Stamp.zip";
		assetZipDef.Checksum = "41e071611f4ef39e604b6badd7868d2d";
		assetZipDef.Size = 58229;
		assetZipDef.AssetType = AssetType.Zip;

		AssetDefinition assetRawDef = new AssetDefinition ();
		assetRawDef.Path = assetRaw;
		assetRawDef.Url = "http://static.dev.example/Image.png";
		assetRawDef.Checksum = "870935c5edd4ed2970d9279fcf6cf8aa";
		assetRawDef.Size = 136226;
		assetRawDef.AssetType = AssetType.Raw;

		AssetDownloader.Instance.MaxSimultaneousDownloadCount = 3;
		// Entries are keyed by Path, and the Download calls below look assets up by the same path
		// strings.
		AssetDownloader.Instance.AssetDefinitions.Add (assetZipDef.Path, assetZipDef);
		AssetDownloader.Instance.AssetDefinitions.Add (assetRawDef.Path, assetRawDef);
	}

	void OnGUI ()
	{
		if (GUI.Button (new Rect (10, 10, 200, 50), "DOWNLOAD ZIP")) {
			AssetDownloader.Instance.Download (assetZip);
		}

		if (GUI.Button (new Rect (10, 70, 200, 50), "DOWNLOAD RAW")) {
			AssetDownloader.Instance.Download (assetRaw);
		}
		
		if (GUI.Button (new Rect (10, 130, 200, 50), "INCREASE VERSION")) {
			foreach (KeyValuePair<string, AssetDefinition> kvp in AssetDownloader.Instance.AssetDefinitions) {
				// Bumps every registered definition, including any added by other code on the
				// shared downloader.
				kvp.Value.Version ++;
			}
		}
		
		if (GUI.Button (new Rect (10, 190, 200, 50), "DELETE CACHE")) {
			AssetDownloader.Instance.DeleteCache ();
		}
		
		fileName = GUI.TextField (new Rect (10, 250, 200, 50), fileName);
	}

	void OnDisable ()
	{
		AssetDownloader.Instance.AbortThreadList ();
	}
}
