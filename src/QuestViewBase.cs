/*
 * Abstract base for quest views. It fixes the view model type to QuestViewModel, requests
 * instances from QuestController, and on initialization copies each inspector field into the
 * matching view model property. Its Execute methods forward a typed argument to one of the quest's
 * commands through ExecuteCommand.
 */
using UnityEngine;
using System;
using NUnit.Framework;


[DiagramInfo("SpaceStrategy")]
public abstract class QuestViewBase : ViewBase
{
/// <summary>
/// In this class, these inspector values are read only by InitializeViewModel.
/// </summary>
[HideInInspector]
[UFGroup("View Model Properties")]
public int _Num;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public string _NameKey;

[UFGroup("View Model Properties")]
[UnityEngine.HideInInspector]
public bool _FreeRoam;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public QuestLocation _Constellation;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public float _ResLevel;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public QuestMapRouteType _MapType;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public float _MilitaryLevel;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public int _FixedPlanetsCount;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public int _StellarSystemsCount;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public string _InitialEventId;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public bool _Completed;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public string _UnlockKey;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public int _CleanFromStatusSystemsCount;

[UnityEngine.HideInInspector]
[UFGroup("View Model Properties")]
public ViewBase _StartingSystem;
protected QuestViewBase()
: base()
{
}

public override Type ViewModelType
{
get { return typeof(QuestViewModel); }
}

public QuestViewModel Quest
{
// This is an explicit cast, so assigning any other view model type makes this getter throw
// InvalidCastException.
get { return (QuestViewModel)ViewModelObject; }
set { ViewModelObject = value; }
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<QuestController>(null, false));
}

protected override void InitializeViewModel(ViewModel viewModel)
{
    // Unlike the planet bases, this does not call base.InitializeViewModel; it only assigns the
    // quest fields.
    var viewModelSubType = (QuestViewModel)viewModel;
    viewModelSubType.Num = _Num;
    viewModelSubType.NameKey = _NameKey;
    viewModelSubType.FreeRoam = _FreeRoam;
    viewModelSubType.Constellation = _Constellation;
    viewModelSubType.ResLevel = _ResLevel;
    viewModelSubType.MapType = _MapType;
    viewModelSubType.MilitaryLevel = _MilitaryLevel;
    viewModelSubType.FixedPlanetsCount = _FixedPlanetsCount;
    viewModelSubType.StellarSystemsCount = _StellarSystemsCount;
    viewModelSubType.InitialEventId = _InitialEventId;
    viewModelSubType.Completed = _Completed;
    viewModelSubType.UnlockKey = _UnlockKey;
    viewModelSubType.CleanFromStatusSystemsCount = _CleanFromStatusSystemsCount;
    // StartingSystem is taken from the referenced view's view model. A missing view, or one whose
    // view model is not a StellarSystemViewModel, leaves it null.
    viewModelSubType.StartingSystem = _StartingSystem == null ? null : _StartingSystem.ViewModelObject as StellarSystemViewModel;
}

public virtual void ExecutePopulateGalaxyForQuest(GalaxyViewModel galaxy)
{
// The command comes from the currently bound Quest, so a view model must be bound before any
// Execute method is called.
this.ExecuteCommand<GalaxyViewModel>(Quest.PopulateGalaxyForQuest, galaxy);
}

public virtual void ExecuteFinishQuest(FleetViewModel fleet)
{
this.ExecuteCommand<FleetViewModel>(Quest.FinishQuest, fleet);
}


public virtual void ExecutePopulateFleetForBattle(BattleDescription arg)
{
this.ExecuteCommand<BattleDescription>(Quest.PopulateFleetForBattle, arg);
}


public virtual void ExecuteAddNextQuestEvent(string arg)
{
this.ExecuteCommand<string>(Quest.AddNextQuestEvent, arg);
}


public virtual void ExecuteStartQuest(GalaxyViewModel galaxy)
{
this.ExecuteCommand<GalaxyViewModel>(Quest.StartQuest, galaxy);
}


}
