/*
 * Close-up view base tied to StarViewModel, which gets its model by resolving a StarController
 * from the game container; Bind and InitializeViewModel add nothing beyond their base calls.
 */
using UnityEngine;

public class CloseUpStarViewViewBase : CloseUpExplorableBodyView
{
	public StarViewModel Star {
		get {
			return (StarViewModel)ViewModelObject;
		}
		set {
			ViewModelObject = value;
		}
	}

	public override System.Type ViewModelType {
		get {
			return typeof(StarViewModel);
		}
	}

	public override ViewModel CreateModel ()
	{
		return RequestViewModel(GameManager.Container.Resolve<StarController>());
	}

	public override void Bind ()
	{
		base.Bind ();
	}

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);
	}
}
