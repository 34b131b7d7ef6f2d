/*
 * Drives battles through a GameHost, either from a story quest's attack in travel (Attacked, then
 * Fight) or from the battle scene loaded without a game (TestBattle). AiTurn and Pass each play
 * one turn as the battle view would and end with NextTurn, so tests can cycle the queue to a
 * chosen ship. The tests treat Fleets[0] as the player's and Fleets[1] as the enemy's. They read a
 * ship's computed stats before and after each action to assert exact damage, power and armour
 * changes.
 */
using System.Linq;
using Xunit;

/// <summary>The battle scene: begin, player and AI turns, defend, escape, next turn and finish.</summary>
public class BattleJobsTests {
    /// <summary>An enemy attack in travel on the first story quest, fought in the battle scene.</summary>
    static GameHost Attacked(out BattleRootViewModel battle, float points = 1) {
        var host = Play.NewGame().StartQuest("QUEST_FIRST_CONTACT");
        var quest = host.Root().CurrentQuest;
        // The enemy is a Kalthem military fleet sized by RelativePoints. The tests that need
        // several enemy ships with varied roles pass 10 instead of the default 1.
        host.Exec(quest.PopulateFleetForBattle, new BattleDescription { RelativePoints = points, Tag = PlanetForces.MILITARY, Faction = FactionNameEnum.FACTION_KALTHEM });
        return Fight(host, out battle);
    }

    /// <summary>The battle scene loaded with no game: it builds its own test battle.</summary>
    static GameHost TestBattle(out BattleRootViewModel battle) {
        var host = Play.Start();
        // No battle description is passed, so the scene builds its own battle; the opening test
        // expects a Kalthem enemy here as well.
        GameManager.TransitionLevel<BattleSceneManager>(null);
        host.Run(1);
        battle = host.Get<BattleRootViewModel>("BattleRoot");
        return host;
    }

    /// <summary>The battle button of travel's battle popup.</summary>
    static GameHost Fight(GameHost host, out BattleRootViewModel battle) {
        host.Exec(host.Root().StartDetailedBattle);
        host.Run(1);
        battle = host.Get<BattleRootViewModel>("BattleRoot");
        return host;
    }

    /// <summary>A turn as BattleRootView runs it for an AI ship: an escaping ship leaves, otherwise it aims, then attacks or defends.</summary>
    static void AiTurn(GameHost host, BattleRootViewModel battle) {
        var ship = battle.CurrentShip;
        // An escaping ship spends its turn leaving; any other ship aims at the first fleet that is
        // not its own.
        if (ship.IsEscaping()) ship.Escaped = true;
        else {
            host.Exec(ship.TargetingAiStep, battle.Fleets.First(fleet => fleet != ship.ParentFleet));
            // The ship fires only if aiming gave some weapon a target, with host.Hit landing the
            // shots; otherwise it defends. NextTurn follows either way.
            if (ship.GetAllInstalledWeapons().Any(weapon => weapon.Target != null)) { host.Exec(ship.DoAttackTargets); host.Hit(ship); }
            else host.Exec(ship.DoDefense);
        }
        host.Exec(battle.NextTurn);
    }

    static void Pass(GameHost host, BattleRootViewModel battle) {
        // Defending serves as the neutral action that hands the turn on.
        host.Exec(battle.CurrentShip.DoDefense);
        host.Exec(battle.NextTurn);
    }

    static float Stat(ShipViewModel ship, EffectType type) { return ship.ComputedStatuses.GetStatValue(type); }

