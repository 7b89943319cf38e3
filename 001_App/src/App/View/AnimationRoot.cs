/*
 * Provides one lazily created AnimationRoot, spawned from a Resources prefab under the current
 * scene's UIRoot, and lets callers create objects under its target that still appear at another
 * object's on-screen spot. Static fields cache the prefab, the spawned object and its component,
 * so every GetInstance call returns the same instance. ResetCache destroys the object so the next
 * GetInstance call spawns a fresh one.
 */
using UnityEngine;

namespace App.View
{
	public class AnimationRoot : MonoBehaviour
	{
		private const string PREFAB_PATH = "Prefabs/Global/AnimationRoot";

		[SerializeField]
		private GameObject target = null;

		private static GameObject cachePrefab = null;
		private static AnimationRoot cacheComponent = null;
		private static GameObject cacheObject = null;

		private Transform mTrans;

		public static AnimationRoot GetInstance()
		{
			if( cacheComponent == null )
			{
				if( cachePrefab == null )
				{
					cachePrefab = Resources.Load( PREFAB_PATH ) as GameObject;
				}

				if( cacheObject == null )
				{
					// The parent is the first UIRoot found under the current scene; the copy is
					// reset to its origin with identity rotation and unit scale.
					GameObject parentObject = Global.SceneManager.currentScene.GetComponentInChildren<UIRoot>().gameObject;
					cacheObject = Instantiate( cachePrefab ) as GameObject;
					Transform thisTransform = cacheObject.transform;
					thisTransform.parent = parentObject.transform;
					thisTransform.localPosition = Vector3.zero;
					thisTransform.localRotation = Quaternion.identity;
					thisTransform.localScale = Vector3.one;
					cacheObject.SetActive( true );
				}

				cacheComponent = cacheObject.GetComponent<AnimationRoot>();
			}

			return cacheComponent;
		}



		public static void ResetCache()
		{
			if( cacheObject == null )
			{
				return;
			}
			// cachePrefab is kept, so the next GetInstance call only instantiates again and loads
			// nothing.
			Destroy( cacheObject );
			cacheComponent = null;
			cacheObject = null;
		}

		private void Awake()
		{
			mTrans = target.transform;
		}

		public GameObject AddChild( GameObject parent, GameObject prefab )
		{
			GameObject go = NGUITools.AddChild( target, prefab );
			// Converts parent's world position into target's local space, so the new child shows
			// over parent while living under target.
			go.transform.localPosition = mTrans.InverseTransformPoint( parent.transform.position );
			return go;
		}
	}
}
