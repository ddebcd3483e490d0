using UnityEngine;

/// <summary>
/// The radio's message line on the HUD.
/// </summary>
public class Radio : MonoBehaviour
{
	public GUILabel messageLabel;
	static Radio radio;

	void Awake()
	{
		radio = this;
		messageLabel.Init(string.Empty);
	}

	public static void SetGUIVisible(bool visible)
	{
		radio.messageLabel.visible = visible;
	}
}
