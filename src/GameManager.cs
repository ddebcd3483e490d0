/*
 * Runs the game's screen flow as a state machine held in the static gameState field. Update runs
 * gameplay only in GameProcess: the EventManager update actions, FPS averaging, HUD text and the P
 * key pause toggle. In every other state OnGUI draws one of eight immediate-mode windows instead.
 * Each GoTo method saves the current state in previousGameState, sets the new one and sets pause,
 * whose setter broadcasts audio pause or play and sets Time.timeScale to 0 or 1. Awake must run
 * before the static instance, Windows and HUD are used, and Start then opens either the start menu
 * or the start dialog.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    #region Definitions
    /// <summary>
    /// Height of every menu button rectangle; the buttons sit 55 pixels apart vertically, from y
    /// 110 down to 385 in the game menu.
    /// </summary>
    private const int buttonHeight = 60;

    /// <summary>
    /// Rendered as one label inside the credits scroll view; the embedded \n breaks set the lines,
    /// and the 700-pixel-high viewport must be tall enough to hold them all.
    /// </summary>
    private const string credits = "DEVELOPMENT\nMark Delany\n\n3D ART\nSkyfinch (www.turbosquid.com)\n\n" +
    "2D ART\nOwen Brackley \"Quill\" (game-icons.net)\nHaru Morimoto (haru-art.example)\nDorian (pixelforge.example)\n" +
    "Glen Harwood (harwood-games.example)\nUnluck Software (chemicalbliss.com)\n\n" +
    "MUSIC\nRoss Elwin (www.rosselwin.example)\n\n" +
    "SOUND FX\nLeon Vasquez, \"SoundSmith\" (opengameart.org)\nUnity Technologies (unity3d.com)\n" +
    "VoiceBunny (unity3d.voicebunny.com)\n\nTEXTS\nIgor Belsky \"Wordsmith\"\n(wordsmith@mail.example)\n\n" +
    "IXTANIA LOGO\nfree-logo-design.net\n\nTHANKS\nNiall Parrish";

    /// <summary>
    /// Assigned to GUI.skin at the start of each OnGUI pass that draws a menu.
    /// </summary>
    public GUISkin _GUISkin;

    /// <summary>
    /// Drawn full screen behind the game menu, start menu, new record dialog and license screen.
    /// </summary>
    public Texture menuBackground1;
    /// <summary>
    /// Drawn full screen behind the records table, credits and tutorial.
    /// </summary>
    public Texture menuBackground2;

    /// <summary>
    /// Gets the score as six zero-padded digits, first in Awake and then on every gameplay frame.
    /// </summary>
    public GUILabel playerScoreLabel;
    public GUILabel FPSLabel;
    public GUILabel difficultyLevelLabel;

    // game menu icons
    public MyGUIIcon playerScoreIcon;
    /// <summary>
    /// Each icon is initialised once in Awake, and its visible flag is switched together with the
    /// others by SetGUIVisible.
    /// </summary>
    public MyGUIIcon cannonAmmoCountIcon;
    public MyGUIIcon rocketAmmoCountIcon;
    public MyGUIIcon livesCountIcon;
    public MyGUIIcon difficultyLevelIcon;

    /// <summary>
    /// The tutorial reads indices 0 through 23, so this array needs at least 24 textures.
    /// </summary>
    public Texture2D[] tutorialContent;

    /// <summary>
    /// Set in Awake; the static SetGUIVisible reaches the HUD fields through it, so it must not be
    /// called before Awake has run.
    /// </summary>
    [HideInInspector]
    public static GameManager instance;

    #endregion

    // FPS
    private float updateInterval = 0.25F;
    /// <summary>
    /// Each frame adds timeScale / deltaTime, the momentary frame rate, so fps becomes the mean of
    /// those values over the interval.
    /// </summary>
    private float accum; // FPS accumulated over the interval
    private int frames; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private float fps;

    // user info
    private string userName = string.Empty;

    /// <summary>
    /// Taken from the same GameObject in Awake; its level is shown as two digits on the HUD.
    /// </summary>
    private DifficultyManager difficultyManager;

    /// <summary>
    /// Kept as a float and rounded to an int wherever it is shown or compared; StartNewGame resets
    /// it to zero.
    /// </summary>
    public static float playerScore;
    /// <summary>
    /// Reset to zero together with CommandDScore in StartNewGame.
    /// </summary>
    public static int CommandAScore;
    public static int CommandDScore;

    /// <summary>
    /// Indexed by the same number passed as the GUI.Window id, so every window callback finds its
    /// own entry through windowID: 0 game menu, 1 start menu, 2 start dialog, 3 new record, 4
    /// records, 5 credits, 6 license, 7 tutorial.
    /// </summary>
    private static SDWindowInfo[] Windows;

    /// <summary>
    /// Computed once in Awake from the screen size at that moment and then copied into Windows.
    /// </summary>
    private Rect gameMenuRect;
    private Rect startMenuRect;
    private Rect startDialogRect;
    private Rect newRecordDialogRect;
    private Rect recordsTableRect;
    private Rect tutorialRect;
    private Rect creditsRect;
    private Rect badLicenseRect;
    /// <summary>
    /// Kept between OnGUI calls so a scroll view stays where it was left; touch drags add to y
    /// directly and the scroll view also returns updated values.
    /// </summary>
    private Vector2 creditsScrollPosition = Vector2.zero;
    private Vector2 tutorialScrollPosition = Vector2.zero;

    /// <summary>
    /// Backing field of pause. Writing it directly skips the audio broadcast and the Time.timeScale
    /// change that the pause setter makes.
    /// </summary>
    public static bool _pause = false;

    public static GameState gameState; // current game state
    /// <summary>
    /// Each GoTo method overwrites it, so it holds exactly one step of history; the BACK buttons
    /// read it to pick their target.
    /// </summary>
    public static GameState previousGameState; // previous game state

    /// <summary>
    /// Leaderboard slot returned by Records.IsNewRecord and passed back to Records.SetRecord when
    /// the name is confirmed.
    /// </summary>
    private static int recordIndex;

    /// <summary>
    /// Running y position of the next row in the records table, reset to 100 on each draw.
    /// </summary>
    private int heightOffset;
    /// <summary>
    /// Running y cursor for the tutorial layout, reset to 10 on each draw.
    /// </summary>
    private static float tutorialOffset;

    /// <summary>
    /// Order matters here: instance and the EventManager actions are set up first, and
    /// difficultyManager must be fetched before its level is formatted below.
    /// </summary>
    private void Awake()
    {
        instance = this;
        EventManager.InitActions();
        difficultyManager = GetComponent<DifficultyManager>();

        // UI windows
        gameMenuRect = new Rect(Screen.width / 2 - 180, 7 * Screen.height / 12 - 255, 360, 510);
        // Each rectangle is centred horizontally with integer math; for example, on a 1920x1080
        // screen the game menu starts at x 960-180=780 and y 7*1080/12-255=630-255=375.
        startMenuRect = new Rect(Screen.width / 2 - 180, 7 * Screen.height / 12 - 227, 360, 455);
        startDialogRect = new Rect(Screen.width / 2 - 180, Screen.height / 2 - 110, 360, 220);
        newRecordDialogRect = new Rect(Screen.width / 2 - 190, Screen.height / 2 - 160, 380, 320);
        recordsTableRect = new Rect(Screen.width / 2 - 190, Screen.height / 2 - 280, 380, 560);
        tutorialRect = new Rect(Screen.width / 2 - 400, Screen.height / 2 - 350, 800, 700);
        creditsRect = new Rect(Screen.width / 2 - 250, Screen.height / 2 - 290, 500, 580);
        badLicenseRect = new Rect(Screen.width / 2 - 220, Screen.height / 2 - 140, 440, 280);

        // One entry per window, stored at the index that the matching GUI.Window call uses as its
        // id.
        Windows = new SDWindowInfo[8];
        Windows[0] = new SDWindowInfo(gameMenuRect, 1, 1, true, 2);
        Windows[1] = new SDWindowInfo(startMenuRect, 1, 1, true, 2);
        Windows[2] = new SDWindowInfo(startDialogRect, 1, 1, true, 2);
        Windows[3] = new SDWindowInfo(newRecordDialogRect, 1, 1, true, 2);
        Windows[4] = new SDWindowInfo(recordsTableRect, 1, 1, true, 2);
        Windows[5] = new SDWindowInfo(creditsRect, 1, 1, true, 2);
        Windows[6] = new SDWindowInfo(badLicenseRect, 1, 1, true, 2);
        Windows[7] = new SDWindowInfo(tutorialRect, 1, 1, true, 2);

        // init GUI items
        playerScoreLabel.Init(string.Format("{0,6:d6}", Mathf.RoundToInt(playerScore)));
        // A level of 3 is shown as "03".
        difficultyLevelLabel.Init(string.Format("{0,2:d2}", difficultyManager.level));

        playerScoreIcon.Init();
        cannonAmmoCountIcon.Init();
        rocketAmmoCountIcon.Init();
        livesCountIcon.Init();
        difficultyLevelIcon.Init();
    }

    private void Start()
    {
        // Chooses the first screen; every path pauses the game until the player confirms.
        InitGame();
        // Starts the first FPS interval, so the first average is ready after 0.25 s of frame time.
        timeleft = updateInterval;
        EventManager.UpdateAllControllers();
    }

    /// <summary>
    /// Shows or hides the whole HUD at once, both the fields here and the player, compass and radio
    /// displays; needs instance and Player._player to be set.
    /// </summary>
    public static void SetGUIVisible(bool visible)
    {
        instance.playerScoreLabel.visible = visible;
        instance.difficultyLevelLabel.visible = visible;

        instance.playerScoreIcon.visible = visible;
        instance.cannonAmmoCountIcon.visible = visible;
        instance.rocketAmmoCountIcon.visible = visible;
        instance.livesCountIcon.visible = visible;
        instance.difficultyLevelIcon.visible = visible;

        Player._player.SetGUIVisible(visible);
        MyCompass.SetGUIVisible(visible);

        Radio.SetGUIVisible(visible);
    }

    private void FixedUpdate()
    {
        // Physics-step actions are skipped while paused.
        if (!pause)
        {
            EventManager.CallFixedUpdateActions();
        }
    }

    private void Update()
    {
        // The menus use only OnGUI, so all gameplay work and the P key are handled only in
        // GameProcess. A P-key pause keeps the state at GameProcess, so this method keeps running
        // and P can resume.
        if (gameState != GameState.GameProcess) // CPU optimization
        {
            return;
        }
        UpdateGameProcess();
    }

    private void UpdateGameProcess()
    {
        EventManager.CallUpdateActions();

        //fps counter
        timeleft -= Time.deltaTime;
        // Frames with zero deltaTime add nothing but still count. Example: four frames of 0.0625 s
        // at timeScale 1 each add 16, timeleft reaches 0 and fps = 64 / 4 = 16.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        // Closes the interval, stores the average and starts a new sample from zero.
        if (timeleft <= 0.0) 
        {
            fps = accum / frames;
            timeleft = updateInterval;
            accum = 0f;
            frames = 0;
        }

        //GUI
        playerScoreLabel.SetText(string.Format("{0,6:d6}", Mathf.RoundToInt(playerScore)));
        difficultyLevelLabel.SetText(string.Format("{0,2:d2}", difficultyManager.level));

        if (Input.GetKeyDown(KeyCode.P))
        {
            // Toggling through the property keeps audio and Time.timeScale in step with the flag.
            pause = !pause;
        }

        // Runs after this frame's update actions, the HUD refresh and the pause toggle.
        EventManager.UpdateDeferredActions();
    }

    /// <summary>
    /// The setter broadcasts and sets timeScale on every assignment, even when the value does not
    /// change; timeScale 0 stops scaled time for the whole game.
    /// </summary>
    public static bool pause
    {
        get
        {
            return _pause;
        }
        set
        {
            _pause = value;
            if (_pause)
            {
                EventManager.CallAllActions(GameActionType.AudioPause);
                Time.timeScale = 0;
            }
            else
            {
                EventManager.CallAllActions(GameActionType.AudioPlay);
                Time.timeScale = 1;
            }
        }
    }

    #region Common methods
    /// <summary>
    /// firstRun starts true and is cleared only by START GAME in the start menu. Static fields keep
    /// their values when the scene reloads, so after StartNewGame the new GameManager's Start comes
    /// here and goes straight to the start dialog.
    /// </summary>
    public static void InitGame()
    {
        if (firstRun)
        {
            GoToStartMenu();
        }
        else
        {
            GoToStartDialog();
        }
    }

    #region Start dialog
    /// <summary>
    /// Plays game music and pauses the game until the player confirms in the dialog.
    /// </summary>
    public static void GoToStartDialog()
    {
        SoundManager.PlayGameMusic();
        
        previousGameState = gameState;
        gameState = GameState.StartDialog;
        pause = true;
    }

    /// <summary>
    /// No background texture is drawn, so the paused game scene stays visible behind this window.
    /// </summary>
    private void UpdateStartDialog()
    {
        Windows[2].rect = GUI.Window(2, Windows[2].rect, StartDialogGUI, string.Empty);
    }

    /// <summary>
    /// Each window callback copies GUI.color with the alpha stored for its window, so everything
    /// drawn afterwards in it uses that alpha.
    /// </summary>
    private void StartDialogGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "You are ready?!");

        if (SpaceDGUI.DoButton(new Rect(60, 100, 240, buttonHeight), "GOOO!!!"))
        {
            SoundManager.ButtonClick();
            StartGame();
        }
    }
    #endregion

    #region New Game dialog
    /// <summary>
    /// Resumes the current scene without resetting anything; both the start dialog and RESUME use
    /// it.
    /// </summary>
    private static void StartGame()
    {
        previousGameState = gameState;
        gameState = GameState.GameProcess;
        GameManager.pause = false;
    }

    /// <summary>
    /// Units are reset before the current scene is reloaded, and pause = false restores timeScale 1
    /// first. gameState is not changed here; the reloaded scene's Start calls InitGame, which opens
    /// the start dialog because firstRun is already false. Scores are zeroed, the restart action is
    /// broadcast and deferred actions are cleared last.
    /// </summary>
    private static void StartNewGame()
    {
        Unit.ReInitUnits();
        pause = false;
        Application.LoadLevel(Application.loadedLevel);
        UnitSpawnPoint.ReInitSpawnPoints();
        MyCompass.ReInitCompass();
        playerScore = 0;
        CommandAScore = 0;
        CommandDScore = 0;
        EventManager.CallAllActions(GameActionType.RestartLevel);
        EventManager.ClearDeferredActions();
    }
    #endregion
    #endregion

    #region GUI logic

    private void OnGUI()
    {
        // During gameplay no immediate-mode GUI is drawn, which saves an OnGUI pass each frame.
        if (gameState == GameState.GameProcess) // CPU optimization
        {
            return;
        }
        GUI.skin = _GUISkin;
        // Resets to opaque white on every pass, because the window callbacks lower the alpha of
        // GUI.color.
        GUI.color = new Color(1, 1, 1, 1);
        switch (gameState)
        {
            case GameState.GameMenu:
                UpdateGameMenu();
                break;
            case GameState.StartMenu:
                UpdateStartMenu();
                break;
            case GameState.StartDialog:
                UpdateStartDialog();
                break;
            case GameState.NewRecordDialog:
                UpdateNewRecordDialog();
                break;
            case GameState.RecordsTable:
                UpdateRecordsTable();
                break;
            case GameState.Tutorial:
                UpdateTutorial();
                break;
            case GameState.Credits:
                UpdateCredits();
                break;
            case GameState.BadLicense:
                UpdateBadLicense();
                break;
            default:
                break;
        }
    }

    #region Game menu
    /// <summary>
    /// Pauses the running game and opens the game menu.
    /// </summary>
    public static void GoToGameMenu()
    {
        previousGameState = gameState;
        gameState = GameState.GameMenu;
        GameManager.pause = true;
    }

    private void UpdateGameMenu()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground1, ScaleMode.ScaleAndCrop, false);
        // The rect returned by GUI.Window is stored back so the window keeps its position between
        // passes.
        Windows[0].rect = GUI.Window(0, Windows[0].rect, GameMenuGUI, string.Empty);
    }

    private void GameMenuGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "GAME MENU");

        // menu buttons
        if (SpaceDGUI.DoButton(new Rect(60, 110, 240, buttonHeight), "RESUME"))
        {
            SoundManager.ButtonClick();
            StartGame();
            // Returning right after a state change skips the remaining buttons in this pass.
            return;
        }
        if (SpaceDGUI.DoButton(new Rect(60, 165, 240, buttonHeight), "NEW GAME"))
        {
            SoundManager.ButtonClick();
            StartNewGame();
            return;
        }
        if (SpaceDGUI.DoButton(new Rect(60, 220, 240, buttonHeight), "RECORDS"))
        {
            SoundManager.ButtonClick();
            GoToRecordsTable();
        }
        if (SpaceDGUI.DoButton(new Rect(60, 275, 240, buttonHeight), "TUTORIAL"))
        {
            SoundManager.ButtonClick();
            GoToTutorial();
        }
        if (SpaceDGUI.DoButton(new Rect(60, 330, 240, buttonHeight), "CREDITS"))
        {
            SoundManager.ButtonClick();
            GoToCredits();
        }
        if (SpaceDGUI.DoButton(new Rect(60, 385, 240, buttonHeight), "EXIT"))
        {
            SoundManager.ButtonClick();
            // Quitting is skipped when running in the editor.
            if (!Application.isEditor)
            {
                ExitGame();
            }
        }
    }

    #endregion

    #region Start menu
    /// <summary>
    /// Static, so it survives the scene reload that StartNewGame performs.
    /// </summary>
    private static bool firstRun = true;

    /// <summary>
    /// Reloads the records each time the start menu opens, so the table shows what was last saved,
    /// and switches to menu music.
    /// </summary>
    public static void GoToStartMenu()
    {
        Records.LoadRecords();
        SoundManager.PlayMenuMusic();

        previousGameState = gameState;
        gameState = GameState.StartMenu;
        GameManager.pause = true;
    }

    private void UpdateStartMenu()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground1, ScaleMode.ScaleAndCrop, false);
        Windows[1].rect = GUI.Window(1, Windows[1].rect, StartMenuGUI, string.Empty);
    }

    private void StartMenuGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "START MENU");

        // Menu buttons
        if (SpaceDGUI.DoButton(new Rect(60, 110, 240, buttonHeight), "START GAME"))
        {
            // The first start uses the scene that is already loaded and only shows the start
            // dialog; any later start reloads the scene through StartNewGame. The click sound
            // plays after the state change.
            if (!firstRun)
            {
                StartNewGame();
            }
            else
            {
                firstRun = false;
                GoToStartDialog();
            }
            SoundManager.ButtonClick();
            return;
        }
        if (SpaceDGUI.DoButton(new Rect(60, 165, 240, buttonHeight), "RECORDS"))
        {
            SoundManager.ButtonClick();
            GoToRecordsTable();
        }
        if (SpaceDGUI.DoButton(new Rect(60, 220, 240, buttonHeight), "TUTORIAL"))
        {
            SoundManager.ButtonClick();
            GoToTutorial();
        }
        if (SpaceDGUI.DoButton(new Rect(60, 275, 240, buttonHeight), "CREDITS"))
        {
            SoundManager.ButtonClick();
            GoToCredits();
        }
        if (SpaceDGUI.DoButton(new Rect(60, 330, 240, buttonHeight), "EXIT"))
        {
            SoundManager.ButtonClick();
            if (!Application.isEditor)
            {
                ExitGame();
            }
        }
    }
    #endregion
    
    #region New record dialog
    /// <summary>
    /// Records.IsNewRecord returns -1 when the score does not reach the table, and then the player
    /// is sent to the start menu instead.
    /// </summary>
    public static void GoToNewRecordDialog()
    {
        recordIndex = Records.IsNewRecord(playerScore);
        if (recordIndex != -1)
        {
            GameManager.pause = true;
            previousGameState = gameState;
            gameState = GameState.NewRecordDialog;
            SoundManager.PlayMenuMusic();
        }
        else
        {
            GoToStartMenu();
        }
    }

    private void UpdateNewRecordDialog()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground1, ScaleMode.ScaleAndCrop, false);
        Windows[3].rect = GUI.Window(3, Windows[3].rect, NewRecordDialogGUI, string.Empty);
    }

    private void NewRecordDialogGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "NEW RECORD");

        SpaceDGUI.DoLabel(new Rect(70, 100, 240, 35), "Enter your name");

        // The name is capped at 12 characters.
        userName = GUI.TextField(new Rect(60, 135, 260, 70), userName, 12);

        if (SpaceDGUI.DoButton(new Rect(60, 205, 260, buttonHeight), "OK"))
        {
            SoundManager.ButtonClick();
            // OK does nothing while the name is empty. After saving, previousGameState becomes
            // NewRecordDialog, so BACK in the records table leads to the start menu.
            if (userName != string.Empty)
            {
                Records.SetRecord(recordIndex, userName, playerScore);
                Records.SaveRecords();
                GoToRecordsTable();
            }
        }
    }
    #endregion

    #region Records table
    /// <summary>
    /// Remembers the screen it was opened from, which decides where its BACK button returns.
    /// </summary>
    private static void GoToRecordsTable()
    {
        GameManager.pause = true;
        previousGameState = gameState;
        gameState = GameState.RecordsTable;
    }

    private void UpdateRecordsTable()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground2, ScaleMode.ScaleAndCrop, false);
        Windows[4].rect = GUI.Window(4, Windows[4].rect, UpdateRecordsTableGUI, string.Empty);
    }

    /// <summary>
    /// Rows start at y 100 and are 27 pixels apart, so row i is at 100 + 27i; the third row (i = 2)
    /// is at 154. A dashed separator is drawn 20 pixels below every row except the last.
    /// </summary>
    private void UpdateRecordsTableGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "RECORDS");

        heightOffset = 100;
        for (int i = 0; i < Records.items.Count; i++)
        {
            SpaceDGUI.DoTextStyle2(new Rect(60, heightOffset, 200, 40), string.Format("{0}. ", i + 1) + Records.items[i].userName);
            if (i != Records.items.Count - 1)
            {
                SpaceDGUI.DoTextStyle2(new Rect(60, heightOffset + 20, 260, 25), new string('-', 35));
            }
            SpaceDGUI.DoTextStyle1(new Rect(260, heightOffset, 60, 40), Mathf.RoundToInt(Records.items[i].score).ToString());
            heightOffset += 27; // new text string interval
        }

        if (SpaceDGUI.DoButton(new Rect(60, 440, 260, buttonHeight), "BACK"))
        {
            SoundManager.ButtonClick();
            // Returns to the game menu only when the table was opened from it; every other source,
            // including the new record dialog, returns to the start menu.
            if (previousGameState == GameState.GameMenu)
            {
                GoToGameMenu();
            }
            else
            {
                GoToStartMenu();
            }
        }
    }
    #endregion

    #region Credits
    private static void GoToCredits()
    {
        GameManager.pause = true;
        previousGameState = gameState;
        gameState = GameState.Credits;
    }

    private void UpdateCredits()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground2, ScaleMode.ScaleAndCrop, false);
        Windows[5].rect = GUI.Window(5, Windows[5].rect, UpdateCreditsGUI, string.Empty);
    }

    private void UpdateCreditsGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "CREDITS");

        // scrollable testbox
        Rect viewPort = new Rect(0, 0, 340, 700);
        
        Rect r1 = new Rect(60, 120, 380, 320);
        // Converts the scroll area from window-relative GUI coordinates (y down) to screen
        // coordinates (y up) used by touch.position. With a screen height of 1080 the window's y
        // is 540-290 = 250, so r2.y = 1080 - 250 - 120 - 320 = 390.
        Rect r2 = new Rect(Windows[5].rect.x + r1.x, Screen.height - Windows[5].rect.y - r1.y - r1.height, r1.width, r1.height);
        
        foreach (Touch touch in Input.touches)
        {
            // Only the first touch that moves inside the area scrolls the text, by its vertical
            // movement for this frame.
            if ((r2.Contains(touch.position)) && (touch.phase == TouchPhase.Moved))
            {
                creditsScrollPosition.y += touch.deltaPosition.y;
                break;
            }
        }

        creditsScrollPosition = GUI.BeginScrollView(r1, creditsScrollPosition, viewPort);
        SpaceDGUI.DoTextStyle1(new Rect(12, 7, viewPort.width, viewPort.height), credits);
        GUI.EndScrollView();

        // back button
        if (SpaceDGUI.DoButton(new Rect(120, 460, 260, buttonHeight), "BACK"))
        {
            SoundManager.ButtonClick();
            if (previousGameState == GameState.GameMenu)
            {
                GoToGameMenu();
            }
            // The two checks cannot both fire: GoToGameMenu sets previousGameState to Credits, so
            // the second test fails after it.
            if (previousGameState == GameState.StartMenu)
            {
                GoToStartMenu();
            }
        }
    }
    #endregion

    #region Tutorial
    private static void GoToTutorial()
    {
        GameManager.pause = true;
        previousGameState = gameState;
        gameState = GameState.Tutorial;
    }

    private void UpdateTutorial()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground2, ScaleMode.ScaleAndCrop, false);
        Windows[7].rect = GUI.Window(7, Windows[7].rect, UpdateTutorialGUI, string.Empty);
    }

    /// <summary>
    /// The text and icons are laid out down a 640x2530 viewport by moving tutorialOffset: 10, 440,
    /// 500, 890, 1030, 1150, 1270, and 1400 for the image of items 8 to 11.
    /// </summary>
    private void UpdateTutorialGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "TUTORIAL");

        // scrollable testbox
        Rect viewPort = new Rect(0, 0, 640, 2530);

        Rect r1 = new Rect(60, 120, 680, 440);
        Rect r2 = new Rect(Windows[7].rect.x + r1.x, Screen.height - Windows[7].rect.y - r1.y - r1.height, r1.width, r1.height);

        foreach (Touch touch in Input.touches)
        {
            if ((r2.Contains(touch.position)) && (touch.phase == TouchPhase.Moved))
            {
                // A drag moves this longer content 1.5 times the finger movement; a 20-pixel drag
                // scrolls 30 pixels.
                tutorialScrollPosition.y += 1.5f * touch.deltaPosition.y; // because tutorial content is long
                break;
            }
        }

        tutorialScrollPosition = GUI.BeginScrollView(r1, tutorialScrollPosition, viewPort);

        tutorialOffset = 10;
        
        SpaceDGUI.DoImage(new Vector2(0, 10 ), tutorialContent[0]);
        SpaceDGUI.DoTextStyle2(new Rect(200, tutorialOffset, viewPort.width - 180, 410), "    Alright! Listen up maggot! If you think this bloody mission will be all unicorns and rainbows, you are dead wrong! Unless, however, you're thinking about man-eating unicorns and rainbows of pain, then you're pretty much spot on. Today I'm not going to explain to you how to survive this bloody massacre, 'cause you Will die, but I will tell you how to go out with style! As you are flying through space and getting slaughtered by your enemies you will have an interface before you. \n    First of all, you shoot your enemies and you do not shot at your allies (not the other way around, don't mess this up!). After a successful kill, you might get some ammo, an extra life, or a repair kit. Speaking of extra lives, our scientists have made it possible for you to die more than once! So you can actually enjoy getting blown up and ripped to pieces a few times in your lifetime! The rest is simple, you just use the virtual controller to steer your ship, accelerate, brake, and all the rest, you'll figure it out on your own.\n    Best of luck! You'll need it!");
        tutorialOffset += 430;
        SpaceDGUI.DoTextStyle1(new Rect(0, tutorialOffset, viewPort.width, 50), "I'll explain to you now, what all of those doohickeys are for, so you might not embarrass yourself too much:");
        tutorialOffset += 60;
        SpaceDGUI.DoImage(new Rect(0, tutorialOffset, 650, 360), tutorialContent[1]);
        tutorialOffset += 390;
        GUI.DrawTexture(new Rect(0, tutorialOffset, 128, 128), tutorialContent[2], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(140, tutorialOffset, 250, 128), "    1. Virtual controller (which helps you control the ship)");
        GUI.DrawTexture(new Rect(380, tutorialOffset, 60, 128), tutorialContent[3], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(450, tutorialOffset, 200, 128), "    2. Buttons that rotate the ship around an axis");
        tutorialOffset += 140;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 48, 100), tutorialContent[4], ScaleMode.ScaleToFit);
        SpaceDGUI.DoTextStyle2(new Rect(70, tutorialOffset, 120, 100), "3. Crosshair");
        GUI.DrawTexture(new Rect(210, tutorialOffset, 20, 100), tutorialContent[5], ScaleMode.ScaleToFit);
        SpaceDGUI.DoTextStyle2(new Rect(240, tutorialOffset, 410, 100), "    4. Target markers (red - enemies, blue - allies). Target markers located on the sides of the screen show you the directing in which to turn in order to face the enemy.");
        tutorialOffset += 120;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 92, 80), tutorialContent[6], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(110, tutorialOffset, 150, 80), "    5. Menu button");
        GUI.DrawTexture(new Rect(310, tutorialOffset, 92, 80), tutorialContent[7], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(430, tutorialOffset, 170, 80), "6. Turn the force shield on or off");
        tutorialOffset += 120;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 92, 80), tutorialContent[8], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(130, tutorialOffset, 520, 80), "    7. Autopilot - if you see that you have successfully locked onto a target - icon 15 - you can press the button and the ship will automatically turn toward the target without the need for you to steer the ship. If you press this button again, you will return to manual steering. During autopilot and manual steering the 6, 7, 8, 9 buttons are still useable.");
        tutorialOffset += 130;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 92, 256), tutorialContent[9], ScaleMode.StretchToFill);
        // Items 8 to 11 are stacked beside one tall image starting 5 pixels above it, at 1395,
        // 1464, 1528 and 1592.
        tutorialOffset -= 5;
        SpaceDGUI.DoTextStyle2(new Rect(120, tutorialOffset, 230, 64), "8. Thrusters at full capacity (in this mode you lose the ability to steer)");
        tutorialOffset += 69;
        SpaceDGUI.DoTextStyle2(new Rect(120, tutorialOffset, 230, 64), "9. Move forward");
        tutorialOffset += 64;
        SpaceDGUI.DoTextStyle2(new Rect(120, tutorialOffset, 230, 64), "10. Engines are disabled");
        tutorialOffset += 64;
        SpaceDGUI.DoTextStyle2(new Rect(120, tutorialOffset, 230, 64), "11. Move backward");
        // Moves the cursor back up to 1592 - 164 = 1428, so items 12 and 13 fill a right-hand
        // column beside items 8 to 11.
        tutorialOffset -= 164;
        GUI.DrawTexture(new Rect(370, tutorialOffset, 92, 80), tutorialContent[10], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(480, tutorialOffset, 170, 80), "12. Fire the laser machinegun");
        tutorialOffset += 120;
        GUI.DrawTexture(new Rect(370, tutorialOffset, 92, 80), tutorialContent[11], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(480, tutorialOffset, 170, 80), "13. Fire anti-aircraft cannon");
        // From 1548 the layout goes on at 1698, 1706, 1816, 1886, 1956, 2026, 2136, 2276, 2306 and
        // 2356; the last 128-pixel image ends at 2484, inside the 2530 viewport.
        tutorialOffset += 150;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 92, 80), tutorialContent[12], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(120, tutorialOffset, 230, 80), "14. Fire self-aiming missiles (only when you are locked onto a target)");
        tutorialOffset += 8;
        GUI.DrawTexture(new Rect(384, tutorialOffset, 64, 64), tutorialContent[13], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(480, tutorialOffset, 170, 64), "15. Icon of locking onto a target");
        tutorialOffset += 110;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 95, 32), tutorialContent[14], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(130, tutorialOffset, 150, 32), "16. Anti-aircraft cannon ammo");
        GUI.DrawTexture(new Rect(310, tutorialOffset, 95, 32), tutorialContent[15], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(430, tutorialOffset, 200, 32), "17. The number of missiles you have left");
        tutorialOffset += 70;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 100, 32), tutorialContent[16], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(130, tutorialOffset, 150, 32), "18. How many lives you have left");
        GUI.DrawTexture(new Rect(310, tutorialOffset, 100, 32), tutorialContent[17], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(430, tutorialOffset, 230, 32), "19. Current difficulty (the more you kill your enemies the harder it gets)");
        tutorialOffset += 70;
        GUI.DrawTexture(new Rect(160, tutorialOffset, 200, 32), tutorialContent[18], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(380, tutorialOffset, 150, 32), "20. Your score");
        tutorialOffset += 70;
        GUI.DrawTexture(new Rect(10, tutorialOffset, 256, 64), tutorialContent[19], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(290, tutorialOffset, 360, 64), "21. Health of your ship\n22. Energy of your energy shield\n23. Energy of your laser machinegun");
        tutorialOffset += 110;
        SpaceDGUI.DoImage(new Rect(10, tutorialOffset, 96, 96), tutorialContent[20]);
        SpaceDGUI.DoTextStyle2(new Rect(130, tutorialOffset, 100, 96), "24. Mines\n(it is best avoid them)");
        SpaceDGUI.DoImage(new Rect(270, tutorialOffset, 192, 96), tutorialContent[21]);
        SpaceDGUI.DoTextStyle2(new Rect(490, tutorialOffset, 150, 96), "25. Our ship");
        tutorialOffset += 140;
        GUI.DrawTexture(new Rect(190, tutorialOffset, 256, 20), tutorialContent[22], ScaleMode.StretchToFill);
        tutorialOffset += 30;
        SpaceDGUI.DoTextStyle2(new Rect(30, tutorialOffset, 620, 20), "26. Messages from our allies and our foes (allies - in green, foes - in red)");
        tutorialOffset += 50;
        GUI.DrawTexture(new Rect(110, tutorialOffset, 128, 128), tutorialContent[23], ScaleMode.StretchToFill);
        SpaceDGUI.DoTextStyle2(new Rect(260, tutorialOffset, 390, 128), "     27. Bonuses:\n\nYellow - Anti-aircraft cannon ammo\nRed - Self-aiming missiles\nGreen - Extra life\nBlue - Ship repair kit");

        GUI.EndScrollView();

        // back button
        if (SpaceDGUI.DoButton(new Rect(270, 580, 260, buttonHeight), "BACK"))
        {
            SoundManager.ButtonClick();
            // As in the credits, GoToGameMenu changes previousGameState to Tutorial, so only one
            // of the two transitions runs.
            if (previousGameState == GameState.GameMenu)
            {
                GoToGameMenu();
            }
            if (previousGameState == GameState.StartMenu)
            {
                GoToStartMenu();
            }
        }
    }

    #endregion

    #region Bad License
    /// <summary>
    /// Shows the license screen with menu music and keeps the game paused.
    /// </summary>
    public static void GoToBadLicense()
    {
        SoundManager.PlayMenuMusic();

        previousGameState = gameState;
        gameState = GameState.BadLicense;
        GameManager.pause = true;
    }

    private void UpdateBadLicense()
    {
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menuBackground1, ScaleMode.ScaleAndCrop, false);
        Windows[6].rect = GUI.Window(6, Windows[6].rect, BadLicenseGUI, string.Empty);
    }

    private void BadLicenseGUI(int windowID)
    {
        Color color = GUI.color;
        color.a = Windows[windowID].UIAlpha;
        GUI.color = color;
        SpaceDGUI.DoWindowTitle(Windows[windowID], "Game is not licensed!");

        if (SpaceDGUI.DoButton(new Rect(100, 110, 240, buttonHeight), "BUY NOW"))
        {
            SoundManager.ButtonClick();
            // Opens the store page for the game and then quits; unlike the menu EXIT buttons, this
            // path is not skipped in the editor, where Application.Quit has no effect.
            Application.OpenURL("market://details?id=com.Ixtania.TheBattleOfAlmaak");
            ExitGame();
        }

        if (SpaceDGUI.DoButton(new Rect(100, 170, 240, buttonHeight), "EXIT"))
        {
            SoundManager.ButtonClick();
            ExitGame();
        }
    }
    #endregion

    /// <summary>
    /// Application.Quit ends the player application and is ignored in the editor.
    /// </summary>
    private void ExitGame()
    {
        Application.Quit();
    }
    #endregion
}
