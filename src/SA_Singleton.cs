/*
 * Lazily provides one component of type T. Instance returns an existing scene object of that type,
 * or creates a new GameObject named after the type that carries it.
 */
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T _instance;
	private static bool applicationIsQuitting = false;
    
	[System.Obsolete("instance is deprectaed, plase use Instance instaed")]
	public static T instance {
		get {
			return Instance;
		}
	} 
	
	public static T Instance {
		get {
			// Once the instance for this T is destroyed or the app quits, Instance returns null
			// for the rest of the run instead of creating a new object, because OnDestroy also
			// sets this flag.
			if(applicationIsQuitting) {
				return null;
			}
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if(_instance == null) {
					_instance = new GameObject().AddComponent<T>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			}
			return _instance;
		}
	}
	
	public static bool HasInstance {
		get {
			return !IsDestroyed;
		}
	}
    
	public static bool IsDestroyed {
		get {
			if(_instance == null) {
				return true;
			} else {
				return false;
			}
		}
	}
    
	protected virtual void OnDestroy() {
		_instance = null;
		applicationIsQuitting = true;
	}
    
	protected virtual void OnApplicationQuit() {
		_instance = null;
		applicationIsQuitting = true;
	}
}
