/*
 * Reads CSV text into rows of string fields. CsvToArrayList2 scans the text once into an ArrayList
 * of per-row ArrayLists. The ArrayList Parse turns any exception from that scan into null or
 * false, and the jagged and rectangular overloads reshape its result, sizing rows with MaxCullum
 * and padding them by lvOpt. Each Load reads a file with etk_Text.In and passes the text to the
 * matching Parse.
 */
using System.Collections;
using System;

// 行を要素数が可変の配列、全体をその配列とした可変の２次元配列として読み込みます。
// つまり読み込んだ行で要素数が違っても、そのままデータとして扱います。

// 「”」（ダブルクォーテーション）を「""」と２つ重ねると引用符を１つ表示します。

public class Csv {
    public Csv() { }

    public static bool Parse(out ArrayList dst, string src) {
        dst = null;
        // An unmatched opening quote throws ApplicationException inside the scanner; it ends here
        // as null and false instead of reaching the caller.
        try { dst = CsvToArrayList2( src ); } catch {
            dst = null;
        }
        return ( dst != null );
    }

    public static bool Load(out ArrayList dst, string pathCsv) {
        dst = null;
        string strCsv;
        if ( !etk_Text.In( out strCsv, pathCsv ) ) { return false; }

        return Parse( out dst, strCsv );
    }

    public static ArrayList Parse(string src) {
        ArrayList dst;
        Parse( out dst, src );
        return dst;
    }

    public static ArrayList Load(string pathCsv) {
        ArrayList dst;
        Load( out dst, pathCsv );
        return dst;
    }

    // 行を配列、全体を２次元配列として読み込みます。
    // つまり行と列を指定して１つのデータを取り出します。
    // opt=0:列の数は行で違っても構わない。
    // opt=1:列の最大値に揃える。
    // opt=2:要素がない部分を空文字列で埋める。

    public static bool Load(out string[][] dst,string pathCsv,int lvOpt=0){
        dst=null;
        string strTxt;
        if(!etk_Text.In(out strTxt,pathCsv)){return false;}
        return Parse(out dst,strTxt,lvOpt);
    }

    public static bool Parse(out string[][] dst,string src,int lvOpt=0){
        dst=null;
        ArrayList aryRow=Parse(src);
        if(aryRow==null){return false;}
        int lim=MaxCullum(aryRow);
        dst=new string[aryRow.Count][];
        for (int y=0;y<aryRow.Count;y++){
            ArrayList aryCullum=(ArrayList)aryRow[y];
            // Example with rows "a,b" and "c": lvOpt 0 gives row lengths 2 and 1, lvOpt 1 gives
            // ["c", null], and lvOpt 2 or more gives ["c", ""].
            int xmax=(0<lvOpt)?lim:aryCullum.Count;
            dst[y]=new string[xmax];
            for (int x=0;x<aryCullum.Count;x++){
                dst[y][x]=(string)aryCullum[x];
            }
            if(1<lvOpt){
                for(int x=aryCullum.Count;x<xmax;x++){
                    dst[y][x]=string.Empty;
                }
            }
        }
        return true;
    }

    // 行を２次元配列として読み込みます。
    // 行と列を指定して１つのデータを取り出します。

    public static bool Load(out string[,] dst,string pathCsv,int lvOpt=1){
        dst=null;
        string strTxt;
        if(!etk_Text.In(out strTxt,pathCsv)){return false;}
        return Parse(out dst,strTxt,lvOpt);
    }

    public static bool Parse(out string[,] dst,string txt,int lvOpt=1){
        // A rectangular array is always as wide as the longest row, so option 0 acts like 1 here;
        // at 1 the padded cells stay null.
        lvOpt=Math.Max(lvOpt,1);
        dst=null;
        ArrayList aryRow=Parse(txt);
        if(aryRow==null){return false;}
        int ymax=aryRow.Count;
        // １行目の要素数でなく、要素が最大の行に合わせ為必要な要素数を得る
        int xmax=MaxCullum(aryRow);
        dst=new string[ymax,xmax];
        for (int y=0;y<ymax;y++){
            ArrayList aryCullum=(ArrayList)aryRow[y];
            for (int x=0;x<aryCullum.Count;x++) {
                dst[y,x]=(string)aryCullum[x];
            }
            if(1<lvOpt){
                for(int x=aryCullum.Count;x<xmax;x++){
                    dst[y,x]=string.Empty;
                }
            }
        }
        return true;
    }

    public static int MaxCullum(ArrayList src){
        int max=0;
        // Returns 0 for an empty list; each element must be an ArrayList or the foreach cast
        // throws.
        foreach(ArrayList aryCullum in src){
           max=Math.Max(max,aryCullum.Count);
        }
        return max;
    }

    static ArrayList CsvToArrayList2(string csvTxt) {
        string txt = String.Copy( csvTxt );
        txt = txt.Trim( '\r', '\n' );	// 先頭と最後の改行は削除
        ArrayList aryRowSearv = new ArrayList();
        ArrayList aryCullumSearv = new ArrayList();
        int txtLeng=txt.Length;
        int idx1=0;
        int idx2=0;
        string col=string.Empty;
        while(true) {
            // Leading spaces and tabs of every field are skipped, also before an opening quote.
            while(idx1<txtLeng && (txt[idx1]==' ' || txt[idx1]=='\t') ){ idx1++; }
            if(idx1<txtLeng && txt[idx1]=='"') {
                // クォートで始まる文字列なら、エスケープを考慮して抜き出し
                idx2=idx1;
                while(true){
                    // IndexOf searches across newlines, so a quoted field may span several lines
                    // and keeps them in its text.
                    idx2=txt.IndexOf('"',idx2+1);
                    if(idx2<0){ throw new ApplicationException( "\"が不正"); }
                    if(idx2+1==txtLeng || txt[idx2+1]!='"'){ break; }
                    // A doubled quote is an escape; stepping past its second half lets the next
                    // search start after the pair.
                    idx2++;
                }
                // 囲いのクォートを除去して「""」を「"」として列の文字列とする
                col=txt.Substring(idx1,idx2-idx1+1);
                col=col.Substring(1,col.Length-2).Replace("\"\"","\"");
                idx2++;
                // Anything between the closing quote and the next comma or newline is dropped,
                // e.g. "a""b" x,c gives the fields a"b and c.
                while( idx2<txtLeng && (txt[idx2]!=',' && txt[idx2]!='\n')){ idx2++; }
            } else{
                // クォートがないので、次の「,」か「\n」までを１つの列の文字列とする
                idx2=idx1;
                // A row ends only at \n; the \r of a CRLF line stays in the field and is removed
                // by the TrimEnd below.
                while( idx2<txtLeng && (txt[idx2]!=',' && txt[idx2]!='\n')){ idx2++; }
                col=txt.Substring(idx1,idx2-idx1);
                // 右端のスペースなどを除去する
                col=col.TrimEnd();
            }
            aryCullumSearv.Add( col );
            
            // Empty text still yields one row holding one empty string, and a blank line in the
            // middle yields a row with a single empty field.
            if(idx2>=txtLeng || txt[idx2]=='\n'){
                aryCullumSearv.TrimToSize();
                aryRowSearv.Add(aryCullumSearv);
                aryCullumSearv=new ArrayList(aryCullumSearv.Count);
                // 最終行の処理
                if(idx2>=txtLeng){break;}        
                }
            idx1=idx2+1;
        }
        aryRowSearv.TrimToSize();
        return aryRowSearv;
    }
}
