public class ExplorableBodyController : ExplorableBodyControllerBase
{
    public override void InitializeExplorableBody(ExplorableBodyViewModel explorableBody)
    {
    }

    public override void Select(ExplorableBodyViewModel explorableBody)
    {
        base.Select(explorableBody);
        explorableBody.Selected = true;
    }

    public override void Deselect(ExplorableBodyViewModel explorableBody)
    {
        base.Deselect(explorableBody);
        explorableBody.Selected = false;
    }

    /// <summary>
    /// Builds the building with the given prototype id. An owning fleet pays its price; bodies
    /// settled while the galaxy is generated have no owner yet and get it free.
    /// </summary>
    public override void InstallBuilding(ExplorableBodyViewModel explorableBody, string arg)
    {
        base.InstallBuilding(explorableBody, arg);

        var building = PlanetaryBuildingController.CreatePlanetaryBuilding(arg);
        if (explorableBody.FleetOwner != null)
            explorableBody.FleetOwner.Stats.SubstractStats(building.Price);

        building.Planet = explorableBody;
        explorableBody.Building = building;
        RefreshOwner(explorableBody);
    }

    /// <summary>
    /// The owner gets back the dismantle price shown when demolishing.
    /// </summary>
    public override void DemolishBuilding(ExplorableBodyViewModel explorableBody)
    {
        base.DemolishBuilding(explorableBody);

        explorableBody.FleetOwner.Stats.AddStats(explorableBody.Building.GetDismantlePrice());

        explorableBody.Building = null;
        RefreshOwner(explorableBody);
    }

    /// <summary>
    /// Runs after the fleet has given the body up; the threat that built up while it was owned
    /// goes with the owner.
    /// </summary>
    public override void AbandonPlanet(ExplorableBodyViewModel explorableBody)
    {
        base.AbandonPlanet(explorableBody);
        explorableBody.DangerLevel = 0f;
        explorableBody.DangerFaction = null;
    }

    /// <summary>
    /// Building bonuses reach the owner's fleet and ships only when their configuration is rebuilt.
    /// </summary>
    private void RefreshOwner(ExplorableBodyViewModel explorableBody)
    {
        var fleet = explorableBody.FleetOwner;
        if (fleet == null) return;

        fleet.Controller.ExecuteCommand(fleet.ConfigurationChanged);
        fleet.Ships.ForEach(ship => ship.Controller.ExecuteCommand(ship.ConfigurationChanged));
    }
}
