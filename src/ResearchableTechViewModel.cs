using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tech of the fleet's research tree: its group and level, whether it is researched or still
/// locked, and the hulls, items, buildings and modifiers it unlocks.
/// </summary>
public class ResearchableTechViewModel : ResearchableTechViewModelBase
{
    /// <summary>
    /// Research cost of a level 0 tech; each level doubles it.
    /// </summary>
    private const float BASE_RESEARCH_PRICE = 100f;

    public ResearchableTechViewModel(ResearchableTechControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public ResearchableTechViewModel()
    {
    }

    /// <summary>
    /// RESEARCH cost of this tech: 100 * 2^Level, raised by half for every tech of the same group and
    /// level already researched. Level 2 costs 400, or 800 after two others on that level.
    /// </summary>
    public ItemEffect GetPrice(int techsResearchedOnSameLevelInGroup)
    {
        return new ItemEffect(EffectType.RESEARCH, BASE_RESEARCH_PRICE * Mathf.Pow(2, Level) * (1f + 0.5f * techsResearchedOnSameLevelInGroup));
    }

    /// <summary>
    /// The unlock lists are written only on deep serialization, the string lists boxed;
    /// AdditionalRead reads the same keys under the same condition.
    /// </summary>
    public override void AdditionalWrite(ISerializerStream stream)
    {
        base.AdditionalWrite(stream);
        if (stream.DeepSerialize) stream.SerializeArray("Hulls", Hulls);
        if (stream.DeepSerialize) stream.SerializeArray("Items", StringBoxerHelper.wrap(Items));
        if (stream.DeepSerialize) stream.SerializeArray("Modifiers", Modifiers);
        if (stream.DeepSerialize) stream.SerializeArray("Buildings", StringBoxerHelper.wrap(Buildings));
    }

    public override void AdditionalRead(ISerializerStream stream)
    {
        base.AdditionalRead(stream);
        if (stream.DeepSerialize)
        {
            // Each list is cleared first so a load replaces its entries instead of appending to them.
            Hulls.Clear();
            Hulls.AddRange(stream.DeserializeObjectArray<ResearchedHull>("Hulls"));
            Items.Clear();
            Items.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("Items")));
            Modifiers.Clear();
            Modifiers.AddRange(stream.DeserializeObjectArray<ItemEffectModifier>("Modifiers"));
            Buildings.Clear();
            Buildings.AddRange(StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("Buildings")));
        }
    }

    #region Properties

    public virtual P<int> LevelProperty { get { return _LevelProperty; } }
    public virtual int Level
    {
        get { return _LevelProperty.Value; }
        set { _LevelProperty.Value = value; }
    }
    public virtual P<ResearchGroup> GroupProperty { get { return _GroupProperty; } }
    public virtual ResearchGroup Group
    {
        get { return _GroupProperty.Value; }
        set { _GroupProperty.Value = value; }
    }
    public virtual P<bool> IsResearchedProperty { get { return _IsResearchedProperty; } }
    public virtual bool IsResearched
    {
        get { return _IsResearchedProperty.Value; }
        set { _IsResearchedProperty.Value = value; }
    }
    public virtual P<string> NameKeyProperty { get { return _NameKeyProperty; } }
    public virtual string NameKey
    {
        get { return _NameKeyProperty.Value; }
        set { _NameKeyProperty.Value = value; }
    }
    public virtual P<bool> IsLockedProperty { get { return _IsLockedProperty; } }
    public virtual bool IsLocked
    {
        get { return _IsLockedProperty.Value; }
        set { _IsLockedProperty.Value = value; }
    }
    public virtual ModelCollection<ResearchedHull> Hulls { get { return _HullsProperty; } }
    public virtual ModelCollection<string> Items { get { return _ItemsProperty; } }
    public virtual ModelCollection<ItemEffectModifier> Modifiers { get { return _ModifiersProperty; } }
    public virtual ModelCollection<string> Buildings { get { return _BuildingsProperty; } }

    #endregion

    #region Commands

    public virtual CommandWithSender<ResearchableTechViewModel> Research
    {
        get { return _Research; }
        set { _Research = value; }
    }

    #endregion

    #region Parents

    private FleetViewModel _ParentFleet;

    public virtual FleetViewModel ParentFleet
    {
        get { return _ParentFleet; }
        set { _ParentFleet = value; }
    }

    #endregion

    protected override void WireCommands(Controller controller)
    {
        var researchableTechController = controller as ResearchableTechControllerBase;
        Research = new CommandWithSender<ResearchableTechViewModel>(this, researchableTechController.Research);
    }

    /// <summary>
    /// Group is written as an int, so reordering ResearchGroup changes what older saves load as.
    /// </summary>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);
        stream.SerializeInt("Level", Level);
        stream.SerializeInt("Group", (int)Group);
        stream.SerializeBool("IsResearched", IsResearched);
        stream.SerializeString("NameKey", NameKey);
        stream.SerializeBool("IsLocked", IsLocked);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        Level = stream.DeserializeInt("Level");
        Group = (ResearchGroup)stream.DeserializeInt("Group");
        IsResearched = stream.DeserializeBool("IsResearched");
        NameKey = stream.DeserializeString("NameKey");
        IsLocked = stream.DeserializeBool("IsLocked");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        list.Add(new ViewModelPropertyInfo(_LevelProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_GroupProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_IsResearchedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_NameKeyProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IsLockedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_HullsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_ItemsProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_ModifiersProperty, false, true, false, false));
        list.Add(new ViewModelPropertyInfo(_BuildingsProperty, false, true, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
        list.Add(new ViewModelCommandInfo("Research", Research) { ParameterType = typeof(void) });
    }
}
