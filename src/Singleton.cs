using UnityEngine;

/// <summary>
/// Use generic to create a Single Pattern Design <see cref="http://en.wikipedia.org/wiki/Singleton_pattern"/>
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour 
{
	private static T _instance;			//Singleton instance
	private static object _lock = new object ();
	private static bool applicationIsQuitting = false;

	#region Singleton Accessible Members
	/// <summary>
	/// Instance this instance.
	/// </summary>
	public static T Instance {
		// Once the application quits, this returns null, so nothing new is made while it closes.
		get {
			if(applicationIsQuitting) {
				return null;
			}
			
			lock(_lock) {
				if(_instance == null) {
					_instance = (T)FindObjectOfType(typeof(T));
					
					// When several instances exist, the first one found is returned and none is
					// created.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						return _instance;
					}
					
					// If no instance exists, one is created on a new object that persists across
					// scene loads.
					if (_instance == null) {
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "[@" + typeof(T).ToString() + "]";
						
						DontDestroyOnLoad(singleton);
					} 
				}
				
				return _instance;
			}
		} 
		set {
			_instance = value;
		}
	}
	#endregion

	#region Destroy singleton
	public void OnApplicationQuit()
	{
		applicationIsQuitting = true;
	}
	#endregion
}
