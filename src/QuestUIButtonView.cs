/*
 * Shows the quest UI's finish button only while the quest is completed. It refreshes after
 * binding, on each Completed change, and after PopulateGalaxyForQuest runs, then repositions the
 * actions table so the layout closes the gap. ReturnToBase runs the parent root manager's
 * FinishCurrentQuest command.
 */
using UnityEngine;

public class QuestUIButtonView : QuestUIButtonViewViewBase
{
    public UIButton FinishButton;
    public UITable ActionsTable;

    public override void AfterBind()
    {
        base.AfterBind();
        Populate();
    }

    public override void CompletedChanged(bool value)
    {
        base.CompletedChanged(value);
        Populate();
    }

    public override void PopulateGalaxyForQuestExecuted()
    {
        base.PopulateGalaxyForQuestExecuted();
        Populate();
    }

    public void Populate()
    {
        FinishButton.gameObject.SetActive(Quest.Completed);
        ActionsTable.Reposition();
    }

    public void ReturnToBase()
    {
        Quest.ParentGameRootManager.Controller.ExecuteCommand(Quest.ParentGameRootManager.FinishCurrentQuest);
    }
}
