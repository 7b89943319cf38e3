// Stand-in for SpriteStudio's animation asset: its frames (played at FPS from frame 0 to EndFrame), its parts and
// the materials of its images.
using System.Collections.Generic;
using UnityEngine;

public enum SsAnimePlayDirection
{
	Forward,
	Reverse,
}

public class SsPartRes
{
	public string Name;
}

public class SsAnimation : ScriptableObject
{
	public int FPS = 30;
	public int EndFrame;
	public SsPartRes[] PartList = new SsPartRes[0];
	public Material[] Materials = new Material[0];
}

public class SsAssetDatabase : ScriptableObject
{
	public List<SsAnimation> animeList = new List<SsAnimation>();
}
