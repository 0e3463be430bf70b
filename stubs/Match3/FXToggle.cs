// Stands in for the match-3 framework's FXToggle: the "Sound Buttons" object whose music and
// sfx buttons (FXTracker) flip the sound settings that Storage keeps.
using UnityEngine;

public class FXToggle : MonoBehaviour
{
	public void slaveClick(soundButtonType type)
	{
		Storage s = Storage.Instance;
		if(type == soundButtonType.music)
			s.SaveBGMSetting(!s.LoadBGMSetting());
		else
			s.SaveSFXSetting(!s.LoadSFXSetting());
		Debug.Log(type + " " + (type == soundButtonType.music ? s.LoadBGMSetting() : s.LoadSFXSetting()));
	}
}
