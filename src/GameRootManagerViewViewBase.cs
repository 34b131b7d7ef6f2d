/*
 * Binds two parts of the game root manager to overridable hooks: changes to the current battle
 * call CurrentBattleChanged, and executions of the FinishCurrentQuest command call
 * FinishCurrentQuestExecuted. Each binding has its own toggle field, and both hooks are empty
 * here.
 */
using System;
using UnityEngine;
using UniRx;

public class GameRootManagerViewViewBase : GameRootManagerViewBase
{
    [HideInInspector, UFRequireInstanceMethod("CurrentBattleChanged"), UFToggleGroup("CurrentBattle")]
    public bool _BindCurrentBattle = true;
    [HideInInspector, UFToggleGroup("FinishCurrentQuest")]
    public bool _BindFinishCurrentQuest = true;

    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>((string)null, false, new object[0]));
    }

    public virtual void CurrentBattleChanged(Battle value)
    {
    }

    public virtual void FinishCurrentQuestExecuted()
    {
    }

    public override void Bind()
    {
      base.Bind();
      if (this._BindCurrentBattle)
        ViewBindings.BindProperty<Battle>((IBindable) this, this.GameRootManager._CurrentBattleProperty, new Action<Battle>(this.CurrentBattleChanged), true);
      // Turning off the quest binding returns without undoing the battle binding already made.
      if (!this._BindFinishCurrentQuest)
        return;
      ViewBindings.BindCommandExecuted((IBindable) this, this.GameRootManager.FinishCurrentQuest, new Action(this.FinishCurrentQuestExecuted));
    }
}
