/// <summary>
/// Support items get no setup beyond the item controller's own Initialize.
/// </summary>
public class SupportItemController : SupportItemControllerBase
{
    public override void InitializeSupportItem(SupportItemViewModel supportItem)
    {
    }
}
