// The host's scenes and prefabs, built in code as the Unity editor would have them: the objects
// and the fields that the scripts read, set before Awake. Art is left out.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Static, so it outlives scene loads; Kept sets it on its first call, and later loads of
	/// MainMenu do not build a second Storage, ContentSyncManager or UIManager.
	/// </summary>
	static bool kept;

	/// <summary>
	/// Host.Main calls this before it loads level 0, so every scene builder and dialog prefab is
	/// known before the first load. The prefab paths match DialogType names. Message is not
	/// registered here; Kept builds it as UIManager's dialog.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Quest", Quest);
		Engine.AddScene("Level_x", LevelX);
		Engine.AddScene("Update", Update);
		Engine.AddScene("LevelList", LevelList);
		Engine.Register("Dialogs/Option", Engine.Prefab("Option", Option));
		Engine.Register("Dialogs/LevelPrepare", Engine.Prefab("LevelPrepare", LevelPrepare));
		Engine.Register("Dialogs/LevelClear", Engine.Prefab("LevelClear", LevelClear));
		Engine.Register("Dialogs/LevelFail", Engine.Prefab("LevelFail", LevelFail));
		Engine.Register("Dialogs/Pause", Engine.Prefab("Pause", Pause));
		Engine.Register("Dialogs/InviteFriends", Engine.Prefab("InviteFriends", InviteFriends));
		Engine.Register("Dialogs/LevelList", Engine.Prefab("LevelList", LevelListDialog));
	}

	/// <summary>
	/// The parent is set before SetActive. Passing active false makes objects that scripts switch
	/// on later, such as stars and the cover.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Returns only the new component; callers reach its object through .gameObject.
	/// </summary>
	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		// Text defaults to empty, and `show` prints it in quotes.
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A button wired in the editor to call a method of the target.
	static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		// The child label repeats the button's own name, so `show` lists each button by what it
		// does. The delegate keeps the target and the method's name as text.
		UIButton button = Add<UIButton>(name, parent);
		Label("Label", button.gameObject, name);
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	static GameObject[] Stars(GameObject parent, bool active = false)
	{
		// Range(1, 3) makes Star1, Star2 and Star3, inactive unless asked otherwise, so none show
		// until a script turns them on.
		return Enumerable.Range(1, 3).Select(i => Obj("Star" + i, parent, active)).ToArray();
	}

	static void Camera()
	{
		// Each of the five scene builders calls this.
		Add<Camera>("Main Camera");
	}

	// Made once, kept across loads: Storage first, so its Start runs before any script reads UserInfo.
	static void Kept()
	{
		if (kept) return;
		kept = true;
		Add<Storage>("Storage");
		ContentSyncManager sync = Add<ContentSyncManager>("ContentSyncManager");
		// The TextAsset loaded as "server" holds the content server's address; setting
		// GAME_CONTENT_SERVER replaces its text, for example to point at the content-server
		// command's port.
		sync.server = (TextAsset)Resources.Load("server");
		string server = Environment.GetEnvironmentVariable("GAME_CONTENT_SERVER");
		if (server != null) sync.server.text = server;
		UIManager ui = Add<UIManager>("UIManager");
		// Built as a prefab rather than placed, so UIManager can make a Message dialog from it
		// whenever one is needed.
		ui.dialog = Engine.Prefab("Message", Message);
		ui.objCover = Obj("Cover", ui.gameObject, false);
		// Skip(1) leaves out Message, so this gives seven roots in enum order: entry i belongs to
		// the member whose value is i+1, so index 0 is Option and index 6 is Pause. Each root gets
		// a Show and a Hide tween of 0.3 seconds that calls OnShow or OnHide when it finishes.
		ui.dialogsRoot = Enum.GetNames(typeof(DialogType)).Skip(1).Select(type => {
			GameObject root = Obj(type, ui.gameObject);
			root.AddComponent<UIDialogBase>();
			foreach (string evt in new[] { "Show", "Hide" })
			{
				iTweenEvent tween = root.AddComponent<iTweenEvent>();
				tween.tweenName = evt;
				tween.Values["time"] = 0.3f;
				tween.Values["oncomplete"] = "On" + evt;
			}
			return root;
		}).ToArray();
	}

	static GameObject Message()
	{
		UIMessageDialog dlg = Add<UIMessageDialog>("Message");
		dlg.lblMessage = Label("lblMessage", dlg.gameObject);
		dlg.btn1 = Add<UIButton>("btn1", dlg.gameObject);
		dlg.btn2 = Add<UIButton>("btn2", dlg.gameObject);
		// The third button starts hidden, and all three button labels share the name "Label".
		dlg.btn3 = Add<UIButton>("btn3", dlg.gameObject, false);
		dlg.lblButton1 = Label("Label", dlg.btn1.gameObject);
		dlg.lblButton2 = Label("Label", dlg.btn2.gameObject);
		dlg.lblButton3 = Label("Label", dlg.btn3.gameObject);
		return dlg.gameObject;
	}

	static void MainMenu()
	{
		// Kept runs before anything else here, so Storage exists before the menu's own objects.
		Kept();
		Camera();
		Add<MainMenu>("MainMenu");
		FBLogin login = Add<FBLogin>("FBLogin");
		login.lblText = Label("Label", login.gameObject);
		login.avar = Add<UITexture>("Avatar", login.gameObject);
		UserCoin coin = Add<UserCoin>("Coin");
		coin.lblCoin = coin.gameObject.AddComponent<UILabel>();
		Add<LoadLevelList>("LoadLevelList");
	}

	static void Quest()
	{
		Camera();
		QuestMapController map = Add<QuestMapController>("QuestMap");
		map.bgm = map.gameObject.AddComponent<AudioSource>();
		map.sfx = map.gameObject.AddComponent<AudioSource>();
		// Built with no parent, so each avatar is placed where the map script puts it.
		map.userAvatarPref = Engine.Prefab("UserAvatar", () => Avatar("UserAvatar", null));
		map.unlockFX = Engine.Prefab("UnlockFX", () => {
			GameObject fx = Obj("UnlockFX");
			fx.AddComponent<ParticleSystem>();
			// Lifespan is added to the effect, not to the map.
			fx.AddComponent<Lifespan>();
			return fx;
		});
		GameObject levels = Obj("Levels");
		// panel and levels both refer to the one Levels object.
		map.panel = levels;
		map.levels = levels.transform;
		// Builds items named "1" to "25", each with a button, its number as the label, three
		// hidden stars, four friend avatars and an empty Avatar child.
		map.levelItems = Enumerable.Range(1, 25).Select(i => {
			UILevelItem item = Add<UILevelItem>(i.ToString(), levels);
			item.button = item.gameObject.AddComponent<UIButton>();
			item.lblLevel = Label("Label", item.gameObject, i.ToString());
			item.lvStar = Stars(item.gameObject);
			item.friendAvars = Enumerable.Range(1, 4).Select(j => Avatar("Friend" + j, item.gameObject).GetComponent<UserAvatar>()).ToArray();
			Obj("Avatar", item.gameObject);
			return item;
		}).ToArray();
	}

	static GameObject Avatar(string name, GameObject parent)
	{
		// Returns the object; the Quest builder gets the UserAvatar back with GetComponent.
		UserAvatar avatar = Add<UserAvatar>(name, parent);
		avatar.sprAvatar = avatar.gameObject.AddComponent<UI2DSprite>();
		return avatar.gameObject;
	}

	static void LevelX()
	{
		Camera();
		GameObject panel = Obj("GameManagerPanel");
		GameManager gm = panel.AddComponent<GameManager>();
		// Left disabled, so the board is not filled until it is enabled, as GameManager's OnEnable
		// expects.
		gm.enabled = false;
		gm.lblScore = Label("Score", panel);
		// WinningConditions finds GameManager with GetComponent on its own object, so both must
		// stay on this panel. If they were apart, the score check would never fire and only the
		// timeout could end the level.
		WinningConditions wc = panel.AddComponent<WinningConditions>();
		// Disabled like the manager, so the level clock does not tick before the level starts.
		wc.enabled = false;
		panel.AddComponent<VerticalPiece>().gm = gm;
		LevelXStarter starter = Add<LevelXStarter>("LevelXStarter");
		starter.gm = gm;
		starter.wc = wc;
		starter.lblTarget = Label("Target", starter.gameObject);
		starter.lblLevel = Label("Level", starter.gameObject);
		Add<PauseGame>("Pause");
	}

	static void Update()
	{
		Camera();
		UIDownloadProgress progress = Add<UIDownloadProgress>("DownloadProgress");
		progress.progressBar = Add<UIProgressBar>("Bar", progress.gameObject);
		progress.lblProgress = Label("Label", progress.gameObject);
	}

	// The level-select screen of the scene buttons, with the effects that play there.
	static void LevelList()
	{
		Camera();
		AnimController anim = Add<AnimController>("AnimController");
		anim.animLevelSelect = anim.gameObject.AddComponent<Animation>();
		anim.PlayLevel = Obj("PlayLevel", anim.gameObject);
		anim.LevelName = Label("LevelName", anim.gameObject);
		anim.lblTarget = Label("Target", anim.gameObject);
		anim.message = Obj("Message", anim.gameObject);
		anim.lblMessage = Label("Label", anim.message);
		anim.stars = Enumerable.Range(1, 3).Select(i => Add<UISprite>("Star" + i, anim.gameObject)).ToArray();
		ButtonController buttons = Add<ButtonController>("ButtonController");
		// This is the Message object itself, not its label.
		buttons.lblMessage = anim.message;
		buttons.btnCloseDialog = Button("Close", buttons.gameObject, buttons, "CloseLevelListDialog");
		Button("Hint", buttons.gameObject, buttons, "ShowHintInfo");
		Button("Play", buttons.gameObject, anim, "LoadGamePlay");
		// Builds an object "1" with a child "Text" that holds the TextMesh, then adds LevelButton
		// to "1", the parent of that child.
		Add<TextMesh>("Text", Obj("1")).transform.parent.gameObject.AddComponent<LevelButton>();
		Add<LoadThisLevel>("LoadThisLevel");
		Add<LoadLevelList>("LoadLevelList");
		Add<LoadMenu>("LoadMenu");
		Add<ReloadGame>("ReloadGame");
		Add<LevelLoader>("LevelLoader");
		LevelCleared cleared = Add<LevelCleared>("LevelCleared");
		cleared.lblScore = Label("Score", cleared.gameObject);
		cleared.lblHightScore = Label("HighScore", cleared.gameObject);
		cleared.stars = Stars(cleared.gameObject);
		Add<API>("API");
		ComboPopUp combo = Add<ComboPopUp>("ComboPopUp");
		// Makes one child for each ComboType name, in enum order: Nice, Cool, Perfect, Awesome,
		// Fantastic.
		combo.comboParticle = Enum.GetNames(typeof(ComboType)).Select(type => Obj(type, combo.gameObject)).ToArray();
		Add<NoMoreMoves>("NoMoreMoves");
		Add<DestroyInTime>("Sparkle");
		Add<BackgroundRescaler>("Background");
		UIShowMoreFriends more = Add<UIShowMoreFriends>("MoreFriends");
		more.others = Enumerable.Range(1, 3).Select(i => Obj("Friend" + i, more.gameObject).transform).ToArray();
		GameObject sound = Obj("Sound Buttons");
		// FXToggle's slaveClick flips the music or sfx setting in Storage, depending on which
		// tracker asks.
		sound.AddComponent<FXToggle>();
		Add<FXTracker>("Music", sound).IamA = soundButtonType.music;
		Add<FXTracker>("Sfx", sound).IamA = soundButtonType.sfx;
	}

	static T Dialog<T>(string name) where T : Component
	{
		// Every dialog root gets a UIPanel, which `show` prints as its depth.
		T dlg = Add<T>(name);
		dlg.gameObject.AddComponent<UIPanel>();
		return dlg;
	}

	static GameObject Option()
	{
		UIOption dlg = Dialog<UIOption>("Option");
		dlg.toggleBGM = Toggle("Music", dlg.gameObject);
		dlg.toggleSFX = Toggle("Sound", dlg.gameObject);
		Button("Close", dlg.gameObject, dlg, "Hide");
		Button("Save", dlg.gameObject, dlg, "HideAndSave");
		return dlg.gameObject;
	}

	static UIToggle Toggle(string name, GameObject parent)
	{
		UIToggle toggle = Add<UIToggle>(name, parent);
		UISprite check = Add<UISprite>("Check", toggle.gameObject);
		// The check sprite is the button's tween target, so `show` prints sprite=check under the
		// toggle.
		check.spriteName = "check";
		toggle.gameObject.AddComponent<UIButton>().tweenTarget = check.gameObject;
		toggle.gameObject.AddComponent<ToggleCheck>();
		return toggle;
	}

	static GameObject LevelPrepare()
	{
		UILevelPrepare dlg = Dialog<UILevelPrepare>("LevelPrepare");
		dlg.stars = Stars(dlg.gameObject);
		dlg.lblTarget = Label("Target", dlg.gameObject);
		dlg.lblHighScore = Label("HighScore", dlg.gameObject);
		Button("Play", dlg.gameObject, dlg, "Play");
		Button("Close", dlg.gameObject, dlg, "Close");
		return dlg.gameObject;
	}

	static GameObject LevelClear()
	{
		UILevelClear dlg = Dialog<UILevelClear>("LevelClear");
		dlg.objStars = Stars(dlg.gameObject);
		dlg.lblScore = Label("Score", dlg.gameObject);
		Button("Replay", dlg.gameObject, dlg, "Replay");
		Button("LevelList", dlg.gameObject, dlg, "LevelList");
		return dlg.gameObject;
	}

	static GameObject LevelFail()
	{
		UILevelFailed dlg = Dialog<UILevelFailed>("LevelFail");
		Button("Replay", dlg.gameObject, dlg, "Replay");
		Button("LevelList", dlg.gameObject, dlg, "LevelList");
		return dlg.gameObject;
	}

	static GameObject Pause()
	{
		UIPause dlg = Dialog<UIPause>("Pause");
		Animation anim = dlg.gameObject.AddComponent<Animation>();
		// Resume closes the dialog through Hide, and its ResumeGames holds the dialog's Animation.
		Button("Resume", dlg.gameObject, dlg, "Hide").gameObject.AddComponent<ResumeGames>().PauseDialog = anim;
		Button("Replay", dlg.gameObject, dlg, "Replay");
		Button("MainMenu", dlg.gameObject, dlg, "MainMenu");
		return dlg.gameObject;
	}

	static GameObject InviteFriends()
	{
		UIInviteFriends dlg = Dialog<UIInviteFriends>("InviteFriends");
		// Makes eight fixed friend rows, each with an avatar texture and a name label.
		dlg.friendUIs = Enumerable.Range(1, 8).Select(i => {
			UIFriendItem row = Add<UIFriendItem>("Friend" + i, dlg.gameObject);
			row.avatar = Add<UITexture>("Avatar", row.gameObject);
			row.lblName = Label("Name", row.gameObject);
			return row;
		}).ToList();
		Button("Refresh", dlg.gameObject, dlg, "Refresh");
		Button("Close", dlg.gameObject, dlg, "Hide");
		return dlg.gameObject;
	}

	static GameObject LevelListDialog()
	{
		UILevelList dlg = Dialog<UILevelList>("LevelList");
		dlg.root = Obj("Items", dlg.gameObject);
		// Level0 is a bare placeholder child under Items; it has no LevelItem component.
		Obj("Level0", dlg.root);
		dlg.lvItemPreb = Engine.Prefab("LevelItem", () => {
			LevelItem item = Add<LevelItem>("LevelItem");
			// The lock mask starts hidden.
			item.lockedMask = Obj("Locked", item.gameObject, false);
			item.lblIndex = Label("Index", item.gameObject);
			item.stars = Stars(item.gameObject);
			return item.gameObject;
		});
		Button("Close", dlg.gameObject, dlg, "Hide");
		return dlg.gameObject;
	}
}
