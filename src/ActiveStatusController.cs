/*
 * Counts an active status down by one step on each NextStep call. When the remaining time reaches
 * zero, it detaches the status from whichever parent fleet or ship holds it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class ActiveStatusController : ActiveStatusControllerBase 
{
    public ActiveStatusController() : base() 
    { 
    }
    
    public override void InitializeActiveStatus(ActiveStatusViewModel activeStatus)
    {
    }

    public override void NextStep(ActiveStatusViewModel activeStatus)
    {
        base.NextStep(activeStatus);
        // Only a positive TimeLeft counts down, so a value of 1 becomes 0 and is removed, while
        // zero or negative values are left alone.
        if (activeStatus.TimeLeft > 0)
        {
            activeStatus.TimeLeft -= 1;
            if (activeStatus.TimeLeft == 0)
            {
                if (activeStatus.ParentFleet != null)
                    activeStatus.ParentFleet.Statuses.Remove(activeStatus);
                if (activeStatus.ParentShip != null)
                    activeStatus.ParentShip.ShipStatuses.Remove(activeStatus);
            }
        }
    }
}
