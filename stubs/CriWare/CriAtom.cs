// Stand-in for CRIWARE ADX2's CriAtom: holds the registered cue sheets. No ACB file is decoded, so a sheet's
// ACB lists no cues.
using System.Collections.Generic;
using UnityEngine;

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public string awbFile;
	public CriAtomExAcb acb;
}

public class CriAtomExAcb
{
	readonly CriAtomEx.CueInfo[] cueInfos = new CriAtomEx.CueInfo[0];

	public CriAtomEx.CueInfo[] GetCueInfoList()
	{
		return cueInfos;
	}
}

public static class CriAtomEx
{
	public struct CueInfo
	{
		public string name;
	}
}

public class CriAtom : MonoBehaviour
{
	static CriAtom instance;

	public string acfFile;

	readonly List<CriAtomCueSheet> cueSheets = new List<CriAtomCueSheet>();

	void Awake()
	{
		instance = this;
	}

	public CriAtomCueSheet AddCueSheetInternal(string name, string acbFile, string awbFile, object binder)
	{
		var sheet = new CriAtomCueSheet();
		sheet.name = name;
		sheet.acbFile = acbFile;
		sheet.awbFile = awbFile;
		// binder is ignored here, whereas CRIWARE loads the ACB and AWB through it at this point.
		sheet.acb = new CriAtomExAcb();
		RemoveCueSheetInternal(name);
		cueSheets.Add(sheet);
		return sheet;
	}

	public CriAtomCueSheet GetCueSheetInternal(string name)
	{
		return cueSheets.Find(sheet => sheet.name == name);
	}

	public void RemoveCueSheetInternal(string name)
	{
		cueSheets.RemoveAll(sheet => sheet.name == name);
	}

	public static CriAtomExAcb GetAcb(string cueSheetName)
	{
		if (instance == null) {
			return null;
		}
		CriAtomCueSheet sheet = instance.GetCueSheetInternal(cueSheetName);
		return sheet == null ? null : sheet.acb;
	}
}
