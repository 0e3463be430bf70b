/// <summary>
/// Scenes that Navigator loads by name.
/// </summary>
public enum SceneType
{
	None,
	MainMenu,
	Quest
}
