/*
 * A game-root view base that, when _BindNextStep is set, calls NextStepExecuted each time the root
 * manager's NextStep command runs. The handler is empty here, so subclasses supply the reaction.
 */
using UnityEngine;
using NUnit.Framework;

public class PlayerBattleEventViewViewBase : GameRootManagerViewBase
{
[HideInInspector]
[UFToggleGroup("NextStep")]
public bool _BindNextStep = true;
public PlayerBattleEventViewViewBase()
: base()
{
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>(null, false));
}

public virtual void NextStepExecuted()
{
}



public override void Bind()
{
    base.Bind();
    if (_BindNextStep)
        ViewBindings.BindCommandExecuted(this, GameRootManager.NextStep, NextStepExecuted);
}

}