    [Theory, InlineData(true), InlineData(false)]
    public void ABattleBeginsWithBothFleetsEveryShipQueuedAndTheFirstInLineToAct(bool fromTravel) {
        var host = fromTravel ? Attacked(out var battle) : TestBattle(out battle);
        var fought = host.Root().CurrentBattle;
        Assert.IsType<BattleSceneManager>(host.Scene);
        // Fleets lists the player first and the enemy second, the order every other test indexes
        // by.
        Assert.Equal(new[] { fought.Player, fought.Enemy }, battle.Fleets);
        Assert.Equal(FactionNameEnum.FACTION_KALTHEM, fought.Enemy.Faction.NameKey);
        // Comparing both lists sorted by Identifier shows the queue holds each ship of both fleets
        // exactly once, with no extras.
        Assert.Equal(battle.Fleets.SelectMany(fleet => fleet.Ships).OrderBy(ship => ship.Identifier), battle.Queue.Select(item => item.Ship).OrderBy(ship => ship.Identifier));
        // The current ship is the queue entry with the lowest TurnStep.
        Assert.Same(battle.Queue.OrderBy(item => item.TurnStep).First().Ship, battle.CurrentShip);
        Assert.True(battle.Escapeable);
    }

    [Fact]
    public void APlayerShipsAimedWeaponsHitTheirTargetAndSubsystemThenTheTurnPasses() {
        var host = Attacked(out var battle);
        while (!battle.CurrentShip.ParentFleet.PlayerControlled) Pass(host, battle);
        var ship = battle.CurrentShip;
        var target = battle.Fleets[1].Ships.First();
        var weapons = ship.GetInstalledAttackingWeapons();
        // Every attacking weapon aims at the first enemy ship, at its engine, except the first
        // weapon, which aims at the hull. One volley must therefore lower both HULL and
        // SUB_ENGINE.
        weapons.ForEach(weapon => { weapon.Target = target; weapon.SubsystemTarget = EffectType.SUB_ENGINE; });
        weapons[0].SubsystemTarget = EffectType.HULL;
        var before = new[] { Stat(target, EffectType.HULL), Stat(target, EffectType.SUB_ENGINE) };

        host.Exec(ship.DoAttackTargets);
        host.Hit(ship);
        Assert.True(Stat(target, EffectType.HULL) < before[0]);
        Assert.True(Stat(target, EffectType.SUB_ENGINE) < before[1]);

        host.Exec(battle.NextTurn);
        Assert.NotSame(ship, battle.CurrentShip);
    }

    [Fact]
    public void FiringTakesTheAimedWeaponsPowerFromTheShipAndItsNextTurnsBattleGainsGiveItBack() {
        var host = Attacked(out var battle);
        while (!battle.CurrentShip.ParentFleet.PlayerControlled) Pass(host, battle);
        var ship = battle.CurrentShip;
        var weapons = ship.GetInstalledAttackingWeapons();
        weapons.ForEach(weapon => weapon.Target = battle.Fleets[1].Ships.First());
        var power = Stat(ship, EffectType.POWER);

        host.Exec(ship.DoAttackTargets);
        var spent = Stat(ship, EffectType.POWER);
        // Firing costs exactly the sum of the aimed weapons' POWER stats, to 2 decimals.
        Assert.Equal(power - weapons.Sum(weapon => weapon.Stats.GetStatValue(EffectType.POWER)), spent, 2);

        host.Exec(battle.NextTurn);
        while (battle.CurrentShip != ship) Pass(host, battle);
        Assert.Equal(spent + Stat(ship, EffectType.POWER_GEN), Stat(ship, EffectType.POWER), 2);
    }

