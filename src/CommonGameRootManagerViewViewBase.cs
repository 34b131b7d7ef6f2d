/*
 * Adds optional hooks for the GeneratetNewGame and ReturnToHomeBase commands to the game root
 * manager view base. When the matching inspector toggle is true, Bind subscribes an empty virtual
 * Executed method to each command, so subclasses override that method to react.
 */
using UnityEngine;

public class CommonGameRootManagerViewViewBase : GameRootManagerViewBase
{
	[UFToggleGroup("GeneratetNewGame")]
	[HideInInspector]
	public bool _BindGeneratetNewGame = true;

	[UFToggleGroup("ReturnToHomeBase")]
	[HideInInspector]
	public bool _BindReturnToHomeBase = true;

	public override ViewModel CreateModel ()
	{
		return RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>());
	}

	public virtual void GeneratetNewGameExecuted () {}

	public virtual void ReturnToHomeBaseExecuted () {}

	public override void Bind ()
	{
		base.Bind ();
		
		if (_BindGeneratetNewGame)
			this.BindCommandExecuted(GameRootManager.GeneratetNewGame, GeneratetNewGameExecuted);

		if (_BindReturnToHomeBase)
			this.BindCommandExecuted(GameRootManager.ReturnToHomeBase, ReturnToHomeBaseExecuted);
	}
}
