/*
 * Manual test harness for AssetLoader. Start registers a zip and a raw asset definition with the
 * shared AssetDownloader, keyed by path. Buttons then load the raw texture into all four quads,
 * load a different named file from the zip into each quad, or clear everything the loader holds.
 * Each load gets its own success callback bound to its quad and an error callback that only logs.
 */
using System;
using System.IO;
using UnityEngine;
using Sy;

public class TestAssetLoader : MonoBehaviour
{
	public GameObject Quad_1;
	public GameObject Quad_2;
	public GameObject Quad_3;
	public GameObject Quad_4;
	
	private string assetZip = "subfolder1/zip";
	private string assetRaw = "subfolder2/raw";
	private string zip1 = "app_icon.png";
	private string zip2 = "big_icon.png";
	private string zip3 = "button_category.png";
	private string zip4 = "button_stamp.png";
	
	void Start ()
	{
		AssetDefinition assetZipDef = new AssetDefinition ();
		assetZipDef.Path = assetZip;
		assetZipDef.Url = "http://static.dev.example/Archive.zip";
		assetZipDef.Checksum = "fa42440f14cdfa24a225240d03c29601";
		assetZipDef.Size = 58229;
		assetZipDef.AssetType = AssetType.Zip;
		
		AssetDefinition assetRawDef = new AssetDefinition ();
		assetRawDef.Path = assetRaw;
		assetRawDef.Url = "http://static.dev.example/Image.png";
		assetRawDef.Checksum = "870935c5edd4ed2970d9279fcf6cf8aa";
		assetRawDef.Size = 136226;
		assetRawDef.AssetType = AssetType.Raw;

		AssetDownloader.Instance.MaxSimultaneousDownloadCount = 3;
		AssetDownloader.Instance.AssetDefinitions.Add (assetZipDef.Path, assetZipDef);
		AssetDownloader.Instance.AssetDefinitions.Add (assetRawDef.Path, assetRawDef);
	}
	
	void OnGUI ()
	{
		if (GUI.Button (new Rect (10, 10, 200, 50), "LOAD RAW")) {	
			// Raw loads pass null where the zip loads below pass a file name such as app_icon.png,
			// picking one file out of the archive.
			AssetLoader.Instance.Load (Quad_1, assetRaw, null, typeof (Texture), OnLoad (Quad_1), OnError ());			
			AssetLoader.Instance.Load (Quad_2, assetRaw, null, typeof (Texture), OnLoad (Quad_2), OnError ());			
			AssetLoader.Instance.Load (Quad_3, assetRaw, null, typeof (Texture), OnLoad (Quad_3), OnError ());			
			AssetLoader.Instance.Load (Quad_4, assetRaw, null, typeof (Texture), OnLoad (Quad_4), OnError ());				
		}
		
		if (GUI.Button (new Rect (10, 70, 200, 50), "LOAD ZIP")) {		
			AssetLoader.Instance.Load (Quad_1, assetZip, zip1, typeof (Texture), OnLoad (Quad_1), OnError ());			
			AssetLoader.Instance.Load (Quad_2, assetZip, zip2, typeof (Texture), OnLoad (Quad_2), OnError ());			
			AssetLoader.Instance.Load (Quad_3, assetZip, zip3, typeof (Texture), OnLoad (Quad_3), OnError ());			
			AssetLoader.Instance.Load (Quad_4, assetZip, zip4, typeof (Texture), OnLoad (Quad_4), OnError ());
		}
		
		if (GUI.Button (new Rect (10, 190, 200, 50), "CLEAR ALL")) {
			AssetLoader.Instance.ClearAll ();
		}
	}
	
	static Action cys;
	
	/// <summary>
	/// Returns a closure that captures quad, so each Load call writes to its own quad; results that
	/// are not a Texture are ignored.
	/// </summary>
	private Action<object> OnLoad(GameObject quad){
		return delegate(object t) {
			if (t is Texture) {
				quad.renderer.material.mainTexture = t as Texture;
			}
		};
	}

	/// <summary>
	/// A fresh delegate per call that only logs, so a failure leaves the quad's current texture
	/// unchanged.
	/// </summary>
	private Action OnError(){
		return delegate() {
			Debug.Log("Error");
		};
	}
	
}
