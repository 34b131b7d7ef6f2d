/*
 * Extends ItemViewModel with a support item type and a global flag, created by name in Bind after
 * the base properties, plus a NextStep command field.
 */
using System;

[DiagramInfo("SpaceStrategy")]
public class SupportItemViewModelBase: ItemViewModel
{
	public P<SupportItemType> _TypeProperty;
	public P<bool> _GlobalProperty;


	public SupportItemViewModelBase(SupportItemControllerBase controller, bool initialize=true)
		:base(controller, initialize)
	{
	}

	public SupportItemViewModelBase()
	{
	}

	public override void Bind()
	{
		base.Bind();
		_TypeProperty = new P<SupportItemType>(this, "Type");
		_GlobalProperty = new P<bool>(this, "Global");
	}

	protected CommandWithSender<SupportItemViewModel> _NextStep;
	
}
