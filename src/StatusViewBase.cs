/*
 * View base for a status. Inspector-hidden fields hold starting values. CreateModel requests a
 * StatusViewModel through the StatusController resolved from the game container, and
 * InitializeViewModel copies those values onto the model.
 */
using System;

[DiagramInfo("SpaceStrategy")]
public abstract class StatusViewBase : ViewBase
{
    #region Properties

    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public string _Id;

    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public string _NameKey;

    [UnityEngine.HideInInspector]
    [UFGroup("View Model Properties")]
    public StatusMood _Mood;

    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public bool _Global;

    [UFGroup("View Model Properties")]
    [UnityEngine.HideInInspector]
    public StatusTrigger _Trigger;

    #endregion

    protected StatusViewBase()
    {
    }

    public override Type ViewModelType
    {
        get { return typeof (StatusViewModel); }
    }

    public StatusViewModel Status
    {
        // A typed cast of ViewModelObject, so it throws if that object is of another type.
        get { return (StatusViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<StatusController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // The fields are copied one-to-one, so a new model property needs both a field here and an
        // assignment.
        var model = (StatusViewModel) viewModel;
        model.Id = _Id;
        model.NameKey = _NameKey;
        model.Mood = _Mood;
        model.Global = _Global;
        model.Trigger = _Trigger;
    }
}
