/*
 * Runs the main menu: it restores saved volumes, toggles the continue and load buttons from saved
 * slot data, switches between the main and difficulty panels, and opens settings dialogs for
 * sound, graphics and language. Each settings dialog is built by GetBase plus PopulateDialogItems,
 * which add shared tabs that reopen the other dialogs. Loading stores the chosen slot id on the
 * scene's MainMenuManager before issuing a load command, and PlayerPrefs keys per slot decide
 * which command runs.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class MainMenuUiView : MainMenuUiViewViewBase {
    public GameObject ContinueButton;
    public GameObject LoadButton;
    public GameObject DemoVersionLabels;
    public GameObject QuitButton;
    public GameObject MainMenu;
    public GameObject DifficultyMenu;
    
    /// <summary>
    /// Set when the sound dialog is built; SetMusic and SetSfx read them, so they expect
    /// ShowSoundMenu to have run first.
    /// </summary>
    private UISlider music;
    private UISlider sfx;

    /// <summary>
    /// Shared dialog frame with the menu title, a localized subtitle and a close button.
    /// </summary>
    private DialogWindowHolder GetBase(string subTitle) {
        return DialogWindowManager.Instance.ShowDialog()
            .PopulateTitle(Localization.Get("TITLE_MENU_GAME"))
            .PopulateSubTitle(Localization.Get(subTitle))
            .SetNegativeTitle("MENU_BUTTON_CLOSE");
    }


    public override void Start() {
        base.Start();

        // Music defaults to 0.4 when nothing is saved, while SFX keeps the current master level.
        MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat("MUSIC", 0.4f);
        MasterAudio.MasterVolumeLevel = PlayerPrefs.GetFloat("SFX", MasterAudio.MasterVolumeLevel);

        string lastSlotId = PlayerPrefs.GetString("LAST_SLOT_ID", null);
        // Continue and Load appear only if a previous slot id was saved.
        ContinueButton.SetActive(!string.IsNullOrEmpty(lastSlotId));
        LoadButton.SetActive(!string.IsNullOrEmpty(lastSlotId));

        DemoVersionLabels.gameObject.SetActive(Consts.DEMO_MODE);

        QuitButton.SetActive(false);

        // Marks in PlayerPrefs that the game has been started.
        PlayerPrefs.SetInt("GAME_INITIALIZED", 1);
    }

    public void StartNewGame() {
        MainMenu.SetActive(false);
        DifficultyMenu.SetActive(true);
        EnableShowerShowExecuted();
    }

    public void ShowMainMenu() {
        MainMenu.SetActive(true);
        DifficultyMenu.SetActive(false);
        EnableShowerShowExecuted();
    }

    /// <summary>
    /// Forces both panel tables to lay out again right after either panel is toggled.
    /// </summary>
    public void EnableShowerShowExecuted() {
        var table = MainMenu.GetComponent<UITable>();
        table.repositionNow = true;
        table.Reposition();
        var table2 = DifficultyMenu.GetComponent<UITable>();
        table2.repositionNow = true;
        table2.Reposition();
    }


    public void StartNewGameEasy() {
        // Each difficulty handler sets the static difficulty before it issues the StartNewGame
        // command.
        GameRootManagerController.StaticDifficulty = DifficultySetting.EasySetting;
        ExecuteStartNewGame();
    }
    public void StartNewGameMedium() {
        GameRootManagerController.StaticDifficulty = DifficultySetting.NormalSetting;
        ExecuteStartNewGame();
    }
    public void StartNewGameHard() {
        GameRootManagerController.StaticDifficulty = DifficultySetting.HardSetting;
        ExecuteStartNewGame();
    }
    public void StartNewGameExtreme() {
        GameRootManagerController.StaticDifficulty = DifficultySetting.ExtremeSetting;
        ExecuteStartNewGame();
    }

    public void ContinueGame() {
        string lastSlotId = PlayerPrefs.GetString("LAST_SLOT_ID", null);
        if (!string.IsNullOrEmpty(lastSlotId)) {
            LoadMap(lastSlotId);
        }
    }

    public void ShowLoadMenu() {
        var holder = GetBase("LABEL_LOAD");

        // One button for each save whose title key exists, always in this fixed order; the title
        // is the label, and the key prefix is the slot id passed to LoadMap.
        if (PlayerPrefs.HasKey("AUTOSAVE_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("AUTOSAVE_TITLE", string.Empty), () => LoadMap("AUTOSAVE"));
        if (PlayerPrefs.HasKey("PRE_MISSION_AUTOSAVE_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("PRE_MISSION_AUTOSAVE_TITLE", string.Empty), () => LoadMap("PRE_MISSION_AUTOSAVE"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_1_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_1_TITLE", string.Empty), () => LoadMap("SAVE_SLOT_1"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_2_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_2_TITLE", string.Empty), () => LoadMap("SAVE_SLOT_2"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_3_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_3_TITLE", string.Empty), () => LoadMap("SAVE_SLOT_3"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_4_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_4_TITLE", string.Empty), () => LoadMap("SAVE_SLOT_4"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_5_TITLE")) holder.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_5_TITLE", string.Empty), () => LoadMap("SAVE_SLOT_5"));

        holder.FinalizeLayout();
    }

    private void LoadMap(string id) {
        // The cast throws if the scene manager is not a MainMenuManager.
        MainMenuManager mainMenuManager = (MainMenuManager) SceneManager;
        mainMenuManager.LoadSlotName = id;

        // Slot id "SAVE_SLOT_2" reads "SAVE_SLOT_2_SPACE"; a value of 1 loads into travel mode,
        // and anything else, including a missing key, loads the regular game.
        if (PlayerPrefs.GetInt(id + "_SPACE", 0) == 1) {
            ExecuteLoadTravelGame();
        } else {
            ExecuteLoadGame();
        }
        
    }

    public void ShowGraphicsMenu() {
        var holder = GetBase("MENU_BUTTON_GRAPHICS");

        PopulateDialogItems(holder, "MENU_BUTTON_GRAPHICS");
        
        int currentQuality = QualitySettings.GetQualityLevel();

        // Quality levels 0 to 3 match these four buttons; the current level is shown as selected
        // and the others call a setter.
        if (currentQuality == 0) {
            holder.AddSelectedButton("BUTTON_QUALITY_LOW");
        } else {
            // EventDelegate finds the setter by its method name string, so renaming a setter
            // breaks this button.
            holder.AddInsideButton("BUTTON_QUALITY_LOW", new EventDelegate(this, "SetLowQuality"));
        }

        if (currentQuality == 1) {
            holder.AddSelectedButton("BUTTON_QUALITY_MED");
        } else {
            holder.AddInsideButton("BUTTON_QUALITY_MED", new EventDelegate(this, "SetMedQuality"));
        }

        if (currentQuality == 2) {
            holder.AddSelectedButton("BUTTON_QUALITY_HIGH");
        } else {
            holder.AddInsideButton("BUTTON_QUALITY_HIGH", new EventDelegate(this, "SetHighQuality"));
        }

        if (currentQuality == 3) {
            holder.AddSelectedButton("BUTTON_QUALITY_PERF");
        } else {
            holder.AddInsideButton("BUTTON_QUALITY_PERF", new EventDelegate(this, "SetPerfectQuality"));
        }

        holder.FinalizeLayout();
    }


    public void ShowLanguageMenu() {
        var holder = GetBase("MENU_BUTTON_LANGUAGE");

        PopulateDialogItems(holder, "MENU_BUTTON_LANGUAGE");

        var language = Localization.language;

        // The current language is shown as selected; the other one switches Localization.language
        // directly.
        if (language == "English") {
            holder.AddSelectedButton("English");
        } else {
            holder.AddInsideButton("English", () => Localization.language = "English");
        }
        if (language == "Russian") {
            holder.AddSelectedButton("Русский");
        } else {
            holder.AddInsideButton("Русский", () => Localization.language = "Russian");
        }

        holder.FinalizeLayout();
    }

    public void ShowSoundMenu() {
        var holder = GetBase("MENU_BUTTON_SOUND");
        PopulateDialogItems(holder, "MENU_BUTTON_SOUND");

        holder.AddText(Localization.Get("MENU_SOUND_MUSIC"));
        // Volumes in 0..1 become 0..100 slider positions, floored; for example 0.4 gives 40.
        music = holder.AddCustomProgress(100, Mathf.FloorToInt(MasterAudio.PlaylistMasterVolume*100), new EventDelegate(this, "SetMusic"));
        holder.AddText(Localization.Get("MENU_SOUND_SFX"));
        sfx = holder.AddCustomProgress(100, Mathf.FloorToInt(MasterAudio.MasterVolumeLevel*100), new EventDelegate(this, "SetSfx"));
        
        holder.FinalizeLayout();
    }

    public void PopulateDialogItems(DialogWindowHolder holder, string currentState) {
        // The tab matching currentState gets false as its third argument, and the others get true.
        holder.AddCustomAction("MENU_BUTTON_SOUND", () => ShowSoundMenu(), currentState != "MENU_BUTTON_SOUND");
        holder.AddCustomAction("MENU_BUTTON_GRAPHICS", () => ShowGraphicsMenu(), currentState != "MENU_BUTTON_GRAPHICS");
        holder.AddCustomAction("MENU_BUTTON_LANGUAGE", () => ShowLanguageMenu(), currentState != "MENU_BUTTON_LANGUAGE");
    }

    public void SetMusic() {
        Debug.Log("Music is " + music.value);
        // The slider value is used directly as the volume and saved, so Start restores it on the
        // next launch.
        MasterAudio.PlaylistMasterVolume = music.value;
        PlayerPrefs.SetFloat("MUSIC", music.value);
    }

    public void SetSfx() {
        Debug.Log("SFX is " + sfx.value);
        MasterAudio.MasterVolumeLevel = sfx.value;
        PlayerPrefs.SetFloat("SFX", sfx.value);
    }

    public void SetLowQuality() {
        QualitySettings.SetQualityLevel(0);
    }
    public void SetMedQuality() {
        QualitySettings.SetQualityLevel(1);

    }
    public void SetHighQuality() {
        QualitySettings.SetQualityLevel(2);

    }
    public void SetPerfectQuality() {
        QualitySettings.SetQualityLevel(3);
    }

    public override void Update() {
        base.Update();

        // Escape quits the application from the main menu.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.Quit();
        }
    }

    public void DoQuit() {
        Application.Quit();
    }

}
