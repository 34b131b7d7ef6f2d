/*
 * Abstract base for views of a GalaxyViewModel: exposes the view model typed as Galaxy, obtains it
 * through the galaxy controller, seeds its quest range from two inspector fields and wraps the
 * Generate and NextStep commands.
 */
using System;
using UnityEngine;
using UniRx;

[DiagramInfo("SpaceStrategy")]
public abstract class GalaxyViewBase : ViewBase
{
    [UFGroup("View Model Properties"), HideInInspector]
    public int _QuestBegin;
    [UFGroup("View Model Properties"), HideInInspector]
    public int _QuestEnd;

    public override System.Type ViewModelType
    {
      get
      {
        return typeof (GalaxyViewModel);
      }
    }

    public GalaxyViewModel Galaxy
    {
      get
      {
        // The hard cast throws if the bound view model is of another type.
        return (GalaxyViewModel) this.ViewModelObject;
      }
      set
      {
        this.ViewModelObject = (ViewModel) value;
      }
    }

    public override ViewModel CreateModel()
    {
      return this.RequestViewModel(GameManager.Container.Resolve<GalaxyController>((string) null, false, new object[0]));
    }

    /// <summary>
    /// Seeds the view model with the inspector values _QuestBegin and _QuestEnd; the cast assumes a
    /// GalaxyViewModel, as ViewModelType declares.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
      GalaxyViewModel galaxyViewModel = (GalaxyViewModel) viewModel;
      galaxyViewModel.QuestBegin = this._QuestBegin;
      galaxyViewModel.QuestEnd = this._QuestEnd;
    }

    public virtual void ExecuteGenerate()
    {
      this.ExecuteCommand((ICommand) this.Galaxy.Generate);
    }

    public virtual void ExecuteNextStep()
    {
      this.ExecuteCommand((ICommand) this.Galaxy.NextStep);
    }
}
