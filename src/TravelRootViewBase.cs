/*
 * Abstract base for views of the travel root view model: exposes it typed as TravelRoot, declares
 * TravelRoot as its default identifier, resolves it through the travel root controller, starts it
 * in the mode chosen in the inspector, and wraps the Exit, Battle and FinishQuest commands.
 */
using System;
using UnityEngine;
using UniRx;

[DiagramInfo("SpaceStrategy")]
public abstract class TravelRootViewBase : ViewBase
{
    [UFGroup("View Model Properties"), HideInInspector]
    public TravelScreenMode _mode;

    public override string DefaultIdentifier
    {
      get
      {
        return "TravelRoot";
      }
    }

    public override System.Type ViewModelType
    {
      get
      {
        return typeof (TravelRootViewModel);
      }
    }

    public TravelRootViewModel TravelRoot
    {
      get
      {
        // The hard cast throws if the bound view model is not a TravelRootViewModel.
        return (TravelRootViewModel) this.ViewModelObject;
      }
      set
      {
        this.ViewModelObject = (ViewModel) value;
      }
    }

    public override ViewModel CreateModel()
    {
      return this.RequestViewModel(GameManager.Container.Resolve<TravelRootController>((string) null, false, new object[0]));
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
      TravelRootViewModel travelRootViewModel = (TravelRootViewModel) viewModel;
      // The inspector field _mode is the only value copied onto the model, setting the screen mode
      // it starts in.
      travelRootViewModel.mode = this._mode;
    }

    public virtual void ExecuteExit()
    {
      this.ExecuteCommand((ICommand) this.TravelRoot.Exit);
    }

    public virtual void ExecuteBattle()
    {
      this.ExecuteCommand((ICommand) this.TravelRoot.Battle);
    }

    public virtual void ExecuteFinishQuest()
    {
      this.ExecuteCommand((ICommand) this.TravelRoot.FinishQuest);
    }
}
