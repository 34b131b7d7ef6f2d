/*
 * Binds a fleet view to a view model requested from the container-resolved FleetController, and
 * Bind adds nothing beyond the base binding.
 */
using UnityEngine;
using NUnit.Framework;

public class PlanetActionsDialogsViewViewBase : FleetViewBase
{
public PlanetActionsDialogsViewViewBase()
: base()
{
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<FleetController>(null, false));
}

public override void Bind()
{
    base.Bind();
}

}