    // Against a ship with no armour, hit by 10 points of the type; shield "up" is the ship's full shield.
    [Theory]
    [InlineData(EffectType.KINETIC, true, 0, EffectType.HULL, false, -7, -2, 0)]
    [InlineData(EffectType.PLASM, true, 0, EffectType.HULL, false, -8, -1, 0)]
    [InlineData(EffectType.EXPLOSIVE, true, 0, EffectType.HULL, false, -2, -4, 0)]
    [InlineData(EffectType.LASER, true, 0, EffectType.HULL, false, -15, 0, 0)]
    [InlineData(EffectType.LASER, false, 0, EffectType.HULL, false, 0, -10, 0)]
    [InlineData(EffectType.KINETIC, false, 5, EffectType.HULL, false, 0, -5.1f, 0)]
    [InlineData(EffectType.KINETIC, true, 0, EffectType.SUB_ENGINE, false, -1.4f, 0, -4)]
    [InlineData(EffectType.KINETIC, false, 0, EffectType.SUB_ENGINE, false, 0, 0, -10)]
    [InlineData(EffectType.KINETIC, false, 0, EffectType.HULL, true, 0, 0, 0)]
    [InlineData(EffectType.SHIELD, false, 0, EffectType.HULL, true, 10, 0, 0)]
    public void AHitDealsItsDamageTypeToShieldArmourHullAndSubsystemUnlessEvaded(EffectType type, bool shieldUp, float armour,
        EffectType subsystem, bool evading, float shieldChange, float hullChange, float subsystemChange) {
        var host = TestBattle(out var battle);
        var ship = battle.Fleets[1].Ships.First();
        // Shield is set to the full MAX_SHIELD or to 0. The three typed armour plates are zeroed
        // so only the row's ARMOR_BASE counts, and an EVASION of 100 or 0 decides evasion.
        ship.ComputedStatuses.SetStatValue(EffectType.SHIELD, shieldUp ? Stat(ship, EffectType.MAX_SHIELD) : 0);
        new[] { EffectType.ARMOR_KINETIC, EffectType.ARMOR_PLASM, EffectType.ARMOR_EXPLOSIVE }.ToList().ForEach(plate => ship.ComputedStatuses.SetStatValue(plate, 0));
        ship.ComputedStatuses.SetStatValue(EffectType.ARMOR_BASE, armour);
        ship.ComputedStatuses.SetStatValue(EffectType.EVASION, evading ? 100 : 0);
        var before = new[] { Stat(ship, EffectType.SHIELD), Stat(ship, EffectType.HULL), Stat(ship, EffectType.SUB_ENGINE) };

        // A single 10-point hit of the row's type, aimed at the row's subsystem. For example,
        // KINETIC against a full shield moves the shield by -7 and the hull by -2, while LASER
        // takes 15 from the shield and nothing from the hull.
        var hit = new DamageEffect { TargetSubsystem = subsystem };
        hit.Damage.Add(new ItemEffect(type, 10));
        host.Exec(ship.ApplyProjectileEffect, hit);

        // Each change is the difference from the value read before the hit, to 2 decimals. With
        // evasion at 100 a KINETIC hit changes nothing, but a SHIELD-type hit still adds 10
        // shield.
        Assert.Equal(shieldChange, Stat(ship, EffectType.SHIELD) - before[0], 2);
        Assert.Equal(hullChange, Stat(ship, EffectType.HULL) - before[1], 2);
        Assert.Equal(subsystemChange, Stat(ship, EffectType.SUB_ENGINE) - before[2], 2);
    }

    [Fact]
    public void TheAiRechargesAnAllysShieldFirstAndOtherwiseKeepsItsLaserOnAShieldedEnemy() {
        var host = Attacked(out var battle, 10);
        var enemy = battle.Fleets[1];
        // Picks an enemy ship that carries both support weapons and a LASER-damage attacking
        // weapon; First throws if the fleet has no such ship.
        var ship = enemy.Ships.First(one => one.GetInstalledSupportingWeapons().Any() && one.GetInstalledAttackingWeapons().Any(weapon => weapon.ProjectileEffects.Damage.HasStatValue(EffectType.LASER)));
        var laser = ship.GetInstalledAttackingWeapons().First(weapon => weapon.ProjectileEffects.Damage.HasStatValue(EffectType.LASER));
        var shielded = battle.Fleets[0].Ships.Last();
        shielded.PowerMode = PowerMode.WEAPONS;
        // Every player ship but the last loses its shield, so only one target is shielded.
        battle.Fleets[0].Ships.Where(one => one != shielded).ToList().ForEach(one => one.ComputedStatuses.SetStatValue(EffectType.SHIELD, 0));

        host.Exec(ship.TargetingAiStep, battle.Fleets[0]);
        // While every ally still has its shield, the laser goes to the shielded player ship and no
        // support weapon gets a target.
        Assert.Same(shielded, laser.Target);
        Assert.All(ship.GetInstalledSupportingWeapons(), support => Assert.Null(support.Target));

        var ally = enemy.Ships.First(one => one != ship);
        // Once an ally's shield is 0, every support weapon targets that ally and no attacking
        // weapon aims; firing then raises the ally's shield above 0.
        ally.ComputedStatuses.SetStatValue(EffectType.SHIELD, 0);
        host.Exec(ship.TargetingAiStep, battle.Fleets[0]);
        Assert.All(ship.GetInstalledSupportingWeapons(), support => Assert.Same(ally, support.Target));
        Assert.All(ship.GetInstalledAttackingWeapons(), weapon => Assert.Null(weapon.Target));
        host.Exec(ship.DoAttackTargets);
        host.Hit(ship);
        Assert.True(Stat(ally, EffectType.SHIELD) > 0);
    }

