/*
 * Selection system view base with no bindings of its own; Bind only runs the base bindings, and
 * CreateModel requests a view model from SelectionSystemController.
 */
using UnityEngine;
using UFrame;

public class SelectionViewViewBase : SelectionSystemViewBase
{
    public SelectionViewViewBase()
        :base()
    {
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<SelectionSystemController>());
    }

    // Call this method to apply data bindings
    public override void Bind()
    {
        base.Bind();
		
    }
}
