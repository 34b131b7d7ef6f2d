/*
 * Shows the battle's turn queue as a grid of ship icons, with one icon view created for each queue
 * item and destroyed when that item leaves the bound queue collection. The dictionary links each
 * item to its icon so removal can find it. After every add or remove, all icons are given the
 * largest hull, shield and power maxima across every fleet's ships, so their bars share one scale.
 * The grid is then laid out at once and again on each of the next two frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleQueueView : BattleQueueViewViewBase
{
    public GameObject ShipSmallViewPrefab;
    public UIGrid grid;
    
    /// <summary>
    /// Keyed by queue item; QueueRemoved indexes it directly, so removing an item that was never
    /// added throws KeyNotFoundException.
    /// </summary>
    private Dictionary<ShipQueueItem, GameObject> createdElements = new Dictionary<ShipQueueItem, GameObject>();


    public override void AfterBind()
    {
        base.AfterBind();

        UpdateMaxValues();
    }


    public override void QueueAdded(ShipQueueItem item)
    {
        base.QueueAdded(item);
        
        var shipQueueCell = InstantiateView(ShipSmallViewPrefab, item.Ship) as ShipIconUiView;

        shipQueueCell.transform.AttachToNguiParent(grid.transform);
        // Zero-padding the turn step to ten digits, e.g. 42 gives "Icon_0000000042", makes the
        // names compare as strings in numeric turn order.
        shipQueueCell.gameObject.name = "Icon_" + item.TurnStep.ToString("D10");
        grid.Reposition();
        createdElements[item] = shipQueueCell.gameObject;

        UpdateMaxValues();
        
        StartCoroutine(DelayedReposition());
    }


    public override void QueueRemoved(ShipQueueItem item)
    {
        base.QueueRemoved(item);

        var activeElement = createdElements[item];
        // Unity's Destroy is deferred to the end of the frame, so the icon is deactivated first to
        // hide it immediately.
        activeElement.SetActive(false);
        Destroy(activeElement);
        createdElements.Remove(item);
        grid.Reposition();

        UpdateMaxValues();
        
        StartCoroutine(DelayedReposition());
    }

    
    /// <summary>
    /// Lays the grid out again on the next two frames, after deferred destruction and new children
    /// have settled.
    /// </summary>
    IEnumerator DelayedReposition()
    {
        yield return null;
        grid.Reposition();
        yield return null;
        grid.Reposition();
    }

    
    public void UpdateMaxValues()
    {
        // DefaultIfEmpty(1) keeps Max from throwing when there are no ships; hull maxima of 200
        // and 350 give 350.
        float maxHull = BattleRoot.Fleets.SelectMany(fleet => fleet.Ships).Select(ship => ship.ComputedStatuses.GetStatValue(EffectType.MAX_HULL)).DefaultIfEmpty(1).Max();
        float maxShields = BattleRoot.Fleets.SelectMany(fleet => fleet.Ships).Select(ship => ship.ComputedStatuses.GetStatValue(EffectType.MAX_SHIELD)).DefaultIfEmpty(1).Max();
        float maxPower = BattleRoot.Fleets.SelectMany(fleet => fleet.Ships).Select(ship => ship.ComputedStatuses.GetStatValue(EffectType.MAX_POWER)).DefaultIfEmpty(1).Max();
        
        (from x in createdElements select x.Value.GetComponent<ShipIconUiView>()).ForEach(x =>
        {
            x.LocalHullMax = maxHull;
            x.LocalShieldsMax = maxShields;
            x.LocalPowerMax = maxPower;
            
            // Redraws the bars against the new shared maxima.
            x.Populate();
        });
    }
}
