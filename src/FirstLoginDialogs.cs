/*
 * Runs the first scene's startup. On Start it drops a high graphics quality level once and points
 * SavingModule at the persistent data path. It then moves legacy saves out of PlayerPrefs into
 * files and starts crash reporting. If the GAME_INITIALIZED key is absent, it shows a dialog
 * offering English or Russian, and each button sets the localization language. Otherwise, and
 * after either button, it loads the scene named by NextLevelId.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.CrashLog;
using Object = UnityEngine.Object;

// Начальные диалоги
public class FirstLoginDialogs : MonoBehaviour
{
    public string NextLevelId;

    /// <summary>
    /// Copies one save string from PlayerPrefs into a file and then deletes the key, so a later run
    /// finds nothing to move; absent keys are skipped.
    /// </summary>
    private void transferSave(string id)
    {
        if (PlayerPrefs.HasKey(id))
        {
            SavingModule.PersistentDataPath = Application.persistentDataPath;
            SavingModule.SaveToFile(id, PlayerPrefs.GetString(id));
            Debug.Log("Transfered save: " + id);
            PlayerPrefs.DeleteKey(id);
        }
    }

    private void TransferSaves()
    {
        transferSave("AUTOSAVE");
        transferSave("PRE_MISSION_AUTOSAVE");

        // Range(1, 5) yields 1 to 5, so SAVE_SLOT_1 through SAVE_SLOT_5 are checked.
        Enumerable.Range(1, 5).ForEach(index => transferSave(string.Concat("SAVE_SLOT_", index)));
    }

    public void Start()
    {
        // Levels 3 and up drop to 2 only while the flag is unset; both branches set the flag, so
        // this happens at most once.
        if (QualitySettings.GetQualityLevel() >= 3 && !PlayerPrefs.HasKey("GRAPHICS_RESET_1104"))
        {
            QualitySettings.SetQualityLevel(2, false);
            PlayerPrefs.SetInt("GRAPHICS_RESET_1104", 1);
        }
        else
            PlayerPrefs.SetInt("GRAPHICS_RESET_1104", 1);

        // The path must be set before the directory is created and before TransferSaves writes
        // files into it.
        SavingModule.PersistentDataPath = Application.persistentDataPath;
        SavingModule.GlobalCreateDirectory(SavingModule.PersistentDataPath);

        TransferSaves();

        CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", Consts.VERSION, string.Empty);

        if (!PlayerPrefs.HasKey("GAME_INITIALIZED"))
        {
            ShowLanguageMenu();
        }
        else
            FinishBaseSettings();
    }

    public void FinishBaseSettings()
    {
        Application.LoadLevel(NextLevelId);
    }

    private DialogWindowHolder GetBase(string subTitle)
    {
        return DialogWindowManager.Instance.ShowDialog().PopulateTitle(Localization.Get("TITLE_MENU_GAME_INIT")).
            PopulateSubTitle(Localization.Get(subTitle));
    }

    public void ShowLanguageMenu()
    {
        var dialog = GetBase("MENU_BUTTON_LANGUAGE");
        dialog.HideDialogButtons();

        dialog.AddInsideButton("English",
            () =>
            {
                Localization.language = "English";
                FinishBaseSettings();
            });

        dialog.AddInsideButton("Русский",
            () =>
            {
                Localization.language = "Russian";
                FinishBaseSettings();
            });

        dialog.FinalizeLayout();
    }
}
