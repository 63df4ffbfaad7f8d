/*
 * Finds the first object of type T on first use and caches it; if none exists it logs an error and
 * returns null, then searches again on the next call.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					Debug.LogError (typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
}
