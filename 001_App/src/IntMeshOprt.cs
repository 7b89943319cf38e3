/*
 * Converts a Unity Mesh to IntMesh and back, and stores IntMesh as pretty-printed JSON through
 * LitJson. Each submesh becomes an ATTR named "sub" plus its index, listing for each of its
 * triangles the face index that MeshOprt.FindFaceIdx finds in the full triangle list. ToMesh
 * rebuilds each submesh from such a list with MeshOprt.FaceToTriangles.
 */
using UnityEngine;
using System.IO;
using LitJson;

public static class IntMeshOprt {
    static public IntMesh ToIntMesh(Mesh src) {
        var dst = new IntMesh();

        dst.shape._name = src.name;
        dst.shape._vtxs = src.vertices;
        dst.shape._nrms = src.normals;
        dst.shape._tris = src.triangles;

        for (int i = 0; i < src.subMeshCount; i++) {
            var at = new IntMesh.ATTR();
            at._name = "sub" + i;

            // サブメッシュ毎の三角ポリゴンから、面情報を抽出
            var indexTris = src.GetTriangles( i );
            // Triangles come as index triples, so the loop steps by three.
            for (int j = 0; j < indexTris.Length; j += 3) {
                int idFace = MeshOprt.FindFaceIdx( src.triangles, indexTris[j], indexTris[j + 1], indexTris[j + 2] );
                at._lst.Add( idFace );
            }

            dst.attrs.Add( at );
        }
        return dst;
    }

    static public Mesh ToMesh(IntMesh src) {
        var dst = new Mesh();

        dst.name = src.shape._name;
        dst.vertices = src.shape._vtxs;
        dst.normals = src.shape._nrms;
        dst.triangles = src.shape._tris;

        // The count must be set first, because SetTriangles below only accepts a submesh index
        // under it.
        dst.subMeshCount = src.attrs.Count;

        // サブメッシュ毎に、面情報から三角ポリゴンを生成
        for (int i = 0; i < src.attrs.Count; i++) {
            int[] tris = MeshOprt.FaceToTriangles( src.shape._tris, src.attrs[i]._lst.ToArray() );
            dst.SetTriangles( tris, i );
        }
        return dst;
    }

    static public IntMesh Load(string pathSrc) {
        string s = etk_Text.In( pathSrc, null );
        return JsonMapper.ToObject<IntMesh>( s );
    }

    static public bool Save(string pathDst, IntMesh src) {
        // false overwrites an existing file instead of appending to it.
        using (StreamWriter sw = new StreamWriter( pathDst, false )) {
            JsonWriter wt = new JsonWriter( sw );
            wt.PrettyPrint = true;
            JsonMapper.ToJson( src, wt );
        }
        return true;
    }

    static public bool SaveToDir(string dirDst, IntMesh src) {
        // The directory is joined by plain concatenation, so it must already end in a path
        // separator.
        string pathDst = dirDst + src.shape._name + ".jsn";
        return Save( pathDst, src );
    }

}
