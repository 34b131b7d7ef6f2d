/*
 * Travel root controller whose one addition is a call to PoolManager's DespawnAllOrdered on every
 * Battle, made before the base Battle handling.
 */
using UniRx;

public class TravelRootController : TravelRootControllerBase
{
    public TravelRootController()
    {
    }
    
    public override void InitializeTravelRoot(TravelRootViewModel travelRoot)
    {
    }

    public override void Battle(TravelRootViewModel travelRoot)
    {
        PathologicalGames.PoolManager.Pools.DespawnAllOrdered();
        base.Battle(travelRoot);
    }
}
