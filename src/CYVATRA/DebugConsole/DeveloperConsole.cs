/*
 * Provides an in-game developer console built on AbstractDeveloperConsole, where OnAwake registers
 * eight toolbar tabs, each backed by one of the Draw methods below, and those methods call game
 * managers directly to change credits, prefs, worlds, levels, costumes, achievements, missions and
 * multiplayer settings. While the component is enabled, every message reported through LogCallback
 * is collected into an in-memory list that the Log tab shows with type colours, a stack trace pane
 * and a copy button. The Log tab also hosts a command line: submitted text is split on spaces and
 * dispatched through a static table of named delegates filled by RegisterCommand, with a static
 * history browsable with the arrow keys. An optional statistics overlay, switched by ShowStats,
 * averages frame times over a sixty-sample ring buffer and prints memory figures from the Unity
 * profiler.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Text;
using elbeRo;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Debugging;
using elbeRo.Debugging.Logging;
using elbeRo.Platform;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Singleton;
using elbeRo.Localization;
using elbeRo.UI.Window;
using elbeRo.Pooling;
using elbeRo.Serialization;
using CYVATRA.World;
using CYVATRA.Level;
using CYVATRA.GameLogic;
using CYVATRA.Game.Costumes;
using CYVATRA.Platform.PushNotifications;
using CYVATRA.Shop;
using CYVATRA.Ads;
using CYVATRA.Show;
using CYVATRA.Multiplayer;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Game;
using CYVATRA.Game.Missions;
using CYVATRA.Game.Missions.Records;
using CYVATRA.Game.DressUp;
using CYVATRA.Game.DressUp.UI;
using GUIUtility = elbeRo.Debugging.GUIUtility;

namespace CYVATRA.DebugConsole
{
  /// <summary>
  /// Static members (command table, history, combo boxes and several scroll positions) are shared
  /// by every instance and keep their values across enable and disable, while instance fields hold
  /// per-console state such as the collected logs and the text being typed.
  /// </summary>
  [AddComponentMenu("Bratenia/Debug/Developer Console")]
  public class DeveloperConsole : AbstractDeveloperConsole<DeveloperConsole>
  {        
    /// <summary>
    /// A command receives the words after its name; the string it returns is written to the log by
    /// ExecuteCommand, so it acts as the command's visible reply in the Log tab.
    /// </summary>
    public delegate string CommandDelegate(params string[] args);

    /// <summary>
    /// Maps a command name to a possibly multicast delegate; names are matched exactly and
    /// case-sensitively against the first space-separated word, since the default string comparer
    /// of Dictionary is ordinal.
    /// </summary>
    private static Dictionary<string, CommandDelegate> consoleCommandDelegates = new Dictionary<string, CommandDelegate>();
    
    /// <summary>
    /// One captured log entry; selectedLog holds its own copy of the struct, which is why Clear Log
    /// resets selectedLog as well as emptying the list.
    /// </summary>
    private struct Log
    {
      public string   message;
      public string   stackTrace;
      public LogType  type;
    }
        
    /// <summary>
    /// Index into Localizer.Languages for the language grid; it starts at 0 whatever the current
    /// language is, so the grid highlights the first entry until another one is picked.
    /// </summary>
    private int       languageIndex = 0;
    private Vector2   logScrollPosition = Vector2.zero;    
    private List<Log> logs = new List<Log>();        
    /// <summary>
    /// Null until a log row is clicked; the detail pane then shows an empty label.
    /// </summary>
    private Log?      selectedLog = null;
    private Vector2   stackTraceScrollPosition = Vector2.zero;
    /// <summary>
    /// Text of the command line; it is emptied after each submission.
    /// </summary>
    private string    command = string.Empty;
    
    /// <summary>
    /// Every submitted command in order, including unknown ones and repeats.
    /// </summary>
    private static List<string> commandStack = new List<string>();
    /// <summary>
    /// Cursor into commandStack for arrow-key browsing; a value equal to Count means past the
    /// newest entry, so the first Up press lands on the latest command.
    /// </summary>
    private static int          commandIndex = 0;    
    
    protected GUIStyle logListStyle;
    
    /// <summary>
    /// Set through ShowStats; when true, OnGUI draws the statistics window after the base console.
    /// </summary>
    private bool showStats = false;

    // Log type colors.
    private static readonly Dictionary<LogType, Color> logTypeColors = new Dictionary<LogType, Color>()
    {
      { LogType.Assert    , Color.white  },
      { LogType.Error     , Color.red    },
      { LogType.Exception , Color.red    },
      { LogType.Log       , Color.white  },
      { LogType.Warning   , Color.yellow },
    };

    // Player Prefs Values.
    private static Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Username being edited in the Multiplayer tab; Apply is enabled only while it differs from
    /// currentUserName.
    /// </summary>
    private string newUserName = string.Empty;
    /// <summary>
    /// Last value read from or written to the MultiplayerUsername preference; refreshed on every
    /// Show call.
    /// </summary>
    private string currentUserName = string.Empty;
    private float pushNotificationInterval = 60.0f;
    
    // Level Values.
    private AbstractLevelData             level = null;
    /// <summary>
    /// World and level picked in the Level tab; picking another world does not clear the level, so
    /// the right pane can keep showing a level from a different world.
    /// </summary>
    private AbstractWorld                 world = null;
    private string                        levelName = string.Empty;
    private string                        worldName = string.Empty;
    /// <summary>
    /// Star count and unlock flag written by Apply to Level; they are not read back from the
    /// selected level, so they keep their last values across selections.
    /// </summary>
    private int                           levelStars = 3;
    private bool                          unlockedLevel = true;
    /// <summary>
    /// Satisfaction value assigned to the audience by Finish Level.
    /// </summary>
    private int                           audience = 100;
    /// <summary>
    /// Combo boxes used by LevelField and WorldField; being static, their selected index survives
    /// across instances.
    /// </summary>
    private static ComboBox               worldComboBox = new ComboBox();
    private static ComboBox               levelComboBox = new ComboBox();
    private static Vector2                worldsScrollPos = Vector2.zero;
    private static Vector2                levelListScrollPos = Vector2.zero;
    /// <summary>
    /// Static so the Show Details toggle stays set while switching tabs or levels.
    /// </summary>
    private static bool                   showLevelDetails = false;

    // Achievements Values.
    private Vector2 achievementsScrollPosition = Vector2.zero;
    
    // Costume Values.
    private Vector2 costumesScrollPosition = Vector2.zero;
        
    // Performance counter.
    private StringBuilder stringBuilder = new StringBuilder(400);
    /// <summary>
    /// Ring buffer of the last numSamples unscaled frame times, filled by DrawStats; index is the
    /// next slot to overwrite.
    /// </summary>
    private float[] deltaTimes = new float[numSamples];
    private int index = 0;
    private const int numSamples = 60;

    /// <summary>
    /// Registering the same name twice combines both delegates; on invocation every handler runs in
    /// registration order and only the last one's return value is logged. Example: two handlers for
    /// give both execute, and the reply shown is the second one's.
    /// </summary>
    public static void RegisterCommand(string command, CommandDelegate commandDelegate)
    {
      if(consoleCommandDelegates.ContainsKey(command))
        consoleCommandDelegates[command] += commandDelegate;
      else
        consoleCommandDelegates[command] = commandDelegate;
    }

    /// <summary>
    /// Logs the raw line, appends it to the history even when no command matches, then dispatches
    /// on the first space-separated word. Example: give 10 coins looks up give and passes ["10",
    /// "coins"]; a name with no handler produces only the echo line.
    /// </summary>
    private static void ExecuteCommand(string command)
    {
      Debug.Log("Command: " + command);

      commandStack.Add(command);

      string[] commandComponents = command.Split(' ');
      
      if(commandComponents.Length > 0 && consoleCommandDelegates.ContainsKey(commandComponents[0]))
      {
        // Arguments are everything after the first word; consecutive spaces yield empty-string
        // arguments, so give followed by two spaces and 10 passes ["", "10"], and a leading space
        // makes the first word empty so nothing matches.
        string[] commandArguments = Regex.Split(command, " ").Skip(1).ToArray();
        // Invokes the delegate and writes its return value to the log, which reaches
        // HandleLogCallback and appears in the Log tab while the console is enabled.
        Debug.Log(consoleCommandDelegates[commandComponents[0]](commandArguments));
      }
    }

    /// <summary>
    /// Registers the tabs in toolbar order after the base initialisation, then initialises the
    /// runtime game settings.
    /// </summary>
    protected override void OnAwake()
    {
      base.OnAwake();

      AddToolbarEntry("Log"        , DrawLogs          );
      AddToolbarEntry("Player"     , DrawPlayerPrefs   );
      AddToolbarEntry("Achievements" , DrawAchievementsGUI );
      AddToolbarEntry("Costumes"   , DrawCostumesGUI   );
      AddToolbarEntry("Level"      , DrawLevelGUI      );
      AddToolbarEntry("General"    , DrawGeneralGUI    );
      AddToolbarEntry("Mission"    , DrawMissionGUI    );
      AddToolbarEntry("Multiplayer", DrawMultiplayerGUI);

      RuntimeGameSettings.Initialize();
    }

    /// <summary>
    /// Subscribes the log collector; paired with the removal in OnDisable, so repeated enable
    /// cycles attach exactly one handler and a disabled console stops collecting.
    /// </summary>
    protected override void OnEnable()
    {
      base.OnEnable();
      LogCallback.OnLogCallback += HandleLogCallback;
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      LogCallback.OnLogCallback -= HandleLogCallback;
    }

    /// <summary>
    /// InitStyles runs after base.OnGUI on every pass but builds logListStyle only once; the stats
    /// window is drawn last, after the console.
    /// </summary>
    protected override void OnGUI()
    {
      base.OnGUI();  
      InitStyles();
      if(showStats)
        DrawStats();
    }

    /// <summary>
    /// Reloads the username from preferences each time the console is shown or hidden, discarding
    /// an unapplied edit in the Username field.
    /// </summary>
    protected override void Show(bool enable)
    {
      base.Show(enable);
      currentUserName = PlayerPrefsManager.GetString("MultiplayerUsername", string.Empty);
      newUserName = currentUserName;
    }

    /// <summary>
    /// Builds logListStyle once: white text, font size scaled by sizeFactor, a 2x2 texture as the
    /// hover and onHover background, one pixel of padding on every side and word wrap so long
    /// messages span several lines.
    /// </summary>
    protected override void InitStyles()
    {
      base.InitStyles();

      if(logListStyle == null)
      {
        logListStyle = new GUIStyle();
        logListStyle.normal.textColor = Color.white;
        logListStyle.fontSize = Mathf.RoundToInt(logListStyle.fontSize * sizeFactor);
        logListStyle.onHover.background = logListStyle.hover.background = new Texture2D(2, 2);
        logListStyle.padding.left = logListStyle.padding.right = logListStyle.padding.top = logListStyle.padding.bottom = 1;
        logListStyle.wordWrap = true;
      }
    }

    /// <summary>
    /// Restores Time.timeScale to 1 on quit in case it was left changed.
    /// </summary>
    protected override void OnApplicationQuit()
    {
      base.OnApplicationQuit();
      Time.timeScale = 1.0f; // To be sure :)
    }
   
    /// <summary>
    /// Draws, top to bottom, the clear button, the colour-coded log list, the detail pane with its
    /// copy button and the command line; key handling for the command line runs before the text
    /// field is laid out in the same pass.
    /// </summary>
    private void DrawLogs()
    {      
      using(new GUILayout.HorizontalScope())
      {
        if(GUILayout.Button("Clear Log", largeButton))
        {
          selectedLog = null;
          logs.Clear();
        }

        GUILayout.FlexibleSpace();
      }

      // log list.
      logScrollPosition = GUILayout.BeginScrollView(logScrollPosition, "box");
      {
        Color cColor = GUI.contentColor;

        for(int i = 0; i < logs.Count; i++)
        {
          Log log = logs[i];

          // Colours each row by its type; the colour table has an entry for all five LogType
          // values, so the lookup finds every type.
          GUI.contentColor = logTypeColors[log.type];

          // Clicking a row copies that entry into selectedLog for the detail pane.
          if(GUILayout.Button(log.message, logListStyle))
            selectedLog = log;
        }

        // Restores the content colour so later controls are not tinted by the last row's type.
        GUI.contentColor = cColor;
      }
      GUILayout.EndScrollView();

      // log details.
      using(new GUILayout.HorizontalScope())
      {
        // The detail pane is a quarter of the screen height, e.g. 270 pixels on a 1080-pixel-tall
        // screen.
        stackTraceScrollPosition = GUILayout.BeginScrollView(stackTraceScrollPosition, "box", GUILayout.Height(Screen.height * 0.25f));
        {
          if(selectedLog.HasValue)
          {
            Color cColor = GUI.contentColor;
            GUI.contentColor = logTypeColors[selectedLog.Value.type];
            GUILayout.Label(selectedLog.Value.message + "\n\n" + selectedLog.Value.stackTrace, largeLabel, GUILayout.ExpandWidth(true));
            GUI.contentColor = cColor;
          }
          else 
          {
            GUILayout.Label(string.Empty, largeLabel, GUILayout.ExpandWidth(false));
          }
        }
        GUILayout.EndScrollView();

        if(GUILayout.Button("Copy", largeButton, GUILayout.ExpandWidth(false)))
        {
          if(selectedLog.HasValue)
          {
            // Writes message and stack trace to the clipboard by setting systemCopyBuffer through
            // reflection with static non-public binding flags; the fully qualified name is needed
            // because GUIUtility is aliased to the elbeRo type in this file.
            Type guiUtilityType = typeof(UnityEngine.GUIUtility);
            PropertyInfo systemCopyBufferProperty = guiUtilityType.GetProperty("systemCopyBuffer", (BindingFlags.Static | BindingFlags.NonPublic));
            systemCopyBufferProperty.SetValue(null, selectedLog.Value.message + "\n\n" + selectedLog.Value.stackTrace, null);
          }
        }
      }

      // Keys are handled only while the command field has focus: Return submits a non-empty
      // command, empties the field and moves the history cursor past the newest entry, while Up
      // and Down step through history, clamped to its ends.
      if(Event.current.type == EventType.KeyDown && GUI.GetNameOfFocusedControl() == "commandInput")
      {
        if(Event.current == Event.KeyboardEvent("return"))
        {
          if(!string.IsNullOrEmpty(command))
          {
            ExecuteCommand(command);
            command = string.Empty;
            commandIndex = commandStack.Count;
          }          
        }
        else 
        switch(Event.current.keyCode)
        {
          case KeyCode.Return:
          {
            if(!string.IsNullOrEmpty(command))
            {
              ExecuteCommand(command);
              command = string.Empty;
              commandIndex = commandStack.Count;
            }
            break;
          }
          case KeyCode.UpArrow:
          {
            // Example: with three stored commands and the cursor at 3, Up gives 2 and loads the
            // newest; further presses stop at 0. With an empty history the field text is left
            // unchanged.
            commandIndex = Mathf.Clamp(commandIndex - 1, 0, commandStack.Count - 1);
            command = (commandStack.Count > 0 && commandIndex >= 0) ? commandStack[commandIndex] : command;
            break;
          }
          case KeyCode.DownArrow:
          {
            // Down stops at the newest entry rather than returning to an empty field: from 2 of
            // three entries it stays at 2.
            commandIndex = Mathf.Clamp(commandIndex + 1, 0, commandStack.Count - 1);
            command = (commandStack.Count > 0 && commandIndex >= 0) ? commandStack[commandIndex] : command;
            break;
          }
        }
      }

      using(new GUILayout.HorizontalScope())
      {
        // Names the text field so the focus checks above and below can find it.
        GUI.SetNextControlName("commandInput");

        string newCommand = GUILayout.TextField(command, largeTextField, GUILayout.ExpandWidth(true));

        // Any edit moves the history cursor past the newest entry, so the next Up starts again
        // from the latest command.
        if(command != newCommand)
        {
          command       = newCommand;
          commandIndex  = commandStack.Count;
        }
        
        // GUI focus is always lost when KeyBtn is clicked.
        if(GUI.GetNameOfFocusedControl() == string.Empty)
          GUI.FocusControl("commandInput");

        // OK does the same as Return and ignores an empty field.
        if(GUILayout.Button("OK", largeButton, GUILayout.ExpandWidth(false)) && !string.IsNullOrEmpty(command))
        {
          ExecuteCommand(command);
          command = string.Empty;
          commandIndex = commandStack.Count;
        }        
      }

      // Leaves the content colour white for whatever is drawn after this tab.
      GUI.contentColor = Color.white;
    }    

    /// <summary>
    /// The language grid lays out Localizer.Languages three per row and applies a new choice at
    /// once; the credit buttons act on the Coin currency only.
    /// </summary>
    private void DrawPlayerPrefs()
    {
      using(new GUILayout.VerticalScope())
      {
        // Language Mode.
        using(new GUILayout.HorizontalScope())
        {
          int index = GUILayout.SelectionGrid(languageIndex, Localizer.Languages, 3, largeButton);
          if(languageIndex != index)
          {
            languageIndex = index;
            Localizer.CurrentLanguage = Localizer.Languages[languageIndex];
          }
        }
                
        using(new GUILayout.HorizontalScope())
        {
          // Add 1'000'000 Credits.
          if(GUILayout.Button("Add 1000000 Credits", largeButton))
          {
            LocalPlayer.AddCredits(1000000, MoneyType.Coin,null,null);
          }

          // Reset Credits.
          if(GUILayout.Button("Reset Credits", largeButton))
          {
            // Removes exactly the current coin balance, bringing it to zero.
            LocalPlayer.RemoveCredits(LocalPlayer.GetCredits(MoneyType.Coin), MoneyType.Coin,null,null,null);
          }

          // Remove 1'000'000 Credits.
          if(GUILayout.Button("Remove 1000000 Credits", largeButton))
          {
            // Clamped so no more than the balance is removed: with 250000 coins the button removes
            // 250000, with 3000000 it removes 1000000.
            LocalPlayer.RemoveCredits(Mathf.Clamp(1000000, 0, LocalPlayer.GetCredits(MoneyType.Coin)), MoneyType.Coin,null,null,null);
          }
        }

        using(new GUILayout.HorizontalScope())
        {
          if(GUILayout.Button("Reset Player Prefs", largeButton))
          {
            // Deletes every PlayerPrefs key without writing any defaults back, unlike Reset
            // Everything.
            PlayerPrefs.DeleteAll();
          }

          // Reset Progress.
          if(GUILayout.Button("Reset Everything", largeButton))
          {
            // Clears all prefs, then writes fixed values over numbered keys: trick and tutorial
            // flags for indices 0 to 99, level unlock flags for 0 to 999, and costume ownership,
            // unlock and new-costume notice flags for 0 to 99, finally selecting costume 0. Ids
            // outside these ranges are not written by the loops.
            PlayerPrefs.DeleteAll();

            for(int i = 0; i < 100; ++i)
              PlayerPrefsManager.SetBool("IsNewTrick" + i, true);

            for(int i = 0; i < 100; ++i)
              PlayerPrefsManager.SetInt("TutorialScreenAccepted" + i, 0);

            // Reset level progress.
            for(int i = 0; i < 1000; ++i)
              CloudSave.SetBool("LevelUnlocked" + i, false, (target, cloud) => target);

            for(int i = 0; i < 100; ++i)
            {
              // The merge callback passed to CloudSave here and below returns its first argument.
              CloudSave.SetBool("HasCostume" + i, false, (target, cloud) => target);
              CloudSave.SetBool("CostumeUnlocked" + i, false, (target, cloud) => target);

              // Set "Already shown" of new costume notices to false
              PlayerPrefsManager.SetInt("ShouldShowNewCostume" + i, 1);
            }

            CloudSave.SetInt("SelectedCostume", 0, (target, cloud) => target);
          }
        }
      }
    }

    /// <summary>
    /// Each settings row is a title a third of rowWidth wide followed by equal-width option
    /// buttons; the active option is tinted green with yellow text, and colours are restored after
    /// each button. Example: a 1080-pixel-wide screen gives rowWidth 1056, a 352-pixel title and
    /// 352-pixel buttons for two options.
    /// </summary>
    private void DrawMultiplayerGUI()
    {
      Color originalBackgroundColor = GUI.backgroundColor;
      Color originalContentColor = GUI.contentColor;
      int rowWidth = Screen.width - 24;
      int titleWidth = rowWidth / 3;

      using(new GUILayout.VerticalScope())
      {
        #region Debug:
        // Clear the local ghost data
        if(GUILayout.Button("Clear Local Ghost Data", largeButton))
        {
          Utilities.ClearSavedGhostData();
        }

        // Create and save new dummy ghost data
        if(GUILayout.Button("Create Dummy Ghost Data", largeButton))
        {
          // Builds a minimal ghost from the current costume's id and stats, the current side and
          // username, with one trickset holding a single time point at the origin and a fixed
          // score of 123456, then saves it.
          CostumeItem currentCostume = CostumeManager.CurrentCostume;
          GhostData ghostData = new GhostData();

          ghostData.CostumeId = currentCostume.CostumeId;
          ghostData.Speed = currentCostume.Speed;
          ghostData.AirTime = currentCostume.AirTime;

          ghostData.Side = Utilities.CurrentPlayerSide;
          ghostData.MultiplayerVersion = Settings.Version;
          ghostData.Username = Utilities.Username;
          ghostData.Equip = LocalPlayer.LoadEquip(currentCostume);
          ghostData.TricksetData = new List<GhostTricksetRecording>();
          GhostTricksetRecording tricksetGhostData = new GhostTricksetRecording();
          tricksetGhostData.TimePoints = new List<TimePoint> { new TimePoint(Vector3.zero, 1.0f) };
          ghostData.TricksetData.Add(tricksetGhostData);
          ghostData.Score = 123456;

          // The file name suffix joins the first multiplayer level's name, the side and the
          // username; reading LevelDataList[0] needs at least one multiplayer level.
          string fileNameAddition = Utilities.MultiplayerWorld.LevelDataList[0].name + "_" + ghostData.Side + "_" + ghostData.Username;
          string cloudKey = string.Empty;
          Utilities.SaveNewGhostData(ghostData, fileNameAddition, cloudKey, false);
        }
        #endregion

        #region Settings:
        using(new GUILayout.HorizontalScope())
        {
          Side currentSide = Utilities.CurrentPlayerSide;
          // One button per Side value, the remaining row width divided evenly between them.
          Side[] sideEnums = (Side[])Enum.GetValues(typeof(Side));
          int sideWidth = (rowWidth - titleWidth) / sideEnums.Length;

          GUILayout.Label("Current Player Side: ", largeLabel, GUILayout.Width(titleWidth));
          for(int i = 0; i < sideEnums.Length; ++i)
          {
            GUI.backgroundColor = (sideEnums[i] != currentSide) ? originalBackgroundColor : Color.green;
            GUI.contentColor = (sideEnums[i] != currentSide) ? originalContentColor : Color.yellow;

            if(GUILayout.Button(sideEnums[i].ToString(), largeButton, GUILayout.Width(sideWidth)))
            {
              Utilities.CurrentPlayerSide = sideEnums[i];
            }

            GUI.contentColor = originalContentColor;
            GUI.backgroundColor = originalBackgroundColor;
          }
        }

        using(new GUILayout.HorizontalScope())
        {
          int currentlevelIndex = Utilities.CurrentMultiplayerLevelIndex;
          List<MultiplayerLevelData> multiLevelList = Utilities.MultiplayerWorld.LevelDataList;
          // The list must hold at least one level, since the button width divides by its count.
          int levelButtonWidth = (rowWidth - titleWidth) / multiLevelList.Count;

          GUILayout.Label("Multiplayer Level: ", largeLabel, GUILayout.Width(titleWidth));
          for(int i = 0; i < multiLevelList.Count; ++i)
          {
            MultiplayerLevelData currentLevel = multiLevelList[i];

            GUI.backgroundColor = (i != currentlevelIndex) ? originalBackgroundColor : Color.green;
            GUI.contentColor = (i != currentlevelIndex) ? originalContentColor : Color.yellow;
            // The level-numbers should be permanent, so use the memory-index here instead
            int levelNumber = i + 1;
            // Button labels are 1-based while the stored CurrentMultiplayerLevel preference is the
            // 0-based list index: button 1 writes 0.
            if(GUILayout.Button(levelNumber.ToString(), largeButton, GUILayout.Width(levelButtonWidth)))
            {
              PlayerPrefsManager.SetInt("CurrentMultiplayerLevel", i);              
            }

            GUI.contentColor = originalContentColor;
            GUI.backgroundColor = originalBackgroundColor;
          }
        }

        using(new GUILayout.HorizontalScope())
        {
          bool currentSelection = Utilities.GhostEnabled;
          // Two-button true/false selector bound to Utilities.GhostEnabled.
          List<bool> boolList = new List<bool> { true, false };
          int boolButtonWidth = (rowWidth - titleWidth) / boolList.Count;

          GUILayout.Label("Ghost enabled: ", largeLabel, GUILayout.Width(titleWidth));
          for(int i = 0; i < boolList.Count; ++i)
          {
            GUI.backgroundColor = (boolList[i] != currentSelection) ? originalBackgroundColor : Color.green;
            GUI.contentColor = (boolList[i] != currentSelection) ? originalContentColor : Color.yellow;

            if(GUILayout.Button(boolList[i].ToString(), largeButton, GUILayout.Width(boolButtonWidth)))
            {
              Utilities.GhostEnabled = boolList[i];
            }

            GUI.contentColor = originalContentColor;
            GUI.backgroundColor = originalBackgroundColor;
          }
        }

        using(new GUILayout.HorizontalScope())
        {
          // Same selector pattern, bound to Settings.ShowGhostCombo.
          bool currentSelection = Settings.ShowGhostCombo;
          List<bool> boolList = new List<bool> { true, false };
          int boolButtonWidth = (rowWidth - titleWidth) / boolList.Count;

          GUILayout.Label("Show Ghost Combo: ", largeLabel, GUILayout.Width(titleWidth));
          for(int i = 0; i < boolList.Count; ++i)
          {
            GUI.backgroundColor = (boolList[i] != currentSelection)
                                                  ? originalBackgroundColor
                                                  : Color.green;
            GUI.contentColor = (boolList[i] != currentSelection)
                               ? originalContentColor
                               : Color.yellow;

            if(GUILayout.Button(boolList[i].ToString(), largeButton, GUILayout.Width(boolButtonWidth)))
            {
              Settings.ShowGhostCombo = boolList[i];
            }

            GUI.contentColor = originalContentColor;
            GUI.backgroundColor = originalBackgroundColor;
          }
        }

        using(new GUILayout.HorizontalScope())
        {
          // Splits the remaining width into quarters: half for the text field and one quarter each
          // for Generate and Apply.
          int parts = (rowWidth - titleWidth) / 4;
          GUILayout.Label("Username: ", largeLabel, GUILayout.Width(titleWidth));
          newUserName = GUILayout.TextField(newUserName, largeTextField, GUILayout.Width(parts * 2));

          if(GUILayout.Button("Generate", largeButton, GUILayout.Width(parts)))
          {
            newUserName = Utilities.GenerateRandomUsername();
          }
          // Apply is greyed out while the edited name equals the stored one; GUI.enabled is set
          // back to true right after so later controls stay active.
          GUI.enabled = currentUserName != newUserName;
          if(GUILayout.Button("Apply", largeButton, GUILayout.Width(parts)))
          {
            // Persists the new name and updates currentUserName so Apply disables again.
            PlayerPrefsManager.SetString("MultiplayerUsername", newUserName);
            currentUserName = newUserName;
          }
          GUI.enabled = true;
        }
        #endregion
      }
    }

    /// <summary>
    /// Toggle Stats flips the overlay through ShowStats; the other buttons call the ads, push
    /// notification, dress-up and player managers directly.
    /// </summary>
    private void DrawGeneralGUI()
    {
      if(GUILayout.Button("Toggle Stats", largeButton))
      {
        ShowStats(!showStats);
      }
      if(GUILayout.Button("Show Video Ad", largeButton))
      {
        // Requests a rewarded video at the General ad location with every callback argument null.
        AdsManager.ShowRewardedVideo(null, AdLocation.General, false, null, true, null);
      }

      if(GUILayout.Button("Print Unique Device Id", largeButton))
      {
        // Prints the Unity device identifier to the log, where it also shows up in the Log tab.
        Debug.Log("Unique Device Id: " + SystemInfo.deviceUniqueIdentifier);
      }

      using(new GUILayout.VerticalScope())
      {
        using(new GUILayout.HorizontalScope())
        {
          if(GUILayout.Button("Cancel All Push Notifications", largeButton))
          {
            PushNotificationManager.CancelAllNotifications();
          }
        }

        if(GUILayout.Button("Unlock all Dress Up Items", largeButton))
        {
          // Unlocks every dress-up item, then refreshes the dress-up menu only when it is the menu
          // currently shown.
          List<DressUpItem> allItems = DressUp.GetAllItems();
          for(int i = 0; i < allItems.Count; i++)
          {
            allItems[i].Unlock();
          }
          // Update current DressUp menu if open
          if(MenuManager.Instance.CurrentMenu is DressUpMenu)
          {
            (MenuManager.Instance.GetMenu("DressUpMenu") as DressUpMenu).UpdateData();
          }
        }
        // Locks every owned item by clearing IsUnlocked, then refreshes the menu fetched by name
        // from MenuManager whether or not it is open.
        if(GUILayout.Button("Reset Dress Up Items", largeButton))
        {
          List<DressUpItem> allOwnedItems = DressUp.GetOwnedItems();
          for(int i = 0; i < allOwnedItems.Count; i++)
          {
            allOwnedItems[i].IsUnlocked = false;
          }
          (MenuManager.Instance.GetMenu("DressUpMenu") as DressUpMenu).UpdateData();
        }

        using(new GUILayout.HorizontalScope())
        {
          if(GUILayout.Button("Reset Promotion Deal Timer", largeButton))
          {
            LocalPlayer.ResetPromotionDealTimer();
          }
        }
      }
    }

    /// <summary>
    /// Works on QuestManager.CurrentQuest: with a quest it shows state, progress and goals with
    /// debug buttons, without one it only offers to start a new quest.
    /// </summary>
    private void DrawMissionGUI()
    {
      using(new GUILayout.VerticalScope(GUI.skin.box))
      {
        QuestRecord currentQuest = QuestManager.CurrentQuest;
        if(currentQuest)
        {
          if(GUILayout.Button("Show Mission Dialog", largeButton))
          {
            MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.Show();
          }

          using(new GUILayout.HorizontalScope())
          {
            GUILayout.Label("Mission: " + currentQuest.Settings.name, largeLabel);
            Color preColor = GUI.color;
            // Green for Successful, yellow for InProgress, red for NoQuest and Failed; any other
            // state keeps the previous colour, which is restored after the labels.
            switch(currentQuest.QuestState)
            {
              case QuestState.Successful:
                GUI.color = Color.green;
                break;
              case QuestState.InProgress:
                GUI.color = Color.yellow;
                break;
              case QuestState.NoQuest:
              case QuestState.Failed:
                GUI.color = Color.red;
                break;
            }
            GUILayout.Label("Current State: " + currentQuest.QuestState, largeLabel);
            GUILayout.Label("Remaining time: " + currentQuest.Controller.GetRemainingTimeString(), largeLabel);
            GUI.color = preColor;
          }

          using(new GUILayout.HorizontalScope())
          {
            // ProgressPercentage is multiplied by 100 for display, so a value of 0.4 shows as 40%.
            GUILayout.Label($"Progress: {currentQuest.Progress}/{currentQuest.TargetValue} ({currentQuest.ProgressPercentage*100}%)", largeLabel);
            if(GUILayout.Button("Increase Progress (+1)", largeButton))
            {
              // Reports one unit of progress to the quest manager; the dialog's progress animation
              // plays only when the dialog is active and enabled.
              QuestManager.ReportQuestProgress(QuestProgress.Create(1));
              if(MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.isActiveAndEnabled)
              {
                MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.AnimateDebugProgress();
              }
            }
            if(GUILayout.Button("Increase Progress (+5)", largeButton))
            {
              QuestManager.ReportQuestProgress(QuestProgress.Create(5));
              if(MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.isActiveAndEnabled)
              {
                MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.AnimateDebugProgress();
              }
            }
            // Reset and Fail act only while the quest dialog is active and enabled: Reset plays
            // the debug progress animation and Fail refreshes the dialog data, and neither calls
            // QuestManager.
            if(GUILayout.Button("Reset", largeButton) && 
               MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.isActiveAndEnabled)
            {
              MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.AnimateDebugProgress();
            }
            if(GUILayout.Button("Fail", largeButton) && 
               MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.isActiveAndEnabled)
            {
              MonoBehaviourSingleton<CYVATRA.Game.Missions.UI.QuestDialog>.Instance.UpdateData();
            }
          }

          // The main goal is drawn first, then each sub-goal, all judged against the quest's
          // current progress.
          SubGoalRecord mainGoal = currentQuest.MainGoal;
          DrawGoal(mainGoal, currentQuest.Progress);
          
          for(int i = 0; i < currentQuest.QuestGoals.Count; i++)
          {
            SubGoalRecord goal = currentQuest.QuestGoals[i];
            DrawGoal(goal, currentQuest.Progress);
          }

          if(GUILayout.Button("Kill current Mission", largeButton))
          {
            // Ends the current quest through QuestManager.FinishCurrentQuest.
            QuestManager.FinishCurrentQuest();
          }
        }
        else
        {
          if(GUILayout.Button("Start new Mission", largeButton))
          {
            QuestManager.StartNewQuest();
          }
        }
      }
    }

    /// <summary>
    /// Colours a goal row green when finished with its prize collected, yellow when finished but
    /// uncollected, and red when not yet finished at the given progress. Columns use tenths of the
    /// screen width, 2, 2, 1, 2 and 2 after a 20-pixel indent, e.g. 216, 216, 108, 216 and 216
    /// pixels on a 1080-pixel-wide screen.
    /// </summary>
    private void DrawGoal(SubGoalRecord goal, int progress)
    {
      bool prizeCollected = goal.PrizeCollected;
      bool goalFinished = goal.GetIsFinished(progress);

      Color preColor = GUI.color;
      if(goalFinished)
      {
        if(prizeCollected)
        {
          GUI.color = Color.green;
        }
        else
        {
          GUI.color = Color.yellow;
        }
      }
      else
      {
        GUI.color = Color.red;
      }

      using(new GUILayout.HorizontalScope(GUI.skin.box))
      {
        GUILayout.Space(20);
        float width = Screen.width / 10f;
        GUILayout.Label($"Reward at: {goal.TargetValue}", largeLabel, GUILayout.Width(width*2));
        GUILayout.Label($"{goal.Prize.RewardType}", largeLabel, GUILayout.Width(width*2));
        GUILayout.Label($"{goal.PrizeAmount}x", largeLabel, GUILayout.Width(width));
        GUILayout.Label($"{goal.Prize.DisplayName}", largeLabel, GUILayout.Width(width*2));
        GUILayout.Label($"[collected: {goal.PrizeCollected}]", largeLabel, GUILayout.Width(width*2));
      }

      // Restores the caller's colour so following rows are not tinted.
      GUI.color = preColor;

    }

    /// <summary>
    /// Lays out a world list a quarter of the screen wide, the selected world's actions and
    /// playable levels in a second quarter, and the selected level's actions in the remaining
    /// space, with global unlock and in-level controls below.
    /// </summary>
    private void DrawLevelGUI()
    {
      int width = Screen.width / 4;
      Color originalBackgroundColor = GUI.backgroundColor;
      Color originalContentColor = GUI.contentColor;

      using(new GUILayout.VerticalScope())
      {
        using(new GUILayout.HorizontalScope())
        {
          worldsScrollPos = GUILayout.BeginScrollView(worldsScrollPos, GUILayout.Width(width));
          List<AbstractWorld> worldList = WorldManager.OrderedWorlds;
          for(int i = 0; i < worldList.Count; ++i)
          {
            // Background shows lock state, green unlocked and red locked, while yellow text marks
            // the selected world.
            GUI.backgroundColor = (worldList[i].IsUnlocked) ? Color.green :
                                                              Color.red;
            GUI.contentColor = (worldList[i] != world) ? originalContentColor :
                                                         Color.yellow;

            if(GUILayout.Button(worldList[i].name, largeButton))
            {
              world = worldList[i];
            }

            GUI.contentColor = originalContentColor;
            GUI.backgroundColor = originalBackgroundColor;
          }
          GUILayout.EndScrollView();

          // Unity object truthiness: world actions appear only once a world has been picked and it
          // has not been destroyed.
          if(world)
          {
            using(new GUILayout.VerticalScope(GUILayout.Width(width)))
            {
              if(GUILayout.Button("Unlock World", largeButton))
              {
                WorldManager.UnlockWorld(world, true);
              }

              if(GUILayout.Button("Lock World", largeButton))
              {
                // Locking sets the flag directly, while unlocking goes through
                // WorldManager.UnlockWorld.
                world.IsUnlocked = false;
              }

              if(GUILayout.Button("World Pending Unlock", largeButton))
              {
                world.IsPendingUnlock = true;
              }

              GUIUtility.DrawSeparator(false, 2f);

              // Levels are listed only for unlocked LevelWorld instances, and within them only
              // PlayableLevelData entries get a button.
              if(world.IsUnlocked && world is LevelWorld)
              {
                levelListScrollPos = GUILayout.BeginScrollView(levelListScrollPos);
                List<AbstractLevelData> orderedLevelList = (world as LevelWorld).LevelDataList;
                for(int i = 0; i < orderedLevelList.Count; ++i)
                {
                  if(orderedLevelList[i] is PlayableLevelData)
                  {
                    GUI.backgroundColor = (orderedLevelList[i].IsUnlocked) ? Color.green :
                                                                             Color.red;
                    GUI.contentColor = (orderedLevelList[i] != level) ? originalContentColor :
                                                                        Color.yellow;

                    if(GUILayout.Button(orderedLevelList[i].name, largeButton))
                    {
                      level = orderedLevelList[i];
                    }

                    GUI.contentColor = originalContentColor;
                    GUI.backgroundColor = originalBackgroundColor;
                  }
                }
                GUILayout.EndScrollView();
              }
            }
          }
          
          GUIUtility.DrawSeparator(true, 2f);

          using(new GUILayout.VerticalScope())
          {
            scrollPosition = GUILayout.BeginScrollView(scrollPosition);
            // Level actions need a selected level; the scroll view is opened and closed outside
            // this check so Begin and End stay paired.
            if(level)
            {
              if(GUILayout.Button("Unlock Level", largeButton))
              {
                LevelManager.UnlockLevel(level, true);
              }

              if(GUILayout.Button("Lock Level", largeButton))
              {
                // Locking clears the flag and announces it with a pooled LockLevelEvent carrying
                // the level, while unlock and pending unlock go through LevelManager.
                level.IsUnlocked = false;
                EventSystem.Instance.SendEvent(ObjectPoolManager.CreateObject<CYVATRA.Events.Level.LockLevelEvent<AbstractLevelData>>(e =>
                {
                  e.Level = level;
                }));
              }

              if(GUILayout.Button("Unlock Level Pending", largeButton))
              {
                LevelManager.PendUnlockLevel(level, true);
              }

              if(GUILayout.Button("Reset Level Stars", largeButton))
              {
                // Only RegularLevelData has WonStars; for other level types this button does
                // nothing.
                if(level is RegularLevelData)
                {
                  (level as RegularLevelData).WonStars = 0;
                }
              }

              // These edits feed only the Apply button below; nothing is written until it is
              // pressed.
              levelStars = GUIUtility.IntField("Level Stars", levelStars, largeLabel, largeTextField);
              unlockedLevel = GUILayout.Toggle(unlockedLevel, "Unlocked", largeToggle);

              if(GUILayout.Button("Apply to Level", largeButton))
              {
                // Writes stars and unlock state under keys suffixed with the level's LevelId, e.g.
                // LevelStars7 and LevelUnlocked7 for id 7.
                CloudSave.SetInt("LevelStars" + level.LevelId, levelStars, (target, cloud) => target);
                CloudSave.SetBool("LevelUnlocked" + level.LevelId, unlockedLevel, (target, cloud) => target);
              }

              showLevelDetails = GUILayout.Toggle(showLevelDetails, "Show Details", largeToggle);

              if(showLevelDetails)
              {
                // Passes binding flags for public instance members declared on the level's own
                // type, excluding inherited ones, to GUIUtility.DrawProperties.
                GUIUtility.DrawProperties(level, largeLabel, largeTextField, largeToggle, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
              }
            }
            GUILayout.EndScrollView();
          }
        }

        GUIUtility.DrawSeparator(false, 2f);

        // Unlocks all worlds first, then all levels.
        if(GUILayout.Button("Unlock All Worlds & Levels", largeButton))
        {
          WorldManager.UnlockAllWorlds();
          LevelManager.UnlockAllLevel();
        }

        GUILayout.FlexibleSpace();

        // In-level controls appear only while a level controller exists.
        if(LevelManager.CurrentLevelController)
        {
          using(new GUILayout.HorizontalScope())
          {
            audience = GUIUtility.IntField("Audience:", audience, largeLabel, largeTextField);

            // Sets audience satisfaction to the entered value, then finishes the running show.
            if(GUILayout.Button("Finish Level", largeButton))
            {
              Audience.Instance.Satisfaction = audience;
              ShowRuntimeManager.CurrentShowRuntime.FinishShow();
            }

            if(GUILayout.Button("Finish Current Trickset", largeButton))
            {
              // Marks the current objectives completed when there are any and does nothing
              // otherwise.
              if(LevelManager.CurrentLevelController.CurrentObjectives != null)
                LevelManager.CurrentLevelController.CurrentObjectives.IsCompleted = true;
            }
          }
        }     
      }
    }

    /// <summary>
    /// Shows a combo box of the given levels' names sorted by LevelId and returns the chosen name,
    /// or null for a null or empty array; the current choice comes from the static levelComboBox.
    /// </summary>
    private string LevelField(string name, AbstractLevelData[] level, params GUILayoutOption[] options)
    {
      if(level != null)
      {
        string[] names = level.OrderBy(l => l.LevelId).
                               Select(l => l.name).
                               ToArray();
        if(names.Length > 0)
        {
          int index = levelComboBox.List(names[levelComboBox.SelectedIndex], names, listStyle);
          return names[index];
        }
      }
      return null;
    }

    /// <summary>
    /// Same as LevelField for worlds, sorted by WorldId and backed by worldComboBox.
    /// </summary>
    private string WorldField(string name, AbstractWorld[] worlds, params GUILayoutOption[] options)
    {
      if(worlds != null)
      {
        string[] names = worlds.OrderBy(w => w.WorldId).
                                Select(w => w.name).
                                ToArray();
        if(names.Length > 0)
        {
          int index = worldComboBox.List(names[worldComboBox.SelectedIndex], names, listStyle);
          return names[index];
        }
      }
      return null;
    }

    /// <summary>
    /// One row per achievement; Unlock reports 100 percent progress and Lock reports 0, both
    /// passing true as the third argument.
    /// </summary>
    private void DrawAchievementsGUI()
    {
      achievementsScrollPosition = GUILayout.BeginScrollView(achievementsScrollPosition);
      IAchievement[] achievements = MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.Achievements;
      for(int i = 0, count = achievements.Length; i < count; i++)
      {
        IAchievement achievement = achievements[i];
        using(new GUILayout.HorizontalScope(GUI.skin.box))
        {
          GUILayout.Label(achievement.AchievementsId.ToString(), largeLabel);
          GUILayout.FlexibleSpace();
          if(GUILayout.Button("Unlock", largeButton))
          {
            MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement(achievement.AchievementsId, 100f, true);
          }
          if(GUILayout.Button("Lock", largeButton))
          {
            MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement(achievement.AchievementsId, 0f, true);
          }
        }
      }
      GUILayout.EndScrollView();
    }

    /// <summary>
    /// The costume list is fetched from game settings on every GUI pass; Buy All unlocks each
    /// listed costume and then has RewardManager process costume push notifications, while each row
    /// can set, unlock or upgrade one costume.
    /// </summary>
    private void DrawCostumesGUI()
    {
      List<CostumeItem> availableCostumes = new List<CostumeItem>();
      GameSettings.TryGetList("CostumeShop", out availableCostumes);

      using(new GUILayout.HorizontalScope())
      {
        if(GUILayout.Button("Buy All", largeButton))
        {
          foreach(var costume in availableCostumes)
          {
            costume.IsUnlocked = true;
          }
          MonoBehaviourSingleton<RewardManager>.Instance.ProcessCostumePushNotifications();
        }
      }
    
      costumesScrollPosition = GUILayout.BeginScrollView(costumesScrollPosition);

      for(int i = 0, count = availableCostumes.Count; i < count; i++)
      {
        CostumeItem costume = availableCostumes[i];

        // Skips null or destroyed entries in the settings list.
        if(costume)
        {
          using(new GUILayout.HorizontalScope(GUI.skin.box))
          {
            GUILayout.Label(costume.name, largeLabel);
            GUILayout.FlexibleSpace();
            using(new GUILayout.VerticalScope())
            {
              using(new GUILayout.HorizontalScope())
              {
                if(GUILayout.Button("Set Costume", largeButton))
                {
                  CostumeManager.SetCostume(costume);
                }
                if(GUILayout.Button("Buy Costume", largeButton))
                {
                  costume.IsUnlocked = true;
                }
              }
              using(new GUILayout.HorizontalScope())
              {
                if(GUILayout.Button("+AirTime", largeButton))
                {
                  // Upgrades go through LocalPlayer, whose Try methods decide whether they happen.
                  LocalPlayer.TryUpgradeAirTime(costume);
                }
                if(GUILayout.Button("+Speed", largeButton))
                {
                  LocalPlayer.TryUpgradeSpeed(costume);
                }
              }
            }
          }
        }
          
      }
    
      GUILayout.EndScrollView();
    }
    
    /// <summary>
    /// Appends each log reported while subscribed; entries stay until Clear Log.
    /// </summary>
    private void HandleLogCallback(string message, string stackTrace, LogType type)
    {
      logs.Add(new Log() { message = message, stackTrace = stackTrace, type = type} );
    }

    /// <summary>
    /// Public switch for the statistics overlay, also used by the Toggle Stats button.
    /// </summary>
    public void ShowStats(bool show)
    {
      showStats = show;
    }

    /// <summary>
    /// Stores this frame's unscaled delta time, averages all 60 slots and shows FPS, milliseconds
    /// and memory figures in a 300 by 120 window near the top-right corner; unscaled time keeps the
    /// reading independent of Time.timeScale. Example: sixty frames of 0.02 s average to 0.02,
    /// shown as 50.0 FPS (20.0ms).
    /// </summary>
    private void DrawStats()
    {
      // Update event times.
      deltaTimes[index++] = Time.unscaledDeltaTime;
      // Wraps the write index, so after slot 59 the next write goes to slot 0.
      index %= numSamples;

      // Calculate total sum.
      float total = 0.0f;
      // All slots are summed even before the buffer has filled once, so during the first 60 frames
      // zeros pull the average down and the FPS reads high.
      for(int i = 0; i < numSamples; ++i)
        total += deltaTimes[i];

      // Get average.
      total /= numSamples;
            
      // The window is 300 pixels wide, 10 from the right edge and 19 from the top.
      GUILayout.BeginArea(new Rect(Screen.width - 300 - 10, 19, 300, 120), "Statistics", GUI.skin.window);

      GUILayout.Label("Graphics:", smallLabel);
      // Mathf.Max keeps the division defined while the average is still zero, which shows 1 / 1e-5
      // = 100000 FPS.
      string fpsAvgText = string.Format("{0:F1} FPS ({1:F1}ms)", 1.0f / Mathf.Max(total, 1e-5f), total * 1000.0f);
      // The FPS text is placed at an absolute position inside the area, to the right of the
      // Graphics label.
      GUI.Label(new Rect(150 + 20, 19, 120, 20), fpsAvgText, smallLabel);
      
      stringBuilder.Clear();
      // Byte counts are divided by 1048576, 2 to the 20th, to show mebibytes labelled MB.
      stringBuilder.Append(string.Format("  Mono Heap Size: {0:F2} MB\n", UnityEngine.Profiling.Profiler.GetMonoHeapSize() / 1048576f));
      stringBuilder.Append(string.Format("  Total Allocated Memory: {0:F2} MB\n", UnityEngine.Profiling.Profiler.GetTotalAllocatedMemory() / 1048576f));
      stringBuilder.Append(string.Format("  Reserved Memory: {0:F2} MB\n", UnityEngine.Profiling.Profiler.GetTotalReservedMemory() / 1048576f));
      stringBuilder.Append(string.Format("  Unused Reserved Memory: {0:F2} MB\n", UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemory() / 1048576f));

      GUILayout.Label(stringBuilder.ToString(), smallLabel);

      GUILayout.EndArea();
    }
  }
}
