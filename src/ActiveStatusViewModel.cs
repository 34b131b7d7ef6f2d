/*
 * Holds the state of one applied status: its status definition, whether it is in battle, the steps
 * left, a special id and a reported flag, each kept in an observable P<T> property. ParentFleet
 * and ParentShip are plain fields kept outside both serialization and the property list, and the
 * controller uses them to detach the status when it expires. WireCommands binds the NextStep
 * command to the controller, and Write and Read handle the same keys in the same order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class ActiveStatusViewModel : ActiveStatusViewModelBase
{
    /// <summary>
    /// These owner back-references are neither written nor read, so Read does not restore them
    /// after deserialization.
    /// </summary>
    private FleetViewModel _ParentFleet;
    private ShipViewModel _ParentShip;

    public ActiveStatusViewModel(ActiveStatusControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public ActiveStatusViewModel() : base()
    {
    }

    public virtual P<StatusViewModel> StatusProperty
    {
        get
        {
            return _StatusProperty;
        }
    }

    public virtual StatusViewModel Status
    {
        get
        {
            return _StatusProperty.Value;
        }
        set
        {
            // Setting a non-null status also points its ParentActiveStatus back here. Setting null
            // leaves the previous status's back-reference untouched.
            _StatusProperty.Value = value;
            if (value != null)
                value.ParentActiveStatus = this;
        }
    }

    public virtual P<bool> InBattleProperty
    {
        get
        {
            return _InBattleProperty;
        }
    }

    public virtual bool InBattle
    {
        get
        {
            return _InBattleProperty.Value;
        }
        set
        {
            _InBattleProperty.Value = value;
        }
    }

    public virtual P<int> TimeLeftProperty
    {
        get
        {
            return _TimeLeftProperty;
        }
    }

    public virtual int TimeLeft
    {
        get
        {
            return _TimeLeftProperty.Value;
        }
        set
        {
            _TimeLeftProperty.Value = value;
        }
    }

    public virtual P<string> SpecialStatusIdProperty
    {
        get
        {
            return _SpecialStatusIdProperty;
        }
    }

    public virtual string SpecialStatusId
    {
        get
        {
            return _SpecialStatusIdProperty.Value;
        }
        set
        {
            _SpecialStatusIdProperty.Value = value;
        }
    }

    public virtual P<bool> ReportedProperty
    {
        get
        {
            return _ReportedProperty;
        }
    }

    public virtual bool Reported
    {
        get
        {
            return _ReportedProperty.Value;
        }
        set
        {
            _ReportedProperty.Value = value;
        }
    }

    public virtual CommandWithSender<ActiveStatusViewModel> NextStep
    {
        get
        {
            return _NextStep;
        }
        set
        {
            _NextStep = value;
        }
    }

    public virtual FleetViewModel ParentFleet
    {
        get
        {
            return _ParentFleet;
        }
        set
        {
            _ParentFleet = value;
        }
    }

    public virtual ShipViewModel ParentShip
    {
        get
        {
            return _ParentShip;
        }
        set
        {
            _ParentShip = value;
        }
    }

    protected override void WireCommands(Controller controller)
    {
        var viewModelController = controller as ActiveStatusControllerBase;
        // The command carries this view model as its sender into the controller's NextStep, so
        // executing it runs whichever override the controller has.
        NextStep = new CommandWithSender<ActiveStatusViewModel>(this, viewModelController.NextStep);        
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);                
        // Status is written only when DeepSerialize is on, and Read applies the same check, so the
        // two stay in step.
        if (stream.DeepSerialize)
            stream.SerializeObject("Status", Status);
        stream.SerializeBool("InBattle", InBattle);
        stream.SerializeInt("TimeLeft", TimeLeft);
        stream.SerializeString("SpecialStatusId", SpecialStatusId);
        stream.SerializeBool("Reported", Reported);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        if (stream.DeepSerialize)
            Status = stream.DeserializeObject<StatusViewModel>("Status");
        InBattle = stream.DeserializeBool("InBattle");
        TimeLeft = stream.DeserializeInt("TimeLeft");
        SpecialStatusId = stream.DeserializeString("SpecialStatusId");
        Reported = stream.DeserializeBool("Reported");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // Status is the only entry whose first flag is true, and it is the only property here that
        // holds a view model rather than a plain value.
        list.Add(new ViewModelPropertyInfo(_StatusProperty, true, false, false, false));
        list.Add(new ViewModelPropertyInfo(_InBattleProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_TimeLeftProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SpecialStatusIdProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ReportedProperty, false, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        // ParameterType is void because the command supplies only its sender view model and takes
        // no extra argument.
        list.Add(new ViewModelCommandInfo("NextStep", NextStep) {ParameterType = typeof(void)});
    }
}
