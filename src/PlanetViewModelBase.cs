/* 
 * Model-View-Controller compiler generated code. 


 
  DO NOT EDIT
 
    
 */
using System;
using System.Linq;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.Schema;
using UnityEngine;
using System.Collections.Generic;
[DiagramInfo("SpaceStrategy")]
public class PlanetViewModelBase : ExplorableBodyViewModel {
    private IDisposable _PositionDisposable;
    public P<System.Single> _OrbitProperty;
    public P<System.Single> _AngleProperty;
    public P<UnityEngine.Vector3> _PositionProperty;
    
    public PlanetViewModelBase(PlanetControllerBase controller, bool initialize=true): base(controller, initialize) {
    }
    public PlanetViewModelBase() {
    }
    
    
    
    public override void Bind() {
        base.Bind();
        _OrbitProperty = new P<System.Single>(this, "Orbit");
        _AngleProperty = new P<System.Single>(this, "Angle");
        _PositionProperty = new P<UnityEngine.Vector3>(this, "Position");
        ResetPosition();
    }
    public virtual void ResetPosition(){
        if(_PositionDisposable != null)
        _PositionDisposable.Dispose();
        _PositionDisposable = _PositionProperty.ToComputed(ComputePosition, GetPositionDependents().ToArray()).DisposeWith(this);
    }
    public virtual UnityEngine.Vector3 ComputePosition() {
        return new UnityEngine.Vector3();
    }
    public virtual IEnumerable<IObservableProperty> GetPositionDependents() {
        yield return _OrbitProperty;
        yield return _AngleProperty;
    }
}
