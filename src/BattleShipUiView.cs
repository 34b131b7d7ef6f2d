/*
 * Drives the current ship's battle turn. A command panel offers attack, support, defend and
 * escape. Attack or support switches to a targeting screen with one holder per enemy or player
 * ship view, and each holder gets one item view per attacking or supporting weapon. Because of
 * this, item views in different holders share the same weapon models. Targets are stored on those
 * shared models. PositionAttackElements recomputes item visibility and whether the attack is
 * affordable. OnBackPressed tears the screen down while the targets survive, which OnAttackStarted
 * depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleShipUiView : BattleShipUiViewViewBase
{
	public BattleRootView BattleRootView;

	public GameObject AutoAttackButtons;
	public GameObject WeaponItemPrefab;
	public GameObject ShipTargetHolderPrefab;
	public GameObject CommandsPanel;

	public UIButton AttackButton;
	public UIButton AttackStartButton;
	public UIButton SupportButton;
	public UIButton DefendButton;
	public UIButton EscapeButton;
	public UIButton BackButton;
	public UIButton WinButton;

	public SelectionView SelectionView;

	public Color AttackColor;
	public Color SupportColor;

	public GameObject NoEnoughPowerToAttack;
	public GameObject NoEnoughPowerToSupport;

	public UILabel HullInfo;
	public UILabel ShieldsInfo;
	public UILabel AttackedPowerInfo;

	public UILabel StatusesInfo;

	/// <summary>
	/// Each weapon of the current screen appears here once, unlike createdItems, so the power sum
	/// in PositionAttackElements counts a weapon once however many holders show it.
	/// </summary>
	private List<WeaponItemViewModel> weaponsActivated = new List<WeaponItemViewModel>();
	/// <summary>
	/// One view per weapon per target ship; for example, 3 enemy ships and 2 weapons give 6 views
	/// over 2 weapon models.
	/// </summary>
	private List<WeaponBattleItemView> createdItems = new List<WeaponBattleItemView>();
	/// <summary>
	/// One holder per ship view shown on the targeting screen; the holders are destroyed by the
	/// clear methods.
	/// </summary>
	private List<ItemApplyManager> createdShipTargetHolders = new List<ItemApplyManager>();

	public override void OnEnable()
	{
		base.OnEnable();

	}

	public void ShowUi()
	{
		try
		{
			BattleRootView.ChangeCameraMode(BattleRootView.BattleMode.CURRENT_SHIP);
			CommandsPanel.SetActive(true);
			BackButton.gameObject.SetActive(false);
			SelectionView.gameObject.SetActive(false);
			EscapeButton.gameObject.SetActive(BattleRootView.BattleRoot.Escapeable);
			WinButton.gameObject.SetActive(Consts.STORY_DEBUG_MODE);
			PopulateStats();
			NoEnoughPowerToAttack.gameObject.SetActive(Ship.GetInstalledAttackingWeapons().All(weapon => weapon.Stats.GetStatValue(EffectType.POWER) > Ship.ComputedStatuses.GetStatValue(EffectType.POWER)));
			NoEnoughPowerToSupport.gameObject.SetActive(Ship.GetInstalledSupportingWeapons().All(support => support.Stats.GetStatValue(EffectType.POWER) > Ship.ComputedStatuses.GetStatValue(EffectType.POWER)));
			AttackButton.gameObject.SetActive(Ship.GetInstalledAttackingWeapons().Any());
			SupportButton.gameObject.SetActive(Ship.GetInstalledSupportingWeapons().Any());
			// Runs last so that no target chosen in an earlier turn carries into this one.
			Ship.GetAllInstalledWeapons().OfType<WeaponItemViewModel>().ForEach(item => item.Target = null);
		}
		catch (Exception)
		{

		}
	}

	public void PopulateStats()
	{
		var computedStatuses = Ship.ComputedStatuses;

		var hull = computedStatuses.GetStatValueInt(EffectType.HULL);
		var maxHull = computedStatuses.GetStatValueInt(EffectType.MAX_HULL);
		HullInfo.text = hull + "/" + maxHull;

		var shield = computedStatuses.GetStatValueInt(EffectType.SHIELD);
		var maxShield = computedStatuses.GetStatValueInt(EffectType.MAX_SHIELD);
		// A ship with no shield capacity (max 0 or below) shows "-/-" instead of "0/0".
		ShieldsInfo.text = maxShield <= 0 ? "-/-" : shield + "/" + maxShield;

		var power = computedStatuses.GetStatValueInt(EffectType.POWER);
		var maxPower = computedStatuses.GetStatValueInt(EffectType.MAX_POWER);
		AttackedPowerInfo.text = power + "/" + maxPower;

		// Reset before appending so repeated calls do not accumulate lines.
		StatusesInfo.text = string.Empty;
		Ship.GetAllStatuses().ForEach(status =>
		{
			// Each status gets an NGUI colour tag by mood, closed by "[-]"; a mood other than the
			// three listed adds no line.
			if(status.Mood == StatusMood.NEGATIVE)
			{
				StatusesInfo.text += "[FF0000]" + Localization.Get(status.NameKey) + "[-]\n";
			}
			else if(status.Mood == StatusMood.POSITIVE)
			{
				StatusesInfo.text += "[00FE2B]" + Localization.Get(status.NameKey) + "[-]\n";
			}
			else if(status.Mood == StatusMood.NEUTRAL)
			{
				StatusesInfo.text += "[00A7C9]" + Localization.Get(status.NameKey) + "[-]\n";
			}
		});
	}

	public void OnAttackPressed()
	{
		try
		{
			// Clears old targets before building the screen, so the power check starts from zero.
			Ship.GetAllInstalledWeapons().OfType<WeaponItemViewModel>().ForEach(item => item.Target = null);
			BattleRootView.ChangeCameraMode(BattleRootView.BattleMode.ENEMY_FLEET);
			CommandsPanel.SetActive(false);
			BackButton.gameObject.SetActive(true);
			SelectionView.gameObject.SetActive(true);
			// Excluding the own fleet lets a tap select only ships of other fleets; the including
			// filter is cleared so it does not also restrict.
			SelectionView.ShipFleetSelectionExcludingFilter = Ship.ParentFleet;
			SelectionView.ShipFleetSelectionIncludingFilter = null;
			AutoAttackButtons.gameObject.SetActive(false);
			ShowAttackScreen();
		}
		catch (Exception)
		{

		}
	}

	public void OnSupportPressed()
	{
		try
		{
			Ship.GetAllInstalledWeapons().OfType<WeaponItemViewModel>().ForEach(item => item.Target = null);
			BattleRootView.ChangeCameraMode(BattleRootView.BattleMode.PLAYER_FLEET);
			CommandsPanel.SetActive(false);
			BackButton.gameObject.SetActive(true);
			SelectionView.gameObject.SetActive(true);
			// The reverse of attack: only ships of the own fleet can be selected.
			SelectionView.ShipFleetSelectionIncludingFilter = Ship.ParentFleet;
			SelectionView.ShipFleetSelectionExcludingFilter = null;
			AutoAttackButtons.gameObject.SetActive(false);
			ShowSupportScreen();
		}
		catch (Exception)
		{

		}
	}

	public void OnDefendPressed()
	{
		try
		{
			CommandsPanel.SetActive(false);
			// Defending ends the turn at once, without any targeting screen.
			Ship.Controller.ExecuteCommand(Ship.DoDefense);
			BattleRootView.FinishCurrentTurn();
		}
		catch (Exception)
		{

		}
	}

	public void OnEscapePressed()
	{
		try
		{
			// The escape order runs only from the dialog's positive action. It issues Escape for
			// every ship in the fleet, not only this ship, and then ends the turn.
			var dw = DialogWindowManager.Instance.ShowDialog()
			.PopulateTitle(Localization.Get("TITLE_ESCAPE"))
			.PopulateSubTitle(Localization.Get("TITLE_ESCAPE_MAIN"))
			.SetPositiveAction("MENU_BUTTON_ESCAPE", () =>
			{
				CommandsPanel.SetActive(false);
				Ship.ParentFleet.Ships.ForEach(otherShip => otherShip.Controller.ExecuteCommand(otherShip.Escape));
				BattleRootView.FinishCurrentTurn();
			}
			)
			.SetNegativeTitle("MENU_BUTTON_CLOSE");

			dw.FinalizeLayout();
		}
		catch (Exception)
		{

		}
	}

	public void OnBackPressed()
	{
		try
		{
			BattleRootView.ChangeCameraMode(BattleRootView.BattleMode.CURRENT_SHIP);
			CommandsPanel.SetActive(true);
			BackButton.gameObject.SetActive(false);
			SelectionView.gameObject.SetActive(false);
			AttackStartButton.gameObject.SetActive(false);
			AutoAttackButtons.gameObject.SetActive(true);
			// ClearAttackScreen destroys views but leaves weapon Target values on the models.
			ClearAttackScreen();
		}
		catch (Exception)
		{

		}
	}

	public void OnAttackStarted()
	{
		// OnBackPressed resets the UI and destroys the targeting views. It shows the command
		// panel, which the next line hides again. The targets stay set for ExecuteDoAttackTargets.
		OnBackPressed();
		CommandsPanel.SetActive(false);
		ExecuteDoAttackTargets();
	}

	public void OnAllPressed()
	{
		var selectedShip = SelectionView.SelectionSystem.SelectedShip;
		// Sets the selected ship as target on every view; since views share weapon models, every
		// weapon ends up aimed at that ship.
		if(SelectionView.SelectionSystem.SelectedShip != null) createdItems.ForEach(item => item.WeaponItem.Target = selectedShip);
	}

	private void ShowAttackScreen()
	{
		try
		{
			// Clearing first keeps repeated presses from stacking holders and views.
			ClearAttackScreen();
			var weapons = Ship.GetInstalledAttackingWeapons();
			weaponsActivated.AddRange(weapons);

			BattleRootView.Enemy.GetAllShipViews().ForEach(shipView =>
			{
				var holderInstantiated = Instantiate(ShipTargetHolderPrefab);
				holderInstantiated.transform.AttachToNguiParent(this.transform);
				var worldToScreenConstraint = holderInstantiated.GetComponent<WorldTo2DCameraConstraint>();
				// The constraint keeps the holder over the ship's on-screen position, mapping from
				// the main camera to the UI camera.
				worldToScreenConstraint.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
				worldToScreenConstraint.targetCamera = Camera.main;
				worldToScreenConstraint.target = shipView.transform;

				var manager = holderInstantiated.GetComponent<ItemApplyManager>();

				weapons.ForEach(weaponItem =>
				{
					// Drops a target that has died, so it neither counts toward power nor shows as
					// assigned.
					if(weaponItem.Target != null && !weaponItem.Target.IsAlive) weaponItem.Target = null;

					var weaponItemView = InstantiateView(this.WeaponItemPrefab, weaponItem) as WeaponBattleItemView;
					weaponItemView.SelectionView = SelectionView;
					weaponItemView.BattleRootView = BattleRootView;
					weaponItemView.BattleShipUiView = this;

					// Cannons go to the big grid and every other size goes to the small one.
					if(weaponItemView.WeaponItem.size == WeaponSize.CANNON)
						weaponItemView.transform.AttachToNguiParent(manager.BigItemsGrid.transform);
					else
						weaponItemView.transform.AttachToNguiParent(manager.SmallItemsGrid.transform);

					// Records which ship's holder this view sits in; PositionAttackElements
					// compares it with the selection and the target.
					weaponItemView.CreatedAtShip = shipView.Ship;

					createdItems.Add(weaponItemView);
				});

				manager.WeaponsLabel.text = Localization.Get("INFO_LABEL_WEAPONS");
				manager.SetColor(AttackColor);
				manager.BindToShipView(shipView, Ship);
				// Lays out the grids at once, after all views were attached.
				manager.BigItemsGrid.repositionNow = true;
				manager.BigItemsGrid.Reposition();
				manager.SmallItemsGrid.repositionNow = true;
				manager.SmallItemsGrid.Reposition();

				this.createdShipTargetHolders.Add(manager);
			});

			PositionAttackElements();
		}
		catch (Exception)
		{

		}
	}

	public void PositionAttackElements()
	{
		// Only weapons with a target cost power. For example, targeted weapons costing 3 and 4
		// give 7; with 6 power available the start button stays hidden.
		var attackedPower = weaponsActivated.Where(item => item.Target != null).Sum(item => item.Stats.GetStatValueInt(EffectType.POWER));
		var availablePower = Ship.ComputedStatuses.GetStatValueInt(EffectType.POWER);

		// At least one live target is needed before attacking can start.
		var targetIsSelected = createdItems.Any(item => item.WeaponItem.Target != null && item.WeaponItem.Target.IsAlive);

		AttackStartButton.gameObject.SetActive(targetIsSelected && !(attackedPower > availablePower));

		createdItems.ForEach(item =>
		{
			var isThisOfSelectedShip = item.CreatedAtShip == SelectionView.SelectionSystem.SelectedShip;

			item.GetComponent<UIButton>().isEnabled = isThisOfSelectedShip;
			// Views in the selected ship's holder are clickable. In other holders a view stays
			// visible, but disabled, only where its weapon targets that holder's ship, so
			// assignments remain shown.
			item.gameObject.SetActive(isThisOfSelectedShip || item.WeaponItem.Target == item.CreatedAtShip);
			item.UpdateLook();
		});

		createdShipTargetHolders.ForEach(
			holder =>
			{
				holder.BigItemsGrid.Reposition();
				holder.SmallItemsGrid.Reposition();
				// Holders of destroyed ships are hidden.
				holder.gameObject.SetActive(holder.BindedShipView.Ship.IsAlive);
			});
	}

	private void OnSelectionChanged()
	{
		PositionAttackElements();
	}

	private bool IsHolderShipSelected(ItemApplyManager holder)
	{
		return holder.BindedShipView.Ship == this.SelectionView.SelectionSystem.SelectedShip;
	}

	private void ClearAttackScreen()
	{
		weaponsActivated.Clear();
		createdItems.Select(item => item.gameObject).DestroyGameOjects();
		createdItems.Clear();
		createdShipTargetHolders.Select(item => item.gameObject).DestroyGameOjects();
		createdShipTargetHolders.Clear();
	}

	/// <summary>
	/// Same construction as ShowAttackScreen, but over the player's ship views with supporting
	/// weapons, the support colour and the support label.
	/// </summary>
	private void ShowSupportScreen()
	{
		try
		{
			ClearSupportScreen();
			var weapons = Ship.GetInstalledSupportingWeapons();
			weaponsActivated.AddRange(weapons);

			BattleRootView.Player.GetAllShipViews().ForEach(shipView =>
			{
				var holderInstantiated = Instantiate(ShipTargetHolderPrefab);
				holderInstantiated.transform.AttachToNguiParent(this.transform);
				var worldToScreenConstraint = holderInstantiated.GetComponent<WorldTo2DCameraConstraint>();
				worldToScreenConstraint.orthoCamera = GlobalColorsHolder.Instance.UiCamera;
				worldToScreenConstraint.targetCamera = Camera.main;
				worldToScreenConstraint.target = shipView.transform;

				var manager = holderInstantiated.GetComponent<ItemApplyManager>();

				weapons.ForEach(weaponItem =>
				{
					if(weaponItem.Target != null && !weaponItem.Target.IsAlive) weaponItem.Target = null;

					var weaponItemView = InstantiateView(this.WeaponItemPrefab, weaponItem) as WeaponBattleItemView;
					weaponItemView.SelectionView = SelectionView;
					weaponItemView.BattleRootView = BattleRootView;
					weaponItemView.BattleShipUiView = this;

					if(weaponItemView.WeaponItem.size == WeaponSize.CANNON)
						weaponItemView.transform.AttachToNguiParent(manager.BigItemsGrid.transform);
					else
						weaponItemView.transform.AttachToNguiParent(manager.SmallItemsGrid.transform);

					weaponItemView.CreatedAtShip = shipView.Ship;

					createdItems.Add(weaponItemView);
				});

				manager.SetColor(SupportColor);
				manager.BindToShipView(shipView, Ship);
				manager.WeaponsLabel.text = Localization.Get("INFO_LABEL_SUPPORT");
				manager.BigItemsGrid.repositionNow = true;
				manager.BigItemsGrid.Reposition();
				manager.SmallItemsGrid.repositionNow = true;
				manager.SmallItemsGrid.Reposition();

				this.createdShipTargetHolders.Add(manager);
			});

			PositionAttackElements();
		}
		catch (Exception)
		{

		}
	}

	public void Win()
	{
		// Only in story debug mode; it zeroes the hull of every enemy ship.
		if(Consts.STORY_DEBUG_MODE)
			BattleRootView.Enemy.Fleet.Ships.ForEach(ship => ship.ComputedStatuses.SetStatValue(EffectType.HULL, 0));
	}

	/// <summary>
	/// Identical to ClearAttackScreen, so either one clears whichever screen is open.
	/// </summary>
	private void ClearSupportScreen()
	{
		weaponsActivated.Clear();
		createdItems.Select(item => item.gameObject).DestroyGameOjects();
		createdItems.Clear();
		createdShipTargetHolders.Select(item => item.gameObject).DestroyGameOjects();
		createdShipTargetHolders.Clear();
	}
}
