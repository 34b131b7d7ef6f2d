/*
 * Binds the game root manager's AutoSave command so that the overridable AutoSaveExecuted hook
 * runs when the command executes, unless the _BindAutoSave toggle is turned off.
 */
using System;
using UnityEngine;
using UniRx;

public class GameMenuViewViewBase : GameRootManagerViewBase
{
    [HideInInspector, UFToggleGroup("AutoSave")]
    public bool _BindAutoSave = true;

    public override ViewModel CreateModel()
    {
        return this.RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>((string)null, false, new object[0]));
    }

    public virtual void AutoSaveExecuted()
    {
    }

    public override void Bind()
    {
        base.Bind();
        if (!this._BindAutoSave)
            return;
        ViewBindings.BindCommandExecuted((IBindable)this, this.GameRootManager.AutoSave, new Action(this.AutoSaveExecuted));
    }
}
