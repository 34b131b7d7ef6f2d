/// <summary>
/// Concrete star controller; InitializeStar adds no setup to new stars.
/// </summary>
public class StarController : StarControllerBase
{
    public override void InitializeStar(StarViewModel star)
    {
    }
}
