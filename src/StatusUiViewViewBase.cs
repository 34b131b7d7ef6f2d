/*
 * Status view base with no bindings of its own; CreateModel requests a view model from
 * StatusController, and Bind only runs the base.
 */
using UnityEngine;
using UFrame;

public class StatusUiViewViewBase : StatusViewBase
{
    public StatusUiViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<StatusController>());
    }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
    }
}
