/*
 * Shows one constellation's quest list on the chapter selection screen. After binding, it counts
 * completed story quests as points. If any quest in this constellation is within reach, it adds a
 * button for each unlocked quest; otherwise it deactivates the whole object. Clicking a view
 * selects it and hides the previously selected view, through a static shared by all instances. A
 * quest button opens a dialog via ShowQuest, which stores the quest name in questShown so that the
 * embark action, StartQuest, finds the same quest.
 */
using UnityEngine;
using System;
using System.Linq;

public class QuestChapterSelectionView : QuestChapterSelectionViewViewBase
{
    static QuestChapterSelectionView CurrentSelectedView;

    public QuestLocation Location;
    public Sprite DialogQuest;

    public GameObject SelectedRing;
    public GameObject HasUnfinishedQuestsRing;

    public GameObject ItemsGrid;
    public GameObject ButtonPrefab;
    public UITable MissionsList;
    public UILabel SpaceSystemName;

    string questShown;

    public override void AfterBind()
    {
        base.AfterBind();

        SpaceSystemName.text = Localization.Get("CONSTELLATION_" + Location.ToString());

        // Points are the number of completed non-free-roam quests across all constellations. With
        // 3 such quests, any quest whose Num is 3 or lower is in reach.
        var points = GameRootManager.PlayerBase.Quests.Count(quest => quest.Completed && !quest.FreeRoam);

        // This test checks only constellation and points; the UnlockKey filter applies afterwards,
        // to the buttons.
        if (GameRootManager.PlayerBase.Quests.Any(quest => quest.Constellation == Location && points >= quest.Num))
        {
            GameRootManager.PlayerBase.Quests
                .Where(quest => quest.Constellation == Location)
                .Where(quest => string.IsNullOrEmpty(quest.UnlockKey) || GameRootManager.StoryFlags.Contains(quest.UnlockKey))
                .Where(quest => quest.Num <= points)
                .OrderBy(quest => quest.Num + (quest.FreeRoam ? -200 : 0))
                .ForEach(AddQuestButton);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void AddQuestButton(QuestViewModel quest)
    {
        var newQuestButton = NGUITools.AddChild(MissionsList.gameObject, ButtonPrefab);
        // The label key is NameKey plus _NAME, which is the same key ShowQuest uses for the dialog
        // subtitle.
        newQuestButton.transform.FindChild("Label").GetComponent<UILocalize>().key = quest.NameKey + "_NAME";
        var buttonMessageCallback = newQuestButton.AddComponent<ButtonMessageCallback>();
        // The lambda captures this quest, so each button opens its own quest.
        buttonMessageCallback.SetAction(() => ShowQuest(quest.NameKey));

        // Unfinished story quests switch on the chapter's unfinished ring and get the negative
        // status color. Completed story quests are hidden unless STORY_DEBUG_MODE is on. Free-roam
        // quests stay visible in the captain color.
        if (!quest.Completed && !quest.FreeRoam)
        {
            HasUnfinishedQuestsRing.SetActive(true);
            newQuestButton.transform.FindChild("Background").GetComponent<UI2DSprite>().color = GlobalColorsHolder.Instance.statusEventNegative;
        }
        else if (quest.Completed && !quest.FreeRoam)
        {
            newQuestButton.transform.FindChild("Background").GetComponent<UI2DSprite>().color = GlobalColorsHolder.Instance.completedMissionColor;
            newQuestButton.SetActive(Consts.STORY_DEBUG_MODE);
        }
        else if (quest.FreeRoam)
        {
            newQuestButton.transform.FindChild("Background").GetComponent<UI2DSprite>().color = GlobalColorsHolder.Instance.statusCaptain;
        }


    }


    public override void OnEnable()
    {
        base.OnEnable();
    }

    public void OnClick()
    {
        // Because CurrentSelectedView is static, at most one chapter shows its ring and list at a
        // time. The previous chapter is hidden before this one takes its place.
        if (CurrentSelectedView != this && CurrentSelectedView != null)
            CurrentSelectedView.Hide();

        CurrentSelectedView = this;
        SelectedRing.SetActive(true);
        ItemsGrid.SetActive(true);
    }




    public void Hide()
    {
        CurrentSelectedView = null;
        SelectedRing.SetActive(false);
        ItemsGrid.SetActive(false);
    }

    public void ShowQuest(string questName)
    {
        // The key is stored for StartQuest, which looks the quest up again by this key.
        questShown = questName;

        // First throws InvalidOperationException if no quest has this NameKey.
        var quest = GameRootManager.PlayerBase.Quests.First(questInfo => questInfo.NameKey == questName);

        var dialog = DialogWindowManager.Instance.ShowDialog();
        dialog.PopulateTitle(Localization.Get("QUEST_DIALOG_TITLE"));
        dialog.PopulateIcon(DialogQuest);

        dialog.PopulateSubTitle(Localization.Get(quest.NameKey + "_NAME"));
        dialog.AddText(Localization.Get(quest.NameKey + "_DESC"));

        // A completed story quest gets only a completed note and no embark action, unless
        // STORY_DEBUG_MODE allows a replay. Free-roam quests can always be embarked.
        if (quest.Completed && !quest.FreeRoam && !Consts.STORY_DEBUG_MODE)
        {
            dialog.AddText(Localization.Get("QUEST_COMPLETED_DESC"));
        }
        else
        {
            // The delegate finds StartQuest by its name string, so renaming that method breaks the
            // embark button without any compile error.
            var embarkEvenntDelegate = new EventDelegate(this, "StartQuest");
            dialog.SetPositiveAction("QUEST_DIALOG_EMBARK", embarkEvenntDelegate);

            if (!quest.FreeRoam)
            {
                dialog.AddText(Localization.Get("QUEST_AWARDS"));
                quest.GetVictoryAward(GameRootManager.Difficulty.ResourcesPowerMult).ForEach(award => dialog.AddEffect(award));
            }

            // Pending sub-events are SubEventsIds minus FinishedSubEventIds. Except also drops
            // duplicates, so each pending id is listed only once.
            var subQuestNotFinished = quest.SubEventsIds.Except(quest.FinishedSubEventIds).ToList();
            if (subQuestNotFinished.Count > 0)
            {
                dialog.AddText(Localization.Get("QUEST_SUB_QUESTS"));
                subQuestNotFinished.ForEach(x => dialog.AddText(" — " + Localization.Get(x + "_NAME")));
            }
        }

        dialog.FinalizeLayout();



    }

    public void StartQuest()
    {
        // Embarking needs at least one ship in the player fleet. Without one, a dialog explains
        // the problem and nothing is saved.
        if (GameRootManager.PlayerFleet.Ships.Count > 0)
        {
            // The pre-mission save runs before CurrentQuest is set and before the quest starts.
            GameRootManager.Controller.ExecuteCommand(GameRootManager.PreMissionSave);
            var questInfo = GameRootManager.PlayerBase.Quests.First(quest => quest.NameKey == questShown);
            GameRootManager.CurrentQuest = questInfo;

            // In debug mode a completed quest is reset to uncompleted so it can be played again.
            if (Consts.STORY_DEBUG_MODE)
                questInfo.Completed = false;

            ExecuteStartSelectedQuest();

        }
        else
            DialogWindowManager.Instance.ShowDialog() .PopulateTitle(Localization.Get("TITLE_MENU_NO_QUEST"))
            .PopulateSubTitle(Localization.Get("TITLE_HAS_NO_SHIPS"))
            .SetNegativeTitle("MENU_BUTTON_CLOSE")
            .FinalizeLayout();
    }
}
