/*
 * Close-up view base tied to PlanetViewModel. It gets its model by resolving a PlanetController
 * from the game container. After the base initialisation, it copies the inspector's orbit and
 * angle values into that model.
 */
using UnityEngine;

public class CloseUpPlanetViewViewBase : CloseUpExplorableBodyView
{
	[UFGroup("View Model Properties")]
	[HideInInspector]
	public float _Orbit;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public float _Angle;

	public PlanetViewModel Planet {
		get {
			return (PlanetViewModel)ViewModelObject;
		}
		set {
			ViewModelObject = value;
		}
	}

	public override System.Type ViewModelType {
		get {
			return typeof(PlanetViewModel);
		}
	}

	public override ViewModel CreateModel ()
	{
		return RequestViewModel(GameManager.Container.Resolve<PlanetController>());
	}

	public override void Bind ()
	{
		base.Bind ();
	}

	protected override void InitializeViewModel (ViewModel viewModel)
	{
		base.InitializeViewModel (viewModel);
		
		// The cast relies on the model passed in being a PlanetViewModel, which matches
		// ViewModelType.
		PlanetViewModel _planetViewModel = (PlanetViewModel)viewModel;
		_planetViewModel.Orbit = _Orbit;
		_planetViewModel.Angle = _Angle;
	}
}
