/*
 * Pulls records out of a marked sheet. The first "●" cell, scanning rows top to bottom and each
 * row left to right, is the root; bracketed cells such as "[hp]" to its right in that row select
 * the columns, and rows whose cell under the root is "●" are the records, starting with the root's
 * own row, which serves as the header. ParseTable returns the selected cells per record and
 * ParseHash keys them by header text. LoadFromTxt and AsClassFromTxt skip the header record and
 * write each column into a field of T with the Meta converter.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

public class FmtCsv {
    /// <summary>
    /// Binds a header text, brackets included as in "[hp]", to the public field named vname and the
    /// converter that writes it.
    /// </summary>
    public struct Meta {
        public string clmn;
        public string vname;
        public StoV s2v;
        public Meta(string clmn, string vname, StoV s2v) { this.clmn = clmn; this.vname = vname; this.s2v = s2v; }
    }
    public delegate bool StoV(object dst, FieldInfo fi, string src); // String to Value

    static private bool FindRoot(ref XYs32 dst, string[,] src, string key) {
        // The root is stored as (column, row); when no cell matches it stays (-1, -1).
        dst = new XYs32(-1, -1);
        for (int y = 0; y < src.GetLength(0); y++) {
            for (int x = 0; x < src.GetLength(1); x++) {
                if (src[y, x] == key) {
                    dst = new XYs32(x, y);
                    return true;
                }
            }
        }
        return false;
    }

    static private int[] EnumEnableCullum(string[,] src, ref XYs32 org) {
        List<int> lst = new List<int>();
        int y = org.y;
        for (int x = org.x + 1; x < src.GetLength(1); x++) {
            // Only the root's row is searched, from the column after the root; a cell matches when
            // it starts with [ and ends with ], so "[]" counts too.
            Regex re = new Regex(@"^\[.*\]$");
            if (re.IsMatch(src[y, x])) { lst.Add(x); }
        }
        return lst.ToArray();
    }

    static private int[] EnumEnableRecord(string[,] src, ref XYs32 org) {
        List<int> lst = new List<int>();
        // The search starts at the root row itself, so the header is always the first record; rows
        // above the root are never read.
        for (int y = org.y; y < src.GetLength(0); y++) { if (src[y, org.x] == "●") { lst.Add(y); } }
        return lst.ToArray();
    }

    static public bool LoadFromStr(out string[][] dst, string txt) {
        dst = null;
        // Option 2 pads short rows with empty strings, so no cell is null when compared or
        // matched.
        string[,] src; Csv.Parse( out src, txt, 2 );
        if (null == src) { return false; }
        return ParseTable(out dst, src);
    }

    static public bool Load(out string[][] dst, string pathCsv) {
        dst = null;
        string strTxt;
        if (!etk_Text.In(out strTxt, pathCsv)) { return false; }

        return LoadFromStr( out dst, strTxt );
    }

    static public bool LoadFromStr(out Dictionary<string, string>[] dst, string txt) {
        dst = null;
        string[,] src;
        Csv.Parse( out src, txt, 2 );
        if (null == src) { return false; }
        return ParseHash(out dst, src);
    }

    static public bool Load(out Dictionary<string, string>[] dst, string pathCsv) {
        dst = null;
        string strTxt;
        if (!etk_Text.In(out strTxt, pathCsv)) { return false; }

        return LoadFromStr(out dst, strTxt);
    }

    static public bool ParseTable(out string[][] dst, string[,] src) {
        dst = null;
        XYs32 org = new XYs32();
        if (!FindRoot(ref org, src, "●")) { return false; }

        int[] clmns = EnumEnableCullum(src, ref org);
        int[] recs = EnumEnableRecord(src, ref org);

        // Example: row 0 is "●","[id]","memo","[hp]" and row 1 is "●","1","x","10"; the root is
        // column 0, columns 1 and 3 and records 0 and 1 are chosen, giving
        // [["[id]","[hp]"],["1","10"]].
        dst = JagAry.New<string>(recs.Length, clmns.Length);

        int i = 0;
        foreach (int y in recs) {
            string[] hash = dst[i++];
            for (int j = 0; j < clmns.Length; j++) { hash[j] = src[y, clmns[j]]; }
        }
        return true;
    }

    static public bool ParseHash(out Dictionary<string, string>[] dst, string[,] src) {
        dst = null;
        XYs32 org = new XYs32();
        if (!FindRoot(ref org, src, "●")) { return false; }

        int[] clmns = EnumEnableCullum(src, ref org);
        int[] recs = EnumEnableRecord(src, ref org);

        dst = Ary.New<Dictionary<string, string>>(recs.Length);

        int i = 0;
        foreach (int y in recs) {
            Dictionary<string, string> hash = dst[i++];
            for (int j = 0; j < clmns.Length; j++) {
                int x = clmns[j];
                // Keys are taken from the header row, brackets included, e.g. "[hp]"; a repeated header
                // keeps only the last value.
                hash[src[org.y, x]] = src[y, x];
            }
        }
        return true;
    }

    static public bool StoSTR(object dst, FieldInfo fi, string src) { fi.SetValue(dst, src); return true; }
    /// <summary>
    /// int.Parse and the other parsers throw on text that is not a number, and the exception passes
    /// out through the Load call.
    /// </summary>
    static public bool StoS32(object dst, FieldInfo fi, string src) { fi.SetValue(dst, int.Parse(src)); return true; }
    static public bool StoU32(object dst, FieldInfo fi, string src) { fi.SetValue(dst, uint.Parse(src)); return true; }
    static public bool StoF32(object dst, FieldInfo fi, string src) { fi.SetValue(dst, float.Parse(src)); return true; }

    static public T[] Load<T>(Meta[] mts, string pathCsv) {
        string txt;
        if (!etk_Text.In(out txt,pathCsv)) { return null; }
        return LoadFromTxt<T>( mts, txt );
    }

    static public T[] LoadFromTxt<T>(Meta[] mts, string txt) {
        Dictionary<string, string>[] hashes;
        if (!LoadFromStr( out hashes, txt ) ) { return null; }

        // A successful parse always has the header record, so the length is never negative; a
        // sheet with only the header gives an empty array.
        T[] dst = new T[hashes.Length - 1];
        int c = 0;
        Type tp = typeof(T);
        for (int i = 1; i < hashes.Length; i++) {
            Dictionary<string, string> hash = hashes[i];
            // For a struct T the element is boxed here, so SetValue changes the boxed copy, and
            // the unboxing below stores it back.
            Object obj = dst[c];
            for (int j = 0; j < mts.Length; j++) {
                // GetField without flags finds only public fields; a header named in Meta but
                // absent from the sheet makes the lookup below throw KeyNotFoundException.
                FieldInfo fi = tp.GetField(mts[j].vname);
                mts[j].s2v(obj, fi, hash[mts[j].clmn]);
            }
            dst[c++] = (T)obj;
        }
        return dst;
    }

    static public T[] AsClassFromTxt<T>(Meta[] mts, string txt) where T : new() {
        Dictionary<string, string>[] hashes;
        if (!LoadFromStr( out hashes, txt ) ) { return null; }

        T[] dst = new T[hashes.Length - 1];
        int c = 0;
        Type tp = typeof(T);
        for (int i = 1; i < hashes.Length; i++) {
            Dictionary<string, string> hash = hashes[i];
            // Each record gets its own new instance before its fields are set.
            dst[c] = new T();
            Object obj = dst[c];
            for (int j = 0; j < mts.Length; j++) {
                FieldInfo fi = tp.GetField(mts[j].vname);
                mts[j].s2v(obj, fi, hash[mts[j].clmn]);
            }
            dst[c++] = (T)obj;
        }
        return dst;
    }

    static public T[] AsClass<T>(Meta[] mts, string pathCsv) where T : new() {
        string txt;
        if (!etk_Text.In(out txt, pathCsv)) { return null; }
        return AsClassFromTxt<T>( mts, txt );
    }
}
