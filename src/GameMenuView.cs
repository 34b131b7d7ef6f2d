/*
 * In-game menu opened with Escape: each page is a dialog window built from a shared header and a
 * row of tab actions, with the sound page holding music and effects sliders and the save page
 * listing save slots. Saving writes the game root state and slot metadata to PlayerPrefs. Slider
 * callbacks are bound by method name, and SetMusic and SetSfx read the sliders stored when the
 * sound page was last built. The autosave command makes an indicator object visible.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class GameMenuView : GameMenuViewViewBase
{
    public CommonGameRootManagerView commonGameRootManagerView;
    public GameObject Autosave;

    private PlayerPrefsSerializer serializer;
    public bool IsInQuest;

    private UISlider music;
    private UISlider sfx;

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is ignored while any dialog is queued, so the menu does not open on top of
            // another dialog.
            if (!DialogWindowManager.Instance.HasDialogQueue())
                ShowMenu();
        }
    }

    /// <summary>
    /// Besides the serialized state, stores per slot whether the player was in a quest and a
    /// display title, and records the slot as the last one used; the title key is what the save
    /// menu later checks.
    /// </summary>
    public void DoSave(string slotId)
    {
        PlayerPrefsSerializer.Save(slotId, GameRootManager);
        PlayerPrefs.SetInt(slotId + "_SPACE", IsInQuest ? 1 : 0);
        PlayerPrefs.SetString(slotId + "_TITLE", GameRootManager.GetSaveSlotTitle());
        PlayerPrefs.SetString("LAST_SLOT_ID", slotId);
    }

    public void ShowSaveMenu()
    {
        var dialogWindow = GetBase("MENU_BUTTON_SAVE");

        dialogWindow.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_1_TITLE", Localization.Get("SAVE_SLOT_1")), () => DoSave("SAVE_SLOT_1"));

        // Slots are revealed one at a time: slot N+1 appears only once slot N has a stored title,
        // so with slots 1 and 2 saved the menu offers slots 1 to 3.
        if (PlayerPrefs.HasKey("SAVE_SLOT_1_TITLE"))
            dialogWindow.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_2_TITLE", Localization.Get("SAVE_SLOT_2")), () => DoSave("SAVE_SLOT_2"));
        if(PlayerPrefs.HasKey("SAVE_SLOT_2_TITLE"))
            dialogWindow.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_3_TITLE", Localization.Get("SAVE_SLOT_3")), () => DoSave("SAVE_SLOT_3"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_3_TITLE"))
            dialogWindow.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_4_TITLE", Localization.Get("SAVE_SLOT_4")), () => DoSave("SAVE_SLOT_4"));
        if (PlayerPrefs.HasKey("SAVE_SLOT_4_TITLE"))
            dialogWindow.AddInsideButton(PlayerPrefs.GetString("SAVE_SLOT_5_TITLE", Localization.Get("SAVE_SLOT_5")), () => DoSave("SAVE_SLOT_5"));

        dialogWindow.FinalizeLayout();
    }

    public void ShowHelpMenu()
    {
        TutorialScript.Instance.ShowHelpList();
    }

    public void ShowSoundMenu()
    {
        var dialogWindow = GetBase("MENU_BUTTON_SOUND");
        dialogWindow.AddText(Localization.Get("MENU_SOUND_MUSIC"));
        // Volume is shown on a 0 to 100 scale by flooring; a master volume of 0.756 shows as 75.
        music = dialogWindow.AddCustomProgress(100, Mathf.FloorToInt(MasterAudio.PlaylistMasterVolume * 100), new EventDelegate(this, "SetMusic"));
        dialogWindow.AddText(Localization.Get("MENU_SOUND_SFX"));
        sfx = dialogWindow.AddCustomProgress(100, Mathf.FloorToInt(MasterAudio.MasterVolumeLevel * 100), new EventDelegate(this, "SetSfx"));
        dialogWindow.FinalizeLayout();
    }

    public void ShowMenu()
    {
      // The menu always opens on the sound page.
      ShowSoundMenu();
      if(commonGameRootManagerView != null)
        commonGameRootManagerView.Stop();
    }

    DialogWindowHolder GetBase(string subTitle)
    {
        var dialogHolder = DialogWindowManager.Instance.ShowDialog()
            .PopulateTitle(Localization.Get("TITLE_MENU_GAME"))
            .PopulateSubTitle(Localization.Get(subTitle))
            .SetNegativeTitle("MENU_BUTTON_CLOSE");

        // Every page gets the same tab actions, with the current page passed in so its own tab can
        // be marked.
        PopulateDialogItems(dialogHolder, subTitle);

        return dialogHolder;
    }

    public void PopulateDialogItems(DialogWindowHolder holder, string currentState)
    {
        // Each tab action gets false as its last argument when it names the page being shown.
        holder.AddCustomAction("MENU_BUTTON_SOUND", () => ShowSoundMenu(), currentState != "MENU_BUTTON_SOUND");
        holder.AddCustomAction("MENU_BUTTON_SAVE", () => ShowSaveMenu(), currentState != "MENU_BUTTON_SAVE");
        holder.AddCustomAction("TITLE_MENU_TUTORIAL", () => ShowHelpMenu(), currentState != "TITLE_MENU_TUTORIAL");
        // ExitToMenu is bound by name through EventDelegate, so renaming the method breaks the
        // exit button.
        holder.SetPositiveAction("MENU_BUTTON_EXIT_TO_MENU", new EventDelegate(this, "ExitToMenu"));
    }

    public void SetMusic()
    {
        // music is assigned in ShowSoundMenu, so this handler relies on the sound page having been
        // built; the value is also kept under the MUSIC key.
        MasterAudio.PlaylistMasterVolume = music.value;
        PlayerPrefs.SetFloat("MUSIC", music.value);
    }

    public void SetSfx()
    {
        // sfx is likewise set by ShowSoundMenu, and the value is kept under the SFX key.
        MasterAudio.MasterVolumeLevel = sfx.value;
        PlayerPrefs.SetFloat("SFX", sfx.value);
    }

    public void ExitToMenu()
    {
        ExecuteGoLoading();
    }

    public override void AutoSaveExecuted()
    {
        base.AutoSaveExecuted();
        if (Autosave != null)
            Autosave.gameObject.SetActive(true);
    }

}
