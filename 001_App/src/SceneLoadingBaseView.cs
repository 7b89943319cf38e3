/*
 * Base for loading screens. It keeps one hidden instance per prefab in static caches shared by
 * every subclass, keyed by object name or Resources path. GetInstance loads, instantiates,
 * deactivates and caches the prefab the first time a path is requested, then returns that same
 * component afterwards. Show and Hide here only run their callback at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SceneLoadingBaseView : MonoBehaviour {
	static Dictionary<string, GameObject> cachePrefab = new Dictionary<string, GameObject>();
	static Dictionary<string, GameObject> cacheObject = new Dictionary<string, GameObject>();

	static Dictionary<string, SceneLoadingBaseView> cacheComponent = new Dictionary<string, SceneLoadingBaseView>();

	public static GameObject GetGameObject(UnityEngine.Object obj) {
		if (!cachePrefab.ContainsKey(obj.name)) {
			cachePrefab.Add(obj.name, obj as GameObject);
		}

		if (!cacheObject.ContainsKey(obj.name)) {
			cacheObject.Add(obj.name, UnityEngine.Object.Instantiate(cachePrefab[obj.name]) as GameObject);
			cacheObject[obj.name].SetActive(false);
			cacheObject[obj.name].name = obj.name;
		}

		return cacheObject[obj.name];
	}

	protected static T GetInstance<T>(string path) where T : MonoBehaviour {
		if (!cacheComponent.ContainsKey(path)) {
			if (!cachePrefab.ContainsKey(path)) {
				cachePrefab.Add(path, Resources.Load(path) as GameObject);
			}

			if (!cacheObject.ContainsKey(path)) {
				cacheObject.Add(path, UnityEngine.Object.Instantiate(cachePrefab[path]) as GameObject);
				cacheObject[path].SetActive(false);
				cacheObject[path].name = cachePrefab[path].name;
			}

			// Stored as the base type and cast to T with as, so a mismatched component comes back
			// null.
			cacheComponent.Add(path, cacheObject[path].GetComponent<SceneLoadingBaseView>());
		}

		return cacheComponent[path] as T;
	}

	void Awake() {
		// Instances also register themselves under their object name when they wake, unless that
		// name is already taken.
		if (!cacheComponent.ContainsKey(this.gameObject.name)) {
			cacheComponent.Add(this.gameObject.name, this);
		}
	}

	public virtual void Show(Action complete = null) {
		if (complete != null) complete();
	}

	public virtual void Hide(Action complete = null) {
		if (complete != null) complete();
	}
}
