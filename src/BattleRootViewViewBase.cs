/*
 * Base view for the battle root. CreateModel resolves a BattleRootController from the game
 * container and requests its view model, and Bind connects the Begin, NextTurn and Finish commands
 * to virtual hooks that subclasses such as BattleRootView override. Each connection can be
 * switched off per instance with its _Bind flag.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

/*
    This is a generated base ViewModel. It is not intended to be modified.
*/

#pragma warning disable 0109


public class BattleRootViewViewBase : BattleRootViewBase
{
    [HideInInspector, UFToggleGroup("Begin")]
    public bool _BindBegin = true;
    [HideInInspector, UFToggleGroup("NextTurn")]
    public bool _BindNextTurn = true;
    [HideInInspector, UFToggleGroup("Finish")]
    public bool _BindFinish = true;
    

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<BattleRootController>());
    }

    public virtual void BeginExecuted() {}
    public virtual void NextTurnExecuted() {}
    public virtual void FinishExecuted() {}
    
    public override void Bind()
    {
        base.Bind();

        // When a flag is false, the matching Executed hook never runs for this view, whatever the
        // subclass overrides.
        if(_BindBegin) ViewBindings.BindCommandExecuted(this, BattleRoot.Begin, BeginExecuted);
        if(_BindNextTurn) ViewBindings.BindCommandExecuted(this, BattleRoot.NextTurn, NextTurnExecuted);
        if(_BindFinish) ViewBindings.BindCommandExecuted(this, BattleRoot.Finish, FinishExecuted);
    }
}
