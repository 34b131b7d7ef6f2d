using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the turns of a battle. Every ship fighting holds one queue item; the item with the lowest
/// TurnStep acts next. REACTION works as a delay (it grows with mass), so a ship's next turn comes
/// REACTION * TURN_STEPS_PER_REACTION steps after its last one.
/// </summary>
public class BattleRootController : BattleRootControllerBase
{
    private const float TURN_STEPS_PER_REACTION = 10f;

    public override void InitializeBattleRoot(BattleRootViewModel battleRoot)
    {
    }

    public override void Begin(BattleRootViewModel battleRoot)
    {
        base.Begin(battleRoot);

        battleRoot.Queue.Clear();
        battleRoot.BattleStep = 0;

        battleRoot.Fleets.SelectMany(fleet => fleet.Ships).ToList().ForEach(ship =>
        {
            ship.Controller.ExecuteCommand(ship.ResetBattle);
            ship.Controller.ExecuteCommand(ship.BattleStart);

            if (ship.IsActiveInBattle())
                battleRoot.Queue.Add(new ShipQueueItem(ship, GetTurnDelay(ship)));
        });

        StartNextTurn(battleRoot);
    }

    /// <summary>
    /// The ship that just acted queues again if it is still fighting; ships that died or escaped
    /// leave the queue.
    /// </summary>
    public override void NextTurn(BattleRootViewModel battleRoot)
    {
        base.NextTurn(battleRoot);

        var finished = battleRoot.Queue.FirstOrDefault(item => item.Ship == battleRoot.CurrentShip);
        if (finished != null)
        {
            battleRoot.Queue.Remove(finished);
            if (finished.Ship.IsActiveInBattle())
                battleRoot.Queue.Add(new ShipQueueItem(finished.Ship, finished.TurnStep + GetTurnDelay(finished.Ship)));
        }

        battleRoot.Queue.Where(item => !item.Ship.IsActiveInBattle()).ToList().ForEach(item => battleRoot.Queue.Remove(item));

        StartNextTurn(battleRoot);
    }

    /// <summary>
    /// The outcome is read before BattleFinish clears Escaped and takes the dead ships out of their
    /// fleets, and the loot before the dead ships are gone. A player whose ships still live but all
    /// left the field has escaped.
    /// </summary>
    public override void Finish(BattleRootViewModel battleRoot)
    {
        base.Finish(battleRoot);

        var player = battleRoot.Fleets.First(fleet => fleet.PlayerControlled);
        var enemy = battleRoot.Fleets.First(fleet => !fleet.PlayerControlled);

        bool won = !enemy.Ships.Any(ship => ship.IsActiveInBattle());
        string result = won ? "JOURNAL_BATTLE_WON" : player.Ships.Any(ship => ship.IsAlive) ? "JOURNAL_BATTLE_ESCAPED" : "JOURNAL_BATTLE_LOST";

        var gains = new List<ItemEffect>();
        var itemGains = new List<ItemViewModel>();
        if (won)
        {
            gains = enemy.GetLoot();
            enemy.Controller.ExecuteCommand(enemy.LootByOtherFleet, player);
            itemGains = enemy.Inventory.ToList();

            player.Stats.AddStats(gains);
            player.Inventory.AddRange(itemGains);
        }

        battleRoot.Fleets.SelectMany(fleet => fleet.Ships).ToList().ForEach(ship => ship.Controller.ExecuteCommand(ship.BattleFinish));
        player.ResetIsActive();

        player.Journal.Add(new JournalEntry
        {
            Date = GameRootManager.Date.Clone(),
            Name = result,
            Description = result + "_DESC",
            Visualizable = true,
            InBattle = true,
            Gains = gains,
            ItemGains = itemGains
        });

        GameRootManager.CurrentBattle.IsFinished = true;
        GameRootManager.Attackers.Remove(enemy);

        // A won event battle lets its event go on, and a capture battle hands over the planet.
        var cause = enemy.CausedBy;
        if (won && cause != null && cause.CausingEvent != null)
        {
            var storyEvent = cause.CausingEvent.Parent;
            storyEvent.Controller.ExecuteCommand(storyEvent.BattleEventIsFinished, cause.CausingEvent);

            if (cause.CausingEvent.CapturesPlanet)
                player.Controller.ExecuteCommand(player.TakePlanet, cause.Origin);
        }

        // No ship acts after the end, so a turn computed on the last NextTurn finds none.
        battleRoot.CurrentShip = null;
    }

    /// <summary>
    /// Finishes the battle once a side has no ship left fighting; otherwise the first ship in the
    /// queue takes its turn.
    /// </summary>
    private void StartNextTurn(BattleRootViewModel battleRoot)
    {
        if (battleRoot.Fleets.Any(fleet => !fleet.Ships.Any(ship => ship.IsActiveInBattle())))
        {
            ExecuteCommand(battleRoot.Finish);
            return;
        }

        var next = battleRoot.Queue.OrderBy(item => item.TurnStep).First();
        battleRoot.BattleStep = next.TurnStep;
        battleRoot.CurrentShip = next.Ship;
        next.Ship.Controller.ExecuteCommand(next.Ship.NextBattleStep);
    }

    private static int GetTurnDelay(ShipViewModel ship)
    {
        return Mathf.Max(1, Mathf.RoundToInt(ship.ComputedStatuses.GetStatValue(EffectType.REACTION) * TURN_STEPS_PER_REACTION));
    }
}
