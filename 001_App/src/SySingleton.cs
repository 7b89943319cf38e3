/*
 * Gives each MonoBehaviour type T one shared component. GetInstance finds or creates the pooled
 * GameObject named by OBJECT_POOL_NAME, caches it, and gets or adds T on it.
 */
using UnityEngine;

public class SySingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private const string OBJECT_POOL_NAME = "SollevikSDK";

    protected static T instance;

    private static GameObject global;

    public static T Instance
    {
        get { return GetInstance(); }
    }

    public static T GetInstance()
    {
        bool isCreate = true;

        string parentObjectName = OBJECT_POOL_NAME;

        // Unity's overloaded null check is also true for a destroyed object, so a destroyed pool
        // object is looked up or created again.
        if (global == null)
        {
            global = Sy.Util.SyUtil.GetOrCreateGameObject(parentObjectName, isCreate);
        }

        T singletonObj = Sy.Util.SyUtil.GetOrAddConponent<T>(global);

        return singletonObj;
    }
}
