/*
 * Plain data for a mesh in a form LitJson can map: one shape with vertex, normal and triangle
 * arrays, plus named attribute groups listing face indices.
 */
using UnityEngine;
using System.Collections.Generic;

public class IntMesh {
    public class SHAPE {
        public string _name = string.Empty;
        public Vector3[] _vtxs;
        public Vector3[] _nrms;
        public int[] _tris;
        public Color _col = Color.white;
    }
    public class ATTR {
        public string _name = string.Empty;
        public Color _col = Color.white;
        public List<int> _lst = new List<int>();
    }

    public SHAPE shape = new SHAPE();
    public List<ATTR> attrs = new List<ATTR>();
}
