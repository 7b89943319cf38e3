/*
 * Serializable record of an image: its path, texture, per-shader materials and size. A shared 8×8
 * instance marks an invalid image.
 */
using UnityEngine;
using System;

[Serializable]
public class SsImageFile
{
	public string   	path;
	public Texture2D 	texture;
	public Material []	materials;
	public int			width;
	public int			height;
	public int			bpp;

	public static SsImageFile invalidInstance;

	public SsImageFile()
	{
	}

	/// <summary>
	/// Runs once before first use of the type. The invalid instance has no texture or materials, so
	/// GetMaterial on it returns null.
	/// </summary>
	static SsImageFile()
	{
		invalidInstance = new SsImageFile();
		invalidInstance.path = "INVALID";
		invalidInstance.width = 8;
		invalidInstance.height = 8;
		invalidInstance.bpp = 8;
    }

	public Material GetMaterial(SsShaderType t)
	{
		if (materials == null) return null;
		// The shader type maps to a slot in materials. A slot past the end gives null instead of
		// an error.
		int idx = SsShaderManager.ToSerial(t);
		if (idx >= materials.Length) return null;
		return materials[idx];
	}

}
