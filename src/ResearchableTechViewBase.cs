/*
 * Abstract base for views of ResearchableTechViewModel. It exposes the view model with its proper
 * type and keeps serialized start values for level, group, researched state, name key and locked
 * state. InitializeViewModel copies those values into a new view model, and ExecuteResearch
 * forwards to the Research command.
 */
using UnityEngine;
using System;
using UFrame;

[DiagramInfo("SpaceStrategy")]
public abstract class ResearchableTechViewBase : ViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _Level;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ResearchGroup _Group;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _IsResearched;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public string _NameKey;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public bool _IsLocked;

    protected ResearchableTechViewBase()
        :base()
    {
    }
    public override System.Type ViewModelType
    {
        get {return typeof (ResearchableTechViewModel);}
    }

    public ResearchableTechViewModel ResearchableTech
    {
        // Direct cast, so a view model object of any other type throws InvalidCastException.
        get{ return (ResearchableTechViewModel)base.ViewModelObject; }
        set{ base.ViewModelObject = value; }
    }
    public override UFrame.ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ResearchableTechController>());
    }

    protected override void InitializeViewModel (ViewModel viewModel)
    {
        // Writes all five inspector values into the view model and overwrites whatever it held
        // before.
        var value = (ResearchableTechViewModel)viewModel;
        value.Level = this._Level;
        value.Group = this._Group;
        value.IsResearched = this._IsResearched;
        value.NameKey = this._NameKey;
        value.IsLocked = this._IsLocked;
    }

    public virtual void ExecuteResearch()
    {
        // Virtual, so subclasses can replace the command call;
        // ResearchableTechSmallView.DoResearch goes through this method.
        this.ExecuteCommand(ResearchableTech.Research);
    }
}
