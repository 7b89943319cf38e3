/*
 * Helper factories that return arrays already filled with fresh instances, so no slot is left
 * null; ScriptableObjects come from CreateInstance because they are not built with new.
 */
using UnityEngine;
public static class Ary {

    static public T[] NewScriptableObject<T>(int x) where T : ScriptableObject {
        T[] dst = new T[x];
        for (int i = 0; i < x; i++) { dst[i] = ScriptableObject.CreateInstance<T>(); }
        return dst;
    }

    static public T[] New<T>(int x) where T : new() {
        T[] dst = new T[x];
        for (int i = 0; i < x; i++) { dst[i] = new T(); }
        return dst;
    }

    static public T[,] New<T>(int y, int x) where T : new() {
        T[,] dst = new T[y, x];
        for (int i = 0; i < y; i++) { for (int j = 0; j < x; j++) { dst[i, j] = new T(); } }
        return dst;
    }
}
