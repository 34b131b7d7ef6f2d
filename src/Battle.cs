/// <summary>The battle being fought: the two fleets and the body it happens at.</summary>
public class Battle
{
    public FleetViewModel Player { get; set; }
    public FleetViewModel Enemy { get; set; }
    public ExplorableBodyViewModel Background { get; set; }
    public bool IsFinished { get; set; }
}
