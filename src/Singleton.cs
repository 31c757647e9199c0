/*
 * Lazily creates one shared T on the first read of Instance and keeps returning it.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
	private static T _instance;
	static public T Instance {
		get {
			if(_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
