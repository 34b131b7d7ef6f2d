/*
 * Binds the player base view to a view model requested from the container-resolved
 * PlayerBaseController, and Bind adds nothing beyond the base.
 */
using UnityEngine;
using NUnit.Framework;

public class PlayerBaseMainViewViewBase : PlayerBaseViewBase
{
public PlayerBaseMainViewViewBase()
: base()
{
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<PlayerBaseController>(null, false));
}

public override void Bind()
{
    base.Bind();
}

}
