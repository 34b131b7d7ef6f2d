/*
 * Abstract base for views of a StellarSystemViewModel: exposes the model typed as StellarSystem,
 * obtains it through the stellar system controller, and wraps its NextStep, Select and Deselect
 * commands. Inspector fields hold starting values that InitializeViewModel copies onto the model.
 * The three fields that reference other views pass on those views' view models rather than the
 * views themselves.
 */
using System;
using UnityEngine;
using UniRx;

[DiagramInfo("SpaceStrategy")]
public abstract class StellarSystemViewBase : ViewBase
{
    [UFGroup("View Model Properties"), HideInInspector]
    public Vector3 _Location;
    [UFGroup("View Model Properties"), HideInInspector]
    public ViewBase _Star;
    [UFGroup("View Model Properties"), HideInInspector]
    public string _NameKey;
    [UFGroup("View Model Properties"), HideInInspector]
    public bool _Selected;
    [UFGroup("View Model Properties"), HideInInspector]
    public bool _Explored;
    [UFGroup("View Model Properties"), HideInInspector]
    public ViewBase _StellarSystemStatus;
    [UFGroup("View Model Properties"), HideInInspector]
    public ViewBase _QuestCreator;

    public override System.Type ViewModelType
    {
      get
      {
        return typeof (StellarSystemViewModel);
      }
    }

    public StellarSystemViewModel StellarSystem
    {
      get
      {
        // The hard cast throws if the bound view model is not a StellarSystemViewModel.
        return (StellarSystemViewModel) this.ViewModelObject;
      }
      set
      {
        this.ViewModelObject = (ViewModel) value;
      }
    }

    public override ViewModel CreateModel()
    {
      return this.RequestViewModel(GameManager.Container.Resolve<StellarSystemController>((string) null, false, new object[0]));
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
      // Every inspector value is copied, so a newly seeded model starts with exactly the location,
      // name key, selection and exploration flags set in the editor.
      StellarSystemViewModel stellarSystemViewModel = (StellarSystemViewModel) viewModel;
      stellarSystemViewModel.Location = this._Location;
      // The cast to UnityEngine.Object uses Unity's equality, which also treats a destroyed view
      // as null; an unset field, or a view whose model is of another type, leaves the property
      // null because of the as cast.
      stellarSystemViewModel.Star = !((UnityEngine.Object) this._Star == (UnityEngine.Object) null) ? this._Star.ViewModelObject as ExplorableBodyViewModel : (ExplorableBodyViewModel) null;
      stellarSystemViewModel.NameKey = this._NameKey;
      stellarSystemViewModel.Selected = this._Selected;
      stellarSystemViewModel.Explored = this._Explored;
      // Status follows the same rule: an unset field or a model that is not a StatusViewModel
      // gives null.
      stellarSystemViewModel.StellarSystemStatus = !((UnityEngine.Object) this._StellarSystemStatus == (UnityEngine.Object) null) ? this._StellarSystemStatus.ViewModelObject as StatusViewModel : (StatusViewModel) null;
      // The quest creator likewise becomes null unless the referenced view's model is a
      // QuestViewModel.
      stellarSystemViewModel.QuestCreator = !((UnityEngine.Object) this._QuestCreator == (UnityEngine.Object) null) ? this._QuestCreator.ViewModelObject as QuestViewModel : (QuestViewModel) null;
    }

    public virtual void ExecuteNextStep()
    {
      this.ExecuteCommand((ICommand) this.StellarSystem.NextStep);
    }

    public virtual void ExecuteSelect()
    {
      this.ExecuteCommand((ICommand) this.StellarSystem.Select);
    }

    public virtual void ExecuteDeselect()
    {
      this.ExecuteCommand((ICommand) this.StellarSystem.Deselect);
    }
}
