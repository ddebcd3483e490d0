/// <summary>
/// EventManager's action lists, one per value; InitActions allocates nine.
/// </summary>
public enum GameActionType
{
	Update,
	FixedUpdate,
	DynamicUpdate,
	DynamicFixedUpdate,
	PrepareController,
	UpdateController,
	AudioPause,
	AudioPlay,
	RestartLevel
}
