/*
 * Fills a ship info card from the bound ship's view model. AfterBind sets the faction icon and
 * name, the ship name and the hull icon once. If the ship has no Base, AfterBind does nothing at
 * all. Populate writes the changing figures and runs again whenever the ship's
 * ConfigurationChanged or VariablesChanged commands run. Optional labels are skipped when
 * unassigned, while Hull, Shield, ShipName and ShipIcon are used without null checks.
 */
using UniRx;
using UnityEngine;
using System.Linq;


public class ShipBaseInfoView : ShipBaseInfoViewViewBase
{
	public UI2DSprite Background;
	public UILabel FactionName;
	public UILabel ShipName;
	public UI2DSprite ShipIcon;
	public UI2DSprite FactionIcon;

	public UILabel Hull;
	public UILabel Shield;
	public bool ShowMaxShields;

	public UILabel Statuses;
	public UI2DSprite HealthProgress;

	public UILabel AttackDelta;
	public UILabel DefenseDelta;
	public UILabel Morale;

	public override void AfterBind()
	{
		base.AfterBind();

		if (Ship.Base == null)
			return;

		if (FactionIcon != null)
			FactionIcon.sprite2D = GlobalColorsHolder.Instance.FactionIcons[Ship.ParentFleet.Faction.SkinId];

		if (FactionName != null)
		{
			var factionNameKey = Ship.ParentFleet.Faction.NameKey;
			FactionName.text = Localization.Get(factionNameKey.ToString());
		}
			

		ShipName.text = Ship.GetNameLocalized2Rows();


		// The small icon comes from the ShipMeta on the prefab named by the ship's base, looked up
		// in the "Hulls" pool.
		ShipIcon.sprite2D = PathologicalGames.PoolManager.Pools["Hulls"].prefabs[Ship.Base.PrefabName].GetComponent<ShipMeta>().ShipSmallIcon;

		Populate();
	}

	public void HideForPlayerList()
	{
		if (FactionName != null)
			FactionName.gameObject.SetActive(false);
		if (FactionIcon != null)
			FactionIcon.gameObject.SetActive(false);
	}

	public override void ConfigurationChangedExecuted()
	{
		base.ConfigurationChangedExecuted();

		Populate();
	}

	public override void VariablesChangedExecuted()
	{
		base.VariablesChangedExecuted();

		Populate();
	}

	public void Populate()
	{
		Hull.text = "" + Mathf.CeilToInt(Ship.MilitaryPower);

		if (AttackDelta != null)
		{
			// Shows current over base military power as a percentage, rounded up: 75 against 50
			// gives 150%.
			var attackRatio = Ship.MilitaryPower/Ship.BaseMilitaryPower;
			AttackDelta.text = "" + Mathf.CeilToInt(attackRatio*100) + "%";

			if (attackRatio >= 0)
				AttackDelta.color = GlobalColorsHolder.Instance.statusEventPositive;
			else
				AttackDelta.color = GlobalColorsHolder.Instance.statusEventNegative;
		}

		// Shows current hull plus shield, or max shield when ShowMaxShields is set. The shield
		// part is rounded up before adding: hull 40 and shield 12.5 give 40 + 13 = 53.
		var shieldStats = Ship.ComputedStatuses.GetStatValue(EffectType.HULL) +
			Mathf.CeilToInt(!ShowMaxShields ? Ship.ComputedStatuses.GetStatValue(EffectType.SHIELD) : Ship.ComputedStatuses.GetStatValue(EffectType.MAX_SHIELD));
		Shield.text = "" + Mathf.CeilToInt(shieldStats);

		if (DefenseDelta != null && Ship.Base != null)
		{
			// Compares current max hull plus max shield with the base's: 150 against 100 gives
			// 150%.
			var defenseStats = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL) +
			           Ship.ComputedStatuses.GetStatValue(EffectType.MAX_SHIELD);

			var oldStats = Ship.Base.Stats.GetStatValue(EffectType.MAX_HULL) +
			                 Ship.Base.Stats.GetStatValue(EffectType.MAX_SHIELD);

			var defenseDeltaValue = Mathf.CeilToInt(defenseStats/oldStats*100);
			DefenseDelta.text = "" + defenseDeltaValue + "%";

			if (defenseDeltaValue >= 0)
				DefenseDelta.color = GlobalColorsHolder.Instance.statusEventPositive;
			else
				DefenseDelta.color = GlobalColorsHolder.Instance.statusEventNegative;
		}
			

		// The fill is current hull over max hull, so 30 of 120 gives 0.25.
		if(HealthProgress!=null)
			HealthProgress.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.HULL)/
			                            Ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL);

		PopulateStatuses();

		if (Morale != null)
		{
			var moraleStats = Ship.ComputedStatuses.GetStat(EffectType.MORALE);

			Morale.text = moraleStats.GetStringValue();
		}
	}

	private void PopulateStatuses()
	{
		if (Statuses != null)
		{
			var allStatusesText = string.Empty;

			var allStatuses = Ship.GetAllStatuses();
			// Up to ten statuses are listed with commas between them. Each is wrapped in an NGUI
			// colour tag, red for negative and green otherwise, and closed with [-].
			allStatuses.Take(10).ForEach(status =>
			{
				if (allStatusesText.Length > 0)
					allStatusesText += ", ";

				if(status.Mood == StatusMood.NEGATIVE)
					allStatusesText += "[FF0000]";
				else
					allStatusesText += "[00FF00]";

				allStatusesText += Localization.Get(status.NameKey);

				allStatusesText += "[-]";
			});

			// Statuses past the tenth are only counted: 13 statuses show ten names followed by "
			// +3".
			if (allStatuses.Count > 10)
				allStatusesText += " +" + (allStatuses.Count - 10);

			Statuses.text = allStatusesText;
		}
	}
}
