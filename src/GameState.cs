/// <summary>
/// The game's screens and phases; Player's controls act only in GameProcess.
/// </summary>
public enum GameState
{
	StartMenu,
	StartDialog,
	GameProcess,
	GameMenu,
	NewRecordDialog,
	RecordsTable,
	Tutorial,
	Credits,
	BadLicense
}
