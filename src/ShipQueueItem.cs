/// <summary>A ship's place in the battle turn queue.</summary>
public class ShipQueueItem
{
    public ShipViewModel Ship { get; set; }
    public int TurnStep { get; set; }

    public ShipQueueItem(ShipViewModel ship, int turnStep)
    {
        Ship = ship;
        TurnStep = turnStep;
    }
}