    [Fact]
    public void DefendingHoldsUntilTheShipsNextTurnWhileTurnsGoToTheNextLivingShipInLine() {
        var host = Attacked(out var battle, 10);
        while (!battle.CurrentShip.ParentFleet.PlayerControlled) Pass(host, battle);
        var ship = battle.CurrentShip;
        var armour = Stat(ship, EffectType.ARMOR_BASE);
        host.Exec(ship.DoDefense);
        // Defending multiplies ARMOR_BASE by 1.5.
        Assert.Equal(armour * 1.5f, Stat(ship, EffectType.ARMOR_BASE), 2);
        // The ship's own shield is zeroed so the later check shows it came back by the ship's next
        // turn. One enemy is killed by setting its hull to 0, with one frame passed after it.
        ship.ComputedStatuses.SetStatValue(EffectType.SHIELD, 0);
        var dead = battle.Fleets[1].Ships.First();
        dead.ComputedStatuses.SetStatValue(EffectType.HULL, 0);
        host.Frames(1);
        // After NextTurn the dead ship is gone from the queue, the defender's TurnStep is later
        // than before, and the current ship is again the one with the lowest TurnStep.
        var step = battle.Queue.First(item => item.Ship == ship).TurnStep;

        host.Exec(battle.NextTurn);
        Assert.DoesNotContain(battle.Queue, item => item.Ship == dead);
        Assert.True(battle.Queue.First(item => item.Ship == ship).TurnStep > step);
        Assert.Same(battle.Queue.OrderBy(item => item.TurnStep).First().Ship, battle.CurrentShip);
        while (battle.CurrentShip != ship) Pass(host, battle);
        // On the defender's next turn the DEFENDING status is gone and armour is back to its value
        // before defending.
        Assert.DoesNotContain(ship.ShipStatuses, status => status.Status.Id == "DEFENDING");
        Assert.Equal(armour, Stat(ship, EffectType.ARMOR_BASE), 2);
        Assert.True(Stat(ship, EffectType.SHIELD) > 0);
    }

    [Fact]
    public void EscapingShipsLeaveOnTheirNextTurnAndTheBattleEndsEscapedBackInTravel() {
        var host = Attacked(out var battle);
        while (!battle.CurrentShip.ParentFleet.PlayerControlled) Pass(host, battle);
        var fleet = battle.CurrentShip.ParentFleet;
        var count = fleet.Ships.Count;
        // Every player ship is ordered to escape; each leaves on its own next turn rather than at
        // once.
        fleet.Ships.ForEach(ship => host.Exec(ship.Escape));
        Assert.All(fleet.Ships, ship => Assert.True(ship.IsEscaping()));
        host.Exec(battle.NextTurn);
        // The loop runs until no ship is current. Escaping ships take the AiTurn path that marks
        // them Escaped, and any player ship that gets a turn must still be escaping.
        while (battle.CurrentShip != null) {
            if (battle.CurrentShip.ParentFleet == fleet) Assert.True(battle.CurrentShip.IsEscaping());
            if (battle.CurrentShip.IsEscaping()) AiTurn(host, battle); else Pass(host, battle);
        }
        host.Run(1);

        Assert.IsType<TravelSceneManager>(host.Scene);
        Assert.Equal("JOURNAL_BATTLE_ESCAPED", host.Root().PlayerFleet.Journal.Last().Name);
        // Back in travel, the fleet's original number of ships have neither the escaped nor the
        // escaping flag set.
        Assert.Equal(count, fleet.Ships.Count(ship => !ship.Escaped && !ship.IsEscaping()));
    }

