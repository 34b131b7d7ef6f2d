/*
 * Base for the quest UI button. Bind hooks PopulateGalaxyForQuestExecuted to the quest's
 * PopulateGalaxyForQuest command and CompletedChanged to its Completed property, and each hook can
 * be switched off by its own _Bind flag. Both handlers are empty here, so subclasses supply the
 * behavior.
 */
using UnityEngine;
using NUnit.Framework;

public class QuestUIButtonViewViewBase : QuestViewBase
{
[HideInInspector]
[UFToggleGroup("PopulateGalaxyForQuest")]
public bool _BindPopulateGalaxyForQuest = true;
[HideInInspector]
[UFToggleGroup("Completed")]
[UFRequireInstanceMethod("CompletedChanged")]
public bool _BindCompleted = true;
public QuestUIButtonViewViewBase()
: base()
{
}

public override ViewModel CreateModel()
{
return RequestViewModel(GameManager.Container.Resolve<QuestController>(null, false));
}

public virtual void PopulateGalaxyForQuestExecuted()
{
}

public virtual void CompletedChanged(bool value)
{
}



public override void Bind()
{
    base.Bind();
    if (_BindPopulateGalaxyForQuest)
        ViewBindings.BindCommandExecuted(this, Quest.PopulateGalaxyForQuest, PopulateGalaxyForQuestExecuted);
    if (_BindCompleted)
        ViewBindings.BindProperty(this, Quest._CompletedProperty, CompletedChanged, true);
}

}
