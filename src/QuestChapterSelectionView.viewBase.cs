/*
 * Binds a game-root view to a view model requested from the container-resolved
 * GameRootManagerController, and Bind adds nothing beyond the base.
 */
using UnityEngine;
using NUnit.Framework;

public class QuestChapterSelectionViewViewBase : GameRootManagerViewBase
{
public QuestChapterSelectionViewViewBase()
: base()
{
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<GameRootManagerController>(null, false));
}

public override void Bind()
{
    base.Bind();
}

}
