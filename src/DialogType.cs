/// <summary>
/// Dialogs that UIManager shows; each name is a dialog root and a prefab under Resources/Dialogs/.
/// </summary>
public enum DialogType
{
	Message,
	Option,
	InviteFriends,
	LevelList,
	LevelPrepare,
	LevelClear,
	LevelFail,
	Pause
}
