/*
 * Panel for a pending battle: when enabled it fills the two fleet views with the player and enemy
 * fleets of the current battle, and hides itself if there is no battle or it is already finished.
 * Its button starts the detailed battle.
 */
using UnityEngine;
using UniRx;

public class PlayerBattleEventView : PlayerBattleEventViewViewBase
{
    public FleetBaseInfoView Side1;
    public FleetBaseInfoView Side2;
    public ButtonMessageCallback StartBattleButton;

    public override void Awake()
    {
        base.Awake();
        // The button action is set once in Awake and runs the StartDetailedBattle command.
        StartBattleButton.SetAction(() => ExecuteStartDetailedBattle());
    }

    public override void NextStepExecuted()
    {
        base.NextStepExecuted();
    }


    public override void OnEnable()
    {
        base.OnEnable();

        var currentBattle = GameRootManager.CurrentBattle;
        if (currentBattle == null || currentBattle.IsFinished)
        {
            gameObject.SetActive(false);
            return;
        }

        Side1.Fleet = currentBattle.Player;
        Side2.Fleet = currentBattle.Enemy;

        var battleFinished = GameRootManager.CurrentBattle.IsFinished;
        StartBattleButton.gameObject.SetActive(!battleFinished);
    }
}
