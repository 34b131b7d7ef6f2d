/*
 * Drives the battle screen's camera, turn flow and auto-battle from the battle view model's Begin,
 * NextTurn and Finish commands. Begin assigns the player and enemy fleet views and waits one frame
 * before it computes the first turn. On each turn, ComputeTurnForShip moves CameraBasePosition
 * onto the acting ship. It then either shows the ship UI for a manual player turn, or issues AI
 * targeting and attack or defence commands for enemy ships and auto-battle. ItemActivityStarted
 * and ItemActivityFinished count running activities in activeItems and pick camera shots. When the
 * count returns to zero, or a 15-second guard fires, they call FinishCurrentTurn, which schedules
 * ExecuteNextTurn after a short delay.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using PathologicalGames;
using UnityEngine;
using UniRx;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using TimeSpan = System.TimeSpan;


public class BattleRootView : BattleRootViewViewBase
{
    /// <summary>
    /// Camera shots chosen by ChangeCameraMode: BATTLEFIELD, PLAYER_FLEET and ENEMY_FLEET retarget
    /// the CameraTransform constraint, while the other modes disable it and hand the camera to a
    /// CameraPath.
    /// </summary>
    public enum BattleMode
    {
        BATTLEFIELD,
        ATTACKED_SHIP_ALLY,
        ATTACKED_SHIP_ENEMY,
        CURRENT_SHIP,
        PLAYER_FLEET,
        ENEMY_FLEET,

        ALLIED_FLEET_FLY_BY,
        ENEMY_FLEET_FLY_BY,
        ALLIED_ATTACK,
        ENEMY_ATTACK
    }

    public BattleShipUiView BattleShipUiView;
    public GameObject StartAutoBattle;
    public GameObject StopAutoBattle;

    public Camera BattleCamera;
    public UILabel SystemNameLabel;
    public TransformConstraint CameraTransform;
    public Transform CameraBasePosition;
    public Transform TargetBasePosition;
    public Transform CameraBattlefieldPosition;
    public Transform CameraPlayerFleetPosition,
                     CameraEnemyFleetPosition;
    public Transform CameraPlayerFleetPositionAndroid,
                     CameraEnemyFleetPositionAndroid;
    public CameraPath ShipFlyAroundCameraPath,
                      ShipFlyAroundCameraPathAttackAlly,
                      ShipFlyAroundCameraPathAttackEnemy,
                      AlliedFlyAroundCameraPath,
                      EnemyFlyAroundCameraPath,
                      AlliedAttackPath,
                      EnemyAttackPath;

    public FleetPositionBackgroundView FleetPositionBackgroundView;

    public BattleFleetView Player,
                           Enemy;
    /// <summary>
    /// When true, ChangeCameraMode returns at once and leaves the camera wherever it is.
    /// </summary>
    public bool NoCameraMode;

    /// <summary>
    /// Number of overlapping activity sequences: ItemActivityStarted raises it,
    /// ItemActivityFinished lowers it but never below zero, and the 15-second guard resets it; the
    /// turn ends when it falls back to zero.
    /// </summary>
    private int activeItems = 0;
    /// <summary>
    /// Set by ComputeTurnForShip to whether the acting ship was found in the enemy fleet view;
    /// ItemActivityStarted reads it to choose camera shots.
    /// </summary>
    private bool currentShipIsEnemy = false;
    /// <summary>
    /// Stays false until one frame after Begin, so ComputeTurnForShip only hides the ship UI for
    /// turns requested before the fleet views are set up.
    /// </summary>
    private bool canStartBattle = false;

    /// <summary>
    /// Living ships across all fleets, recounted on each ItemActivityStarted; ItemActivityFinished
    /// compares it with the count at the end to pick the long or short pause.
    /// </summary>
    public int startSequnceAlive = 0;

    /// <summary>
    /// Toggled by ToggleAuto and cleared on Finish; while true, player ships act through the AI
    /// commands and the game runs at Consts.AUTO_TIME_MULT time scale.
    /// </summary>
    private bool _autoBattle;

    /// <summary>
    /// First throws if BattleRoot.Fleets has no player-controlled fleet or no non-player fleet.
    /// </summary>
    public override void BeginExecuted()
    {
        base.BeginExecuted();

        BattleShipUiView.gameObject.SetActive(false);

        Player.Fleet = BattleRoot.Fleets.First(x => x.PlayerControlled);
        Enemy.Fleet = BattleRoot.Fleets.First(x => !x.PlayerControlled);

        SystemNameLabel.text = string.Format(Localization.Get("SYSTEM_BATTLE_NAME"),
            Localization.Get(Player.Fleet.CurrentPosition.StellarSystem.NameKey));

        // wait for models binding to be done to compute first turn
        this.UpdateAsObservable()
            .Take(1)
            .Subscribe(_ =>
            {
                FleetPositionBackgroundView.Fleet = Player.Fleet;
                
                canStartBattle = true;
                ComputeTurnForShip(BattleRoot.CurrentShip);

                // CameraBasePosition now sits on the acting ship, so this starts the first turn on
                // that ship's fly-around path.
                ChangeCameraMode(BattleMode.CURRENT_SHIP);
            });
    }

    /// <summary>
    /// Deactivates the camera paths the requested mode does not use, then positions and starts the
    /// one it needs; any exception, including the ArgumentOutOfRangeException for an undefined
    /// mode, is caught and only logged.
    /// </summary>
    public void ChangeCameraMode(BattleMode mode) {
        try
        {
            
        if (NoCameraMode) return;

        // Enabling the constraint first lets the path modes switch it off again below; BATTLEFIELD
        // keeps whatever enabled state it already had.
        if (mode != BattleMode.BATTLEFIELD)
            CameraTransform.enabled = true;

        // Turned off even for CURRENT_SHIP, so that case can move it onto the new ship before
        // activating it again.
        ShipFlyAroundCameraPath.gameObject.SetActive(false);

        // A fly-by path is left running when its own mode is requested again; together with the
        // activeSelf checks below, this keeps repeated calls from toggling it off and on.
        if (mode != BattleMode.ALLIED_FLEET_FLY_BY)
            AlliedFlyAroundCameraPath.gameObject.SetActive(false);
        if (mode != BattleMode.ATTACKED_SHIP_ALLY)
            ShipFlyAroundCameraPathAttackAlly.gameObject.SetActive(false);
        if (mode != BattleMode.ATTACKED_SHIP_ENEMY)
            ShipFlyAroundCameraPathAttackEnemy.gameObject.SetActive(false);
        if (mode != BattleMode.ALLIED_ATTACK)
            AlliedAttackPath.gameObject.SetActive(false);
        if (mode != BattleMode.ENEMY_FLEET_FLY_BY)
            EnemyFlyAroundCameraPath.gameObject.SetActive(false);

        switch (mode)
        {
            case BattleMode.BATTLEFIELD:
                CameraTransform.target = CameraBattlefieldPosition;
                break;
            case BattleMode.ATTACKED_SHIP_ALLY:
            {
                CameraTransform.enabled = false;

                // TargetBasePosition was moved onto the single attacked ship by
                // ItemActivityStarted before this mode is chosen, so the path circles that ship.
                ShipFlyAroundCameraPathAttackAlly.transform.position = TargetBasePosition.position;
                ShipFlyAroundCameraPathAttackAlly.gameObject.SetActive(true);

                var comp = ShipFlyAroundCameraPathAttackAlly.GetComponent<CameraPathAnimator>();
                comp.orientationMode = CameraPathAnimator.orientationModes.target;
                comp.orientationTarget = TargetBasePosition;
                // Starts at a random point 0.3 to 0.7 along the path; for example, Random.value
                // 0.25 gives 0.3 + 0.1 = 0.4, so consecutive shots differ.
                comp.Seek(0.3f + Random.value * 0.4f);
                break;
            }
            case BattleMode.ATTACKED_SHIP_ENEMY:
            {
                CameraTransform.enabled = false;

                ShipFlyAroundCameraPathAttackEnemy.transform.position = TargetBasePosition.position;
                ShipFlyAroundCameraPathAttackEnemy.gameObject.SetActive(true);

                var comp = ShipFlyAroundCameraPathAttackEnemy.GetComponent<CameraPathAnimator>();
                comp.orientationMode = CameraPathAnimator.orientationModes.target;
                comp.orientationTarget = TargetBasePosition;
                comp.Seek(0.3f + Random.value * 0.4f);
                break;
            }
            case BattleMode.CURRENT_SHIP:
            {
                CameraTransform.enabled = false;

                // ComputeTurnForShip copied the acting ship's position and rotation into
                // CameraBasePosition, so the path orbits that ship.
                ShipFlyAroundCameraPath.transform.position = CameraBasePosition.position;
                ShipFlyAroundCameraPath.gameObject.SetActive(true);

                var comp = ShipFlyAroundCameraPath.GetComponent<CameraPathAnimator>();
                comp.orientationMode = CameraPathAnimator.orientationModes.target;
                comp.orientationTarget = CameraBasePosition;
                comp.Seek(0.3f + Random.value * 0.4f);
                break;
            }
            case BattleMode.ALLIED_ATTACK:
            {
                CameraTransform.enabled = false;

                AlliedAttackPath.transform.position = CameraBasePosition.position;
                AlliedAttackPath.gameObject.SetActive(true);

                var comp = ShipFlyAroundCameraPath.GetComponent<CameraPathAnimator>();
                comp.Seek(0.3f + Random.value * 0.4f);

                break;
            }
            case BattleMode.ALLIED_FLEET_FLY_BY:
            {
                CameraTransform.enabled = false;

                if (!AlliedFlyAroundCameraPath.gameObject.activeSelf)
                    AlliedFlyAroundCameraPath.gameObject.SetActive(true);

                break;
            }
            case BattleMode.ENEMY_FLEET_FLY_BY:
            {
                CameraTransform.enabled = false;

                if (!EnemyFlyAroundCameraPath.gameObject.activeSelf)
                    EnemyFlyAroundCameraPath.gameObject.SetActive(true);

                break;
            }
            case BattleMode.PLAYER_FLEET:
                CameraTransform.target = CameraPlayerFleetPositionAndroid; 
                break;
            case BattleMode.ENEMY_FLEET:
                CameraTransform.target = CameraEnemyFleetPositionAndroid; 
                break;
            // Only an integer cast outside the defined modes reaches this; the catch below logs it
            // instead of propagating it.
            default: throw new ArgumentOutOfRangeException();
        }
        
        } catch(Exception e) { Debug.Log("Camera change failed: " + e); }
    }

    // Ship/Pilot -> View -> Ship is the only piece of code that = null checks
    // Since it's not exactly acceptable view code, I move it here
    public CommonShipView GetShipView(ShipViewModel value)
    {
        // Searches the player fleet view first and returns the enemy fleet view's result when the
        // player side has no view for the ship.
        var result = Player.GetShipView(value);
        return result != null ? result : Enemy.GetShipView(value);
    }

    /// <summary>
    /// Runs after every NextTurn command and computes the turn for the ship BattleRoot now reports
    /// as current.
    /// </summary>
    public override void NextTurnExecuted()
    {
        base.NextTurnExecuted();

        ComputeTurnForShip(BattleRoot.CurrentShip);
    }

    /// <summary>
    /// Resetting the time scale keeps the auto-battle speed-up from persisting once the battle
    /// finishes.
    /// </summary>
    public override void FinishExecuted()
    {
        base.FinishExecuted();
        _autoBattle = false;
        Time.timeScale = 1;
    }

    public void ToggleAuto()
    {
        _autoBattle = !_autoBattle;

        if (_autoBattle)
        {
            Time.timeScale= Consts.AUTO_TIME_MULT;

            // If the player is waiting on the ship UI and no activity is running, the pending
            // manual turn goes to the AI at once; otherwise the next ComputeTurnForShip picks up
            // the flag.
            if (BattleShipUiView.gameObject.activeInHierarchy && activeItems == 0)
            {
                BattleShipUiView.gameObject.SetActive(false);

                ComputeTurnForShip(BattleRoot.CurrentShip);
            }

            StartAutoBattle.gameObject.SetActive(false);
            StopAutoBattle.gameObject.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;

            StartAutoBattle.gameObject.SetActive(true);
            StopAutoBattle.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Looks the ship up in both fleet views, and each matching branch moves CameraBasePosition
    /// onto it and then acts. A player ship in auto mode, and an enemy ship that is not escaping,
    /// runs TargetingAiStep against the opposing fleet, then attacks if any weapon got a target, or
    /// else defends and ends the turn.
    /// </summary>
    public void ComputeTurnForShip(ShipViewModel currentShip)
    {
        if (!canStartBattle)
        {
            BattleShipUiView.gameObject.SetActive(false);
            return;
        }

        // The UI is hidden at the start of every turn and shown again only for a manual,
        // non-escaping player ship.
        BattleShipUiView.gameObject.SetActive(false);

        var shipView = Player.GetShipView(currentShip);

        if (shipView != null)
        {
            var pos = shipView.transform;
            CameraBasePosition.position = pos.position;
            CameraBasePosition.rotation = pos.rotation;

            if (_autoBattle)
            {
                currentShip.Controller.ExecuteCommand(currentShip.TargetingAiStep, Enemy.Fleet);

                if (currentShip.GetAllInstalledWeapons().Any(weapon => weapon.Target != null))
                {
                    // Attacks leave ending the turn to ItemActivityFinished or the 15-second
                    // guard, whereas defence ends it directly with the 1-second pause.
                    currentShip.Controller.ExecuteCommand(currentShip.DoAttackTargets);
                }
                else
                {
                    currentShip.Controller.ExecuteCommand(currentShip.DoDefense);
                    FinishCurrentTurn();
                }
            }
            else
            {
                // An escaping player ship gets no UI: the allied fly-by plays while ShowShipEscape
                // marks the ship escaped and ends the turn.
                if (shipView.Ship.IsEscaping())
                {
                    ChangeCameraMode(BattleMode.ALLIED_FLEET_FLY_BY);
                    ShowShipEscape(shipView);
                }
                else
                {
                    ChangeCameraMode(BattleMode.CURRENT_SHIP);

                    BattleShipUiView.gameObject.SetActive(true);
                    BattleShipUiView.Ship = shipView.Ship;

                    BattleShipUiView.ShowUi();
                }
            }

            currentShipIsEnemy = false;
        }

        var enemyView = Enemy.GetShipView(currentShip);

        if (enemyView != null)
        {
            var pos = enemyView.transform;
            CameraBasePosition.position = pos.position;
            CameraBasePosition.rotation = pos.rotation;

            currentShipIsEnemy = true;

            // Enemy turns never show UI; an escaping enemy ends the turn through ShowShipEscape,
            // the same way as an escaping player ship.
            if (enemyView.Ship.IsEscaping()) ShowShipEscape(enemyView);
            else
            {
                currentShip.Controller.ExecuteCommand(currentShip.TargetingAiStep, Player.Fleet);
                if (currentShip.GetAllInstalledWeapons().Any(weapon => weapon.Target != null))
                {
                    currentShip.Controller.ExecuteCommand(currentShip.DoAttackTargets);
                }
                else
                {
                    currentShip.Controller.ExecuteCommand(currentShip.DoDefense);
                    FinishCurrentTurn();
                }
            }
        }
    }

    /// <summary>
    /// Starts the escape animation, flags the ship as escaped, and ends the turn with the 4-second
    /// long pause.
    /// </summary>
    public void ShowShipEscape(CommonShipView ship){
        ship.PlayEscape();
        ship.Ship.Escaped = true;
        FinishCurrentTurn(true);
    }

    /// <summary>
    /// Subscription for the 15-second guard that forces the turn to end if activities never all
    /// finish; FinishCurrentTurn disposes it, and the next first activity replaces it.
    /// </summary>
    private IDisposable neverendingBattleStick;

    /// <summary>
    /// Only the first of overlapping activities, when activeItems goes from 0 to 1, arms the guard
    /// and picks camera shots; later ones just raise the count.
    /// </summary>
    public void ItemActivityStarted(bool allied)
    {
        startSequnceAlive = BattleRoot.Fleets.SelectMany(fleet => fleet.Ships).Count(ship => ship.IsAlive);

        activeItems++;

        if (activeItems == 1)
        {
            if (neverendingBattleStick != null)
            {
                neverendingBattleStick.Dispose();
                neverendingBattleStick = null;
            }

            // Sampling the per-frame stream every 15 seconds with Take(1) fires the callback once,
            // about 15 seconds later, unless it is disposed first.
            neverendingBattleStick = Observable.EveryUpdate()
                .Sample(TimeSpan.FromSeconds(15)).Take(1)
                .Subscribe(_ =>
                {
                    if (BattleRoot != null)
                    {
                        Debug.LogError("NeverendingBattleStick - finished: " + activeItems);
                        activeItems = 0;
                        FinishCurrentTurn();
                    }
                });

            var currentShip = BattleRoot.CurrentShip;

            // Manual player turns get an allied fly-by or attack shot depending on allied; enemy
            // turns and every auto-battle turn use the enemy fly-by.
            if (!currentShipIsEnemy && !_autoBattle)
            {
                if (allied) ChangeCameraMode(BattleMode.ALLIED_FLEET_FLY_BY);
                else ChangeCameraMode(BattleMode.ALLIED_ATTACK);
            }
            else
            {
                ChangeCameraMode(BattleMode.ENEMY_FLEET_FLY_BY);
            }

            // Distinct non-null weapon targets of the acting ship; exactly one, e.g. three weapons
            // all aimed at the same ship, enables the close-up on that ship.
            var targets = currentShip.GetAllInstalledWeapons()
                                     .Select(weapon => weapon.Target)
                                     .Where(target => target != null)
                                     .Distinct()
                                     .ToList();

            var uniqueTarget = targets.Count == 1;

            // The follow-up shot waits 3 seconds for non-allied activity; allied activity uses a
            // zero sampling interval.
            this.UpdateAsObservable().Sample(TimeSpan.FromSeconds(allied ? 0 : 3)).Take(1)
                                .Subscribe(x =>
                                {
                                    if (uniqueTarget)
                                    {
                                        var target = targets[0];
                                        TargetBasePosition.position = GetShipView(target).transform.position;

                                        // The target position is updated for any single target,
                                        // but the attacked-ship close-up appears only when an
                                        // enemy ship hits a player ship in manual mode.
                                        if (currentShipIsEnemy && target.ParentFleet.PlayerControlled && !_autoBattle)
                                        {
                                            ChangeCameraMode(BattleMode.ATTACKED_SHIP_ALLY);
                                        }
                                    }
                                    else if (currentShipIsEnemy && !allied && !_autoBattle)
                                        ChangeCameraMode(BattleMode.ALLIED_FLEET_FLY_BY);
                                });
        }
    }

    /// <summary>
    /// Ignores finishes when nothing is running. When the last activity ends, a change in living
    /// ships, for example 10 alive at start and 9 now, selects the 4-second pause instead of 1
    /// second.
    /// </summary>
    public void ItemActivityFinished()
    {
        if (activeItems == 0) return;

        activeItems = Mathf.Max(0, activeItems - 1);

        if (activeItems == 0)
        {
            var livingCount = BattleRoot.Fleets.SelectMany(fleet => fleet.Ships).Count(ship => ship.IsAlive);

            FinishCurrentTurn(livingCount != startSequnceAlive);
        }
    }


    /// <summary>
    /// Cancels the guard so it cannot end the turn again, then calls ExecuteNextTurn once, after 4
    /// seconds for a long sequence or 1 second otherwise.
    /// </summary>
    public void FinishCurrentTurn(bool longSequence)
    {
        if (neverendingBattleStick != null)
        {
            neverendingBattleStick.Dispose();
            neverendingBattleStick = null;
        }
        this.UpdateAsObservable()
            .Sample(TimeSpan.FromSeconds(longSequence ? 4 : 1 * 1)).Take(1)
            .Subscribe(x => ExecuteNextTurn());
    }

    /// <summary>
    /// Short-pause overload used by defence turns, enemy defence and the 15-second guard.
    /// </summary>
    public void FinishCurrentTurn()
    {
        FinishCurrentTurn(false);
    }
}
