/*
 * Weapon slot view model that exposes weapon size, direction and angles as observable properties
 * over backing fields from its base. It writes and reads them by name after the base slot data and
 * adds them to the property info list. It adds no commands and no unbinding of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSlotViewModel : WeaponSlotViewModelBase
{
    public WeaponSlotViewModel(WeaponSlotControllerBase controller, bool initialize = true) : base(controller, initialize) { }

    public WeaponSlotViewModel() { }

    #region Properties

    /// <summary>
    /// Exposes the backing field itself for subscribers; the WeaponSize property below reads and
    /// writes its Value.
    /// </summary>
    public virtual P<WeaponSize> WeaponSizeProperty
    {
        get { return _WeaponSizeProperty; }
    }
    
    public virtual WeaponSize WeaponSize
    {
        get { return _WeaponSizeProperty.Value; }
        set { _WeaponSizeProperty.Value = value; }
    }

    public virtual P<Vector3> DirectionProperty
    {
        get { return _DirectionProperty; }
    }
    
    public virtual Vector3 Direction
    {
        get { return _DirectionProperty.Value; }
        set { _DirectionProperty.Value = value; }
    }

    public virtual P<Vector2> AnglesProperty
    {
        get { return _AnglesProperty; }
    }
    
    public virtual Vector2 Angles
    {
        get { return _AnglesProperty.Value; }
        set { _AnglesProperty.Value = value; }
    }
    
    

    #endregion

    #region Bindings

    /// <summary>
    /// Only the base wiring runs, because this class defines no commands, as the empty FillCommands
    /// also shows.
    /// </summary>
    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);

    }

    #endregion

    #region Serializations

    /// <summary>
    /// The keys written here must match those in Read, and WeaponSize goes out as its underlying
    /// int, so renumbering the enum changes the meaning of saved data.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        //Serializing base.
        base.Write(stream);

        //Serializing WeaponSizeProperty.
        stream.SerializeInt("WeaponSize", (int)WeaponSize);

        //Serializing DirectionProperty.
        stream.SerializeVector3("Direction", Direction);

        //Serializing AnglesProperty.
        stream.SerializeVector2("Angles", Angles);
        
    }

    /// <summary>
    /// Read expects the same keys as Write. The int is cast back to WeaponSize without a range
    /// check, so an unknown number becomes an undefined enum value rather than an error.
    /// </summary>
    public override void Read(ISerializerStream stream)
    {
        //Deserializing base.
        base.Read(stream);

        //Deserializing WeaponSizeProperty.
        WeaponSize = (WeaponSize)stream.DeserializeInt("WeaponSize");

        //Deserializing DirectionProperty.
        Direction = stream.DeserializeVector3("Direction");

        //Deserializing AnglesProperty.
        Angles = stream.DeserializeVector2("Angles");
        
    }
    #endregion
        
    #region Releasing
    // Release bindings
    public override void Unbind()
    {
        base.Unbind();
    }
    #endregion
    
    #region Instantiations

    // Fields infos collection.
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        //Adding base proeprties.
        base.FillProperties(list);

        //Adding own properteis.
        list.Add(new ViewModelPropertyInfo(_WeaponSizeProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_DirectionProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_AnglesProperty, false, false, false, false));

    }

    // Commands
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        //Adding base commands.
        base.FillCommands(list);

    }



    #endregion
}
