/*
 * Status view model built on its generated base. Id, name key, mood, global flag and trigger live
 * in observable P<> wrappers behind plain accessors, effects live in a model collection, and four
 * parent links are plain fields. Helpers split effects by the VARIABLE flag. Write and Read
 * persist the scalar values, while AdditionalWrite and AdditionalRead add the effect list only
 * under deep serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class StatusViewModel : StatusViewModelBase
{
    /// <summary>
    /// Passes the controller and the initialize flag straight to the base constructor.
    /// </summary>
    public StatusViewModel(StatusControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public StatusViewModel()
    {
    }

    /// <summary>
    /// True when every effect carries the VARIABLE flag, so GetOngoingEffects is empty and a status
    /// with an empty effect list counts as instant.
    /// </summary>
    public bool IsInstant()
    {
        return !Effects.Any(effect => !effect.Type.Flags.Contains(EffectFlag.VARIABLE));
    }

    public List<ItemEffectModifier> GetInstantEffects()
    {
        // Builds a new list on each call; together with GetOngoingEffects it splits Effects into
        // two disjoint parts, e.g. three effects with one flagged give lists of 1 and 2.
        return Effects.Where(effect => effect.Type.Flags.Contains(EffectFlag.VARIABLE)).ToList();
    }

    public List<ItemEffectModifier> GetOngoingEffects()
    {
        return Effects.Where(effect => !effect.Type.Flags.Contains(EffectFlag.VARIABLE)).ToList();
    }

    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);

        // Effects are written only for a deep stream, under the key that AdditionalRead reads
        // back; a shallow stream leaves them out.
        if (stream.DeepSerialize)
            stream.SerializeArray("Effects", Effects);
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);

        if (stream.DeepSerialize)
        {
            // Clearing first keeps a repeated read from appending to effects already present; a
            // shallow stream leaves the existing list untouched.
            Effects.Clear();
            Effects.AddRange(stream.DeserializeObjectArray<ItemEffectModifier>("Effects"));
        }
    }

    public override string ToString()
    {
        // Only placeholders 1, 5, 7, 9 and 10 appear, so the output shows the plain values and the
        // joined effect list, while the P<> objects and trailing parent references are passed but
        // not printed.
        return string.Format(
            "[Status: Id={1}, Mood={5}, Global={7}, Trigger={9}, \n             Effects={10}]",
            IdProperty, Id, NameKeyProperty, NameKey, MoodProperty,
            Mood, GlobalProperty, Global, TriggerProperty, Trigger,
            string.Join(" ", Effects.Select(x => x.ToString()).ToArray()), ParentStellarSystem, ParentExplorableBody, ParentActiveStatus);
    }

#region Properties

    public virtual P<string> IdProperty
    {
        get { return _IdProperty; }
    }

    public virtual string Id
    {
        get { return _IdProperty.Value; }
        set { _IdProperty.Value = value; }
    }

    public virtual P<string> NameKeyProperty
    {
        get { return _NameKeyProperty; }
    }

    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }

    public virtual P<StatusMood> MoodProperty
    {
        get { return _MoodProperty; }
    }

    public virtual StatusMood Mood
    {
        get { return _MoodProperty.Value; }
        set { _MoodProperty.Value = value; }
    }

    public virtual P<bool> GlobalProperty
    {
        get { return _GlobalProperty; }
    }

    public virtual bool Global
    {
        get { return _GlobalProperty.Value; }
        set { _GlobalProperty.Value = value; }
    }

    public virtual P<StatusTrigger> TriggerProperty
    {
        get { return _TriggerProperty; }
    }

    public virtual StatusTrigger Trigger
    {
        get { return _TriggerProperty.Value; }
        set { _TriggerProperty.Value = value; }
    }

    public virtual ModelCollection<ItemEffectModifier> Effects
    {
        get { return _EffectsProperty; }
    }

    /// <summary>
    /// Parent links are plain fields rather than P&lt;&gt; wrappers, so FillProperties does not
    /// report them and Write does not store them.
    /// </summary>
    private StellarSystemViewModel _ParentStellarSystem = null;

    public virtual StellarSystemViewModel ParentStellarSystem
    {
        get { return _ParentStellarSystem; }
        set { _ParentStellarSystem = value; }
    }

    private ExplorableBodyViewModel _ParentExplorableBody = null;

    public virtual ExplorableBodyViewModel ParentExplorableBody
    {
        get { return _ParentExplorableBody; }
        set { _ParentExplorableBody = value; }
    }

    private FleetViewModel _ParentFleet = null;

    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }

    private ActiveStatusViewModel _ParentActiveStatus = null;

    public virtual ActiveStatusViewModel ParentActiveStatus
    {
        get { return _ParentActiveStatus; }
        set { _ParentActiveStatus = value; }
    }

#endregion

    protected override void WireCommands(Controller controller)
    {
    }

    #region Serialization

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);

        stream.SerializeString("Id", Id);
        stream.SerializeString("NameKey", NameKey);
        // Enums are stored as their int values, so the numeric values of StatusMood and
        // StatusTrigger members define the saved form, and the keys must match those in Read.
        stream.SerializeInt("Mood", (int) Mood);
        stream.SerializeBool("Global", Global);
        stream.SerializeInt("Trigger", (int) Trigger);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

        // Each value goes through its property setter, so the P<> wrappers receive the loaded
        // values; the keys mirror Write.
        Id = stream.DeserializeString("Id");
        NameKey = stream.DeserializeString("NameKey");
        Mood = (StatusMood) stream.DeserializeInt("Mood");
        Global = stream.DeserializeBool("Global");
        Trigger = (StatusTrigger) stream.DeserializeInt("Trigger");
    }

#endregion

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // Of the four flags, the third is set only for the enum-typed Mood and Trigger, and the
        // second only for the Effects collection.
        list.Add(new ViewModelPropertyInfo(_IdProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_MoodProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_GlobalProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_TriggerProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_EffectsProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}
