/*
 * Draws one ship's queue icon: its hull sprite, a colour set by which side owns it, a selection
 * highlight, and six fill bars. Each bar is a stat divided by a local maximum of at least 1. After
 * binding, the local maxima are the ship's own maxima. BattleQueueView then replaces them with the
 * largest values across all fleets and redraws the bars. The bars are redrawn whenever the ship's
 * configuration or variables change.
 */
using System.Linq;
using PathologicalGames;
using UnityEngine;

public class ShipIconUiView : ShipIconUiViewViewBase
{
    public UI2DSprite Background;
    public UI2DSprite BackgroundEnemy;
    public UI2DSprite[] OtherSprites;
    public UI2DSprite BackgroundSelected;
    public UI2DSprite Icon;

    public UI2DSprite Hull;
    public UI2DSprite Shields;
    public UI2DSprite Power;

    public UI2DSprite HullMax;
    public UI2DSprite ShieldsMax;
    public UI2DSprite PowerMax;
    
    public Color AttackColor;
    public Color SupportColor;

    [HideInInspector]
    public float LocalHullMax = 1;
    [HideInInspector]
    public float LocalShieldsMax = 1;
    [HideInInspector]
    public float LocalPowerMax = 1;
    
    
    public override void AfterBind()
    {
        base.AfterBind();

        if (Ship != null)
        {
            // Looks up the hull prefab by the ship base's prefab name in the "Hulls" pool and uses
            // its ShipMeta small icon.
            Icon.sprite2D = PoolManager.Pools["Hulls"].prefabs[Ship.Base.PrefabName].GetComponent<ShipMeta>().ShipSmallIcon;


            // Player ships get SupportColor and hide the enemy background; all others get
            // AttackColor and show it.
            if (Ship.ParentFleet.PlayerControlled)
            {
                Background.color = SupportColor;
                OtherSprites.ForEach(otherSprite => otherSprite.color = SupportColor);
                BackgroundEnemy.gameObject.SetActive(false);
            }
            else
            {
                Background.color = AttackColor;
                OtherSprites.ForEach(otherSprite => otherSprite.color = AttackColor);
                BackgroundEnemy.gameObject.SetActive(true);
            }
        }
        
        UpdateHullMaxes();
        
        Populate();
    }


    void UpdateHullMaxes()
    {
        LocalHullMax = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL);
        LocalShieldsMax = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_SHIELD);
        LocalPowerMax = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_POWER);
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

    
    public override void SelectedChanged(bool value)
    {
        base.SelectedChanged(value);

        // The highlight is visible only while the ship is selected.
        BackgroundSelected.gameObject.SetActive(value);
    }


    void OnClick()
    {
        // Clicking the icon opens the status display for this ship.
        CommonShipView.ShowStatusForShip(Ship);
    }

    public void Populate()
    {
        // Each divisor is at least 1, so a zero maximum cannot divide by zero; hull 150 against a
        // maximum of 300 fills 0.5.
        Hull.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.HULL) / Mathf.Max(1, LocalHullMax);
        Shields.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.SHIELD) / Mathf.Max(1, LocalShieldsMax);
        Power.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.POWER) / Mathf.Max(1, LocalPowerMax);
        // The max bars show this ship's maximum against the shared one; 300 against a fleet
        // maximum of 400 fills 0.75.
        HullMax.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL) / Mathf.Max(1, LocalHullMax);
        ShieldsMax.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_SHIELD) / Mathf.Max(1, LocalShieldsMax);
        PowerMax.fillAmount = Ship.ComputedStatuses.GetStatValue(EffectType.MAX_POWER) / Mathf.Max(1, LocalPowerMax);
    }
}
