/*
 * Rebuilds a player base's quest list from QuestController.InitializeQuests, then marks each quest
 * whose Num is below Consts.COMPLETED_MISSIONS as completed.
 */
using System.Linq;

public class PlayerBaseController : PlayerBaseControllerBase {
    #region Commands
    public override void InitializePlayerBase(PlayerBaseViewModel playerBase) {
        playerBase.Quests.Clear();
        QuestController.InitializeQuests().ForEach(quest => playerBase.Quests.Add(quest));

        playerBase.Quests.Where(quest => quest.Num < Consts.COMPLETED_MISSIONS).ForEach(quest => quest.Completed = true);
    }
    #endregion
}
