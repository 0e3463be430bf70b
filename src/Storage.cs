/*
 * Keeps player data in PlayerPrefs for the whole session: Awake makes the object survive scene
 * loads, and Start loads or creates the user record. Level progress is cached in a dictionary
 * keyed by level index and read from PlayerPrefs on a miss. Level layouts use "lv_src_"-prefixed
 * keys and fall back to the bundled level_struct resource. Bundle version and max level are
 * exchanged with ContentSyncManager, sound toggles are stored as 0/1 ints, and avatars come from a
 * memory cache, a local JPG or the Facebook Graph picture URL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class Storage : Singleton<Storage> {
	
	private const string USER_DATA = "udata";
    /// <summary>
    /// Only holds levels read or saved this session, so it is not a full list of stored levels.
    /// </summary>
    private Dictionary<int,LevelData> Levels = new Dictionary<int, LevelData>();
	
	UserData uData;
	public UserData UserInfo {
		get{ return uData; } 
		private set{uData = value;}
	}
	
	Dictionary<string,Texture2D> textureCache = new Dictionary<string, Texture2D>();
	public List<UserLevel> usersLv;
	
	
	void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
	
	// Use this for initialization
	void Start () {
        // Replaces Levels, dropping anything cached before Start runs.
        Levels = new Dictionary<int, LevelData>();
        LoadUser();
	}
	
	public void LoadUser()
    {
        if (PlayerPrefs.HasKey(USER_DATA))
        {
            string _val = PlayerPrefs.GetString(USER_DATA);
            Dictionary<string, object> _dict = Json.Deserialize(_val) as Dictionary<string, object>;
            uData = new UserData(_dict);
        }
        else
        {
            // On first run uData is still null, so InitUser creates a user with an empty id at
            // level 1, and level 1 progress is saved alongside it.
            InitUser(string.Empty);

            LevelData _lv1 = new LevelData(1);
            SaveLevel(_lv1);
        }
    }
	
	public void InitUser( string fbID )
	{
		// Re-initialising an existing user keeps its current level and only changes the id.
		if( uData != null )
			uData = new UserData(fbID,uData.CurLevel);
		else
			uData = new UserData(fbID,1);
		
		SaveUserInfo();
	}
	
	public void SaveUserInfo()
	{
		PlayerPrefs.SetString(USER_DATA,uData.Serialize());
		PlayerPrefs.Save();
	}
	
	public void UpdateCurlevel(int curLV)
	{
		uData.CurLevel = curLV;
		SaveUserInfo();
	}
	
	#region Level Data
	public LevelData GetLevel( int index )
	{
        // Level progress is stored under the bare index text, e.g. level 3 under key "3".
        if (Levels.ContainsKey(index))
            return Levels[index];

        if (PlayerPrefs.HasKey(index.ToString()))
        {
            string _val = PlayerPrefs.GetString(index.ToString());
            Dictionary<string, object> _dict = Json.Deserialize(_val) as Dictionary<string, object>;
            LevelData _lv = new LevelData();
            _lv.Deserialize(_dict);
            Levels.Add(index, _lv);

            return _lv;
        }
		
        // Null when the level is neither cached nor stored.
        return null;
	}
	
	public int CountLevel()
	{
		return Levels.Count;
	}
	
	public void SaveLevel( LevelData lv )
	{
		// The cache is updated after the PlayerPrefs write, and Save flushes both the value and
		// any earlier unsaved sets.
		PlayerPrefs.SetString(lv.LevelIndex.ToString(), lv.Serialize());

        if (Levels.ContainsKey(lv.LevelIndex))
            Levels[lv.LevelIndex] = lv;
        else
            Levels.Add(lv.LevelIndex, lv);

        PlayerPrefs.Save();
	}
	#endregion
	
	#region Level struct
	public void StorageLevelStruct(LevelStruct lv)
	{
		// Keyed by lv.Id and written only when absent, so an existing entry is never overwritten;
		// SaveLevelStruct keys by Level and always writes.
		string _key = "lv_src_" + lv.Id.ToString();
		if(PlayerPrefs.HasKey(_key) == false)
		{
			PlayerPrefs.SetString(_key, lv.Serialize());
			PlayerPrefs.Save();
		}
	}
	public LevelStruct LoadLevelStruct(int level)
	{
		string _key = "lv_src_" + level.ToString();
		if(PlayerPrefs.HasKey(_key))
		{
			string _val = PlayerPrefs.GetString(_key);
			LevelStruct _lvStruct = new LevelStruct();
			
			_lvStruct.Deserialize( Json.Deserialize(_val) as Dictionary<string,object> );
			return _lvStruct;
		}
		else
		{
			// Not stored locally, so the bundled list is scanned for the entry whose "lv" matches;
			// the result is not written back to PlayerPrefs.
			TextAsset _text = Resources.Load("level_struct") as TextAsset;
			List<object> _levelList = Json.Deserialize(_text.text) as List<object>;
			
			foreach(object txt in _levelList)
			{
				Dictionary<string,object> _obj = txt as Dictionary<string,object>;
				
				if(Parser.GetInt(_obj,"lv") == level)
				{
					LevelStruct _lvStruct = new LevelStruct();
					_lvStruct.Deserialize( _obj );
					
					return _lvStruct;
				}
			}
		}
		// Reached only when no bundled entry matches the level.
		return null;
	}
	public void SaveLevelStruct(LevelStruct lvStruct)
	{
		string _key = "lv_src_" + lvStruct.Level.ToString();
		
		PlayerPrefs.SetString(_key, lvStruct.Serialize());
		PlayerPrefs.Save();
	}
	#endregion
	
	#region AssetBundleVersion
	public void GetBundleVersion()
	{
		// First run records the manager's current version; later runs copy the stored value into
		// the manager.
		if(PlayerPrefs.HasKey("rv") == false)
		{
			PlayerPrefs.SetInt("rv", ContentSyncManager.Instance.myBunleVersion);
			PlayerPrefs.Save();
		}
		else
			ContentSyncManager.Instance.myBunleVersion = PlayerPrefs.GetInt("rv");
	}
	#endregion
	
	#region Current max level
	
	public int GetCurMaxLevel()
	{
		if(PlayerPrefs.HasKey("max") == false)
		{
			// On first call 25 is stored but the manager's existing curMaxLv is returned, not the
			// stored 25.
			PlayerPrefs.SetInt("max", 25);
			PlayerPrefs.Save();
		}
		else
			ContentSyncManager.Instance.curMaxLv = PlayerPrefs.GetInt("max");
		
		return ContentSyncManager.Instance.curMaxLv;
	}
	public void SaveCurMaxLevel()
	{
		PlayerPrefs.SetInt("max", ContentSyncManager.Instance.curMaxLv);
		PlayerPrefs.Save();
	}
	public void SaveBundleVersion()
	{
		// Writes lastedVersion under "rv", the key GetBundleVersion reads back.
		PlayerPrefs.SetInt("rv", ContentSyncManager.Instance.lastedVersion);
		PlayerPrefs.Save();
	}
	#endregion
	#region Sound Settiings
	
	public static int BoolToInt( bool val )
	{
		if(val)
			return 1;
		
		return 0;
	}
	public static bool IntToBool( int val )
	{
		// Only 1 maps to true; 0, 2 or -1 all give false.
		if(val == 1)
			return true;
			
		return false;
	}
	
	public void SaveBGMSetting( bool val )
	{
		PlayerPrefs.SetInt("bgm", BoolToInt(val));
		PlayerPrefs.Save();
	}
	public bool LoadBGMSetting()
	{
		if(PlayerPrefs.HasKey("bgm") == false)
		{
			// Missing setting defaults to on and is persisted before reading.
			SaveBGMSetting(true);
		}
		
		return IntToBool(PlayerPrefs.GetInt("bgm"));
	}
	
	public void SaveSFXSetting( bool val )
	{
		PlayerPrefs.SetInt("sfx", BoolToInt(val));
		PlayerPrefs.Save();
	}
	public bool LoadSFXSetting()
	{
		if(PlayerPrefs.HasKey("sfx") == false)
		{
			SaveSFXSetting(true);
		}
		return IntToBool(PlayerPrefs.GetInt("sfx"));
	}
	#endregion
	#region  Facebook
	public bool IsFriendAlreadyInvited(string id)
	{       
		if(PlayerPrefs.HasKey("invited_friends") == false)
		{
			// Seeds an empty JSON list so later reads and SaveInvitedFriend find a list.
			PlayerPrefs.SetString("invited_friends", "[]");
			PlayerPrefs.Save();
		}
		
		string val = PlayerPrefs.GetString("invited_friends");
		
		List<object> _list =  Json.Deserialize(val) as List<object>;
		if(_list != null && _list.Count > 0)
		{
			foreach(object obj in _list)
			{
				// Entries are compared by their string form against the id.
				if(obj.ToString() == id)
					return true;
			}
		}
		return false;
	}
	
	public void SaveInvitedFriend(string id)
	{
		// The key must already hold a JSON list, as IsFriendAlreadyInvited creates it; otherwise
		// _list is null.
		List<object> _list = Json.Deserialize(PlayerPrefs.GetString("invited_friends")) as List<object>;
		_list.Add(id);
		
		PlayerPrefs.SetString("invited_friends", Json.Serialize(_list));
		PlayerPrefs.Save();
	}
	
	public IEnumerator LoadTextureFromCache( string fbId, System.Action<Texture2D> res )
	{
		// A memory hit calls res at once and ends the coroutine.
		if(textureCache.ContainsKey(fbId))
		{
			res(textureCache[fbId]);
			yield break;
		}
		string sysRoot = Application.persistentDataPath;
		// For fbId "42" this gives persistentDataPath/ava_42.jpg; if absent the Graph picture URL
		// is used instead.
		string loadURL = string.Format("{0}/ava_{1}.jpg",sysRoot,fbId);
		bool cached = System.IO.File.Exists(loadURL);
		if(!cached)
		{
			loadURL = string.Format("https://graph.facebook.com/{0}/picture?type=normal",fbId);
		}
		else
		{
			loadURL = "file:///" + loadURL;
		}
		
		yield return StartCoroutine(LoadTexture(loadURL,(Texture2D texture)=>{
			// On a failed load res is never called, and nothing is cached or written.
			if(texture!=null)
			{
				res(texture);
				if(!textureCache.ContainsKey(fbId))
				{
					textureCache.Add(fbId,texture);
				}
				if(!cached)
				{
					// Only downloaded avatars are written to disk, so a later call loads them from
					// the file.
					string path= string.Format("{0}/ava_{1}.jpg",sysRoot,fbId);
					System.IO.File.WriteAllBytes(path,texture.EncodeToJPG());
				}
			}
		}));
		
	}
	
	public IEnumerator LoadTexture( string url, System.Action<Texture2D> res )
	{
		WWW www = new WWW(url);
		yield return www;
		if( string.IsNullOrEmpty(www.error) )
		{
			res(www.texture);
		}
		else
		{
			// Any WWW error reports null to the callback.
			res(null);
		}
	}	
	
	public List<UserLevel> GetUserByLevel(int level)
	{
		if(usersLv == null)
			return null;
		
		List<UserLevel> _result = new List<UserLevel>();			
		foreach(var user in usersLv)
		{
			// CurLevel is text, so the level is compared as its string form; an empty list means
			// no match, null means usersLv was never set.
			if(user.CurLevel == level.ToString())
				_result.Add(user);
		}
		return _result;
	}
	
	public Sprite TextureToSprite(Texture2D t)
    {
        // Uses the whole texture with a centred pivot.
        return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
    }
	#endregion
}
