using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Use for navigation between scenes
/// </summary>
public class Navigator: Singleton<Navigator>
{
	/// <summary>
	/// Holds the scenes left by loads with refer set, for BackScene to return to; created on first use.
	/// </summary>
	private Stack<SceneType> navigations;						//Refer scene
	private SceneType currentScene;								//Current exported scene
	private SceneType beforeScene;								//Before exported scene
	private Dictionary<string, string> parameters = new Dictionary<string, string>();

	#region Public properties
	public SceneType CurrentScene {
		get { return currentScene; }
		private set { currentScene = value; }
	}

	public string CurrentSceneName
	{
		get { return Application.loadedLevelName; }
	}

	public SceneType BeforeScene {
		get { return beforeScene; }
		set { beforeScene = value; }
	}
	#endregion

	#region Private methods
	void Start() 
	{
	
	}

	void Update() 
	{
	
	}
	#endregion

	#region Public and export methods
	/// <summary>
	/// Load scene by editor
	/// </summary>
	/// <param name="scene">SceneType</param>
	/// <param name="refer">if set to <c>true</c>, save scene to refer Stack, for back purpose</param>
	public void LoadScene(SceneType scene, bool refer = true)
	{
		if (scene == SceneType.None) 
			return;

		// A scene that cannot be loaded falls back to MainMenu and is not recorded for back
		// navigation.
		if (Application.CanStreamedLevelBeLoaded (scene.ToString ())) {
			Application.LoadLevel (scene.ToString ());
			if(refer)
				Refer (CurrentScene, scene);
			CurrentScene = scene;
		} else {
			Application.LoadLevel(SceneType.MainMenu.ToString());
		}
	}

	/// <summary>
	/// paras alternate key and value, so ("level","3","mode","x") stores two entries. An odd count
	/// leaves the previous parameters untouched, and a repeated key makes Add throw
	/// ArgumentException.
	/// </summary>
	public void LoadScene(SceneType scene, bool refer, params string[] paras)
	{
		if(paras.Length % 2 == 0) {
			parameters.Clear ();
			int i = 0;
			while(i < paras.Length) {
				parameters.Add(paras[i], paras[i+1]);
				i+=2;
			}
		}

		if (scene == SceneType.None) 
			return;
		
		if (Application.CanStreamedLevelBeLoaded (scene.ToString ())) 
		{
			Application.LoadLevel (scene.ToString ());
			if(refer)
				Refer (CurrentScene, scene);
			CurrentScene = scene;
		} else {
			Application.LoadLevel(SceneType.MainMenu.ToString());
		}
	}

	/// <summary>
	/// Back to lasted refered scene
	/// </summary>
	/// <param name="scene">SceneType</param>
	public void BackScene(SceneType scene)
	{
		// Ignores its argument and returns to the scene on top of the stack. An empty stack makes
		// Peek throw.
		LoadScene (GetRefer (true), false);
	}

	/// <summary>
	/// Refer scene by Stack
	/// </summary>
	/// <param name="from">From scene</param>
	/// <param name="to">To scene</param>
	private void Refer(SceneType from, SceneType to)
	{
		if (navigations == null)
			navigations = new Stack<SceneType> ();
		// Reloading the same scene adds no entry.
		if (from == to)
			return;

		navigations.Push (from);
	}

	/// <summary>
	/// Gets the refer, remove or not when browse
	/// </summary>
	/// <returns>The refer.</returns>
	/// <param name="removeFromStack">If set to <c>true</c> remove from stack.</param>
	private SceneType GetRefer(bool removeFromStack)
	{
		var top = navigations.Peek ();
		if (removeFromStack)
			navigations.Pop ();

		return top;
	}

	/// <summary>
	/// Gets the parameters by key
	/// </summary>
	/// <returns>The parameters.</returns>
	/// <param name="key">Key.</param>
	public string GetParams (string key)
	{
		// Each parameter can be read once, because reading removes it; a missing key returns null.
		if(parameters.ContainsKey(key)) {
			var v = parameters[key];
			parameters.Remove(key);

			return v;
		}

		return null;
	}

	/// <summary>
	/// Sets the parameters: put key-value to paramter list, for get from another specified scene
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	public void SetParams (string key, string val = "true", bool clearCurrents = true)
	{
		// Clears existing parameters by default; with clearCurrents false, adding a key that is
		// already present throws.
		if (clearCurrents)
			parameters.Clear ();

		parameters.Add (key, val);
	}
	#endregion
}
