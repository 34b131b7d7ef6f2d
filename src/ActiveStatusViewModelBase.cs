/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
[DiagramInfo("SpaceStrategy")]
public class ActiveStatusViewModelBase : ViewModel {
    public P<StatusViewModel> _StatusProperty;
    public P<System.Boolean> _InBattleProperty;
    public P<System.Int32> _TimeLeftProperty;
    public P<System.String> _SpecialStatusIdProperty;
    public P<System.Boolean> _ReportedProperty;
    protected CommandWithSender<ActiveStatusViewModel> _NextStep;
    
    public ActiveStatusViewModelBase(ActiveStatusControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public ActiveStatusViewModelBase() {
    }
    
    
    public override void Bind() {
        base.Bind();
        _StatusProperty = new P<StatusViewModel>(this, "Status");
        _InBattleProperty = new P<System.Boolean>(this, "InBattle");
        _TimeLeftProperty = new P<System.Int32>(this, "TimeLeft");
        _SpecialStatusIdProperty = new P<System.String>(this, "SpecialStatusId");
        _ReportedProperty = new P<System.Boolean>(this, "Reported");
    }
}
