/*
 * Binds the tutorial view to the view model resolved through GameRootManagerController, with no
 * bindings of its own.
 */
using UnityEngine;
using UniRx;

public class TutorialShowerViewViewBase : GameRootManagerViewBase
{

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>());
    }

    public override void Bind()
    {
        base.Bind();
    }

}