    [Fact]
    public void AnAutoBattleRunsEveryTurnByTheAiToTheEndAndReturnsToTravel() {
        var host = Attacked(out var battle);
        var root = host.Root();
        // Every turn, the player's included, is played as an AI turn, up to at most 300 turns.
        for (var turn = 0; battle.CurrentShip != null && turn < 300; turn++) AiTurn(host, battle);
        host.Run(1);

        Assert.IsType<TravelSceneManager>(host.Scene);
        Assert.Same(root, host.Root());
        Assert.True(root.CurrentBattle.IsFinished);
        Assert.Equal("JOURNAL_BATTLE_WON", root.PlayerFleet.Journal.Last().Name);
    }

    // The quest's enemy base: a won mission battle queues the event it leads to (and with seed 2 an item drops);
    // a won capture battle takes the planet.
    [Theory, InlineData(false), InlineData(true)]
    public void AWonEventBattleLootsTheEnemyAndFinishesItsEventOrTakesThePlanet(bool capture) {
        var host = Play.NewGame(null, 2).StartQuest("QUEST_FIRST_CONTACT");
        var root = host.Root();
        var events = root.StoryEventManager;
        var fleet = root.PlayerFleet;
        var planet = root.CurrentQuest.PlanetsInfo.First(info => info.Id == "ENEMY_BASE").PlanetBody;
        // The first option of the quest's first pending event is applied before anything else. For
        // a mission battle the quest then queues MISSION_1_BASE; for a capture battle
        // CapturePlanet is ordered after entering orbit at the enemy base.
        host.Exec(events.ApplySelectedOption, events.PendingEvents[0].Options[0]);
        if (!capture) host.Exec(root.CurrentQuest.AddNextQuestEvent, "MISSION_1_BASE");
        host.Exec(fleet.EnterOrbit, planet);
        if (capture) host.Exec(fleet.CapturePlanet);
        // Applying the first option of the event now pending leads to the battle, which Fight then
        // enters.
        host.Exec(events.ApplySelectedOption, events.PendingEvents[0].Options[0]);
        Fight(host, out var battle);
        var enemy = battle.Fleets[1];
        var metal = fleet.Stats.GetStatValue(EffectType.METAL);
        var items = fleet.Inventory.Count;

        // Zeroing every enemy hull and passing one turn ends the battle as a win.
        enemy.Ships.ForEach(ship => ship.ComputedStatuses.SetStatValue(EffectType.HULL, 0));
        Pass(host, battle);
        host.Run(1);

        Assert.IsType<TravelSceneManager>(host.Scene);
        var entry = fleet.Journal.Last();
        Assert.Equal("JOURNAL_BATTLE_WON", entry.Name);
        Assert.Empty(enemy.Ships);
        Assert.Empty(root.Attackers);
        // Metal rises by the journal entry's METAL gain, to 1 decimal, and that gain must be
        // positive; the inventory grows by exactly the listed item gains.
        Assert.Equal(metal + entry.Gains.GetStatValue(EffectType.METAL), fleet.Stats.GetStatValue(EffectType.METAL), 1);
        Assert.True(entry.Gains.GetStatValue(EffectType.METAL) > 0);
        Assert.Equal(items + entry.ItemGains.Count, fleet.Inventory.Count);
        Assert.All(entry.ItemGains, item => Assert.Contains(item, fleet.Inventory));
        // A capture battle takes the planet. A mission battle instead leaves MISSION_1_VICTORY as
        // the only pending event and must have dropped at least one item.
        if (capture) Assert.Contains(planet, fleet.OwnedPlanets);
        else {
            Assert.Equal("MISSION_1_VICTORY", events.PendingEvents.Single().Id);
            Assert.NotEmpty(entry.ItemGains);
        }
    }
}
