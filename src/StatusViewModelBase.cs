/// <summary>
/// Declares a status's bindable id, name key, mood, global flag, trigger and a collection of effect
/// modifiers, each created by name in Bind after the base properties.
/// </summary>
[DiagramInfo("SpaceStrategy")]
public class StatusViewModelBase: ViewModel
{
	public P<string> _IdProperty;
	public P<string> _NameKeyProperty;
	public P<StatusMood> _MoodProperty;
	public P<bool> _GlobalProperty;
	public P<StatusTrigger> _TriggerProperty;
	/// <summary>
	/// Unlike the collections in other classes here, Effects has no change handler attached.
	/// </summary>
	public ModelCollection<ItemEffectModifier> _EffectsProperty;


	public StatusViewModelBase(StatusControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public StatusViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_IdProperty = new P<string>(this, "Id");
		_NameKeyProperty = new P<string>(this, "NameKey");
		_MoodProperty = new P<StatusMood>(this, "Mood");
		_GlobalProperty = new P<bool>(this, "Global");
		_TriggerProperty = new P<StatusTrigger>(this, "Trigger");
		_EffectsProperty = new ModelCollection<ItemEffectModifier>(this, "Effects");
	}

}
