/*
 * Lists the fleet's techs for the selected research group, one row per level. A tab toggle calls
 * StateChanged, which takes the group from its ResearchStateHolderTab and rebuilds the list.
 * PopulateCurrentTechs destroys the previous rows, groups Fleet.Techs by level in ascending order
 * and creates a labelled row with one view per tech. It then repositions the table and resets the
 * scroll view now and again two frames later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FleetResearchView : FleetResearchViewViewBase
{
  [HideInInspector]
  public ResearchGroup CurrentGroup;

  public GameObject TechGroupPrefab;
  public GameObject TechItem;
  public UITable table;
  public UIScrollView ScrollView;


  /// <summary>
  /// The level rows built by the last PopulateCurrentTechs call, destroyed at the start of the next
  /// one.
  /// </summary>
  private List<GameObject> generatedChildren = new List<GameObject>();

  public override void AfterBind() {
    base.AfterBind();
    PopulateCurrentTechs();
  }

  public void StateChanged() {
    var checkedToggle = UIToggle.current;
    // UIToggle.current also fires on unchecking; only the newly checked tab changes the group.
    if (checkedToggle.value) {
      CurrentGroup = checkedToggle.GetComponent<ResearchStateHolderTab>().group;
      PopulateCurrentTechs();
    }
  }

  public void PopulateCurrentTechs() {
    generatedChildren.DestroyGameOjects();
    generatedChildren.Clear();
    Fleet.Techs.Where(tech => tech.Group == CurrentGroup).GroupBy(tech => tech.Level, tech => tech)
         .OrderBy(group => group.Key).ForEach(group => {
                    var groupLevel = group.Key;
                    var child = NGUITools.AddChild(table.gameObject, TechGroupPrefab);
                    var viewHolder = child.GetComponent<ResearchLevelTechViewHolder>();
                    viewHolder.label.text = Localization.Get("LABEL_LEVEL") + " " + groupLevel;
                    group.ForEach(item => {
                                    var view = InstantiateView(TechItem, item);
                                    view.transform.AttachToNguiParent(viewHolder.holder.transform);
                                  });
                    viewHolder.holder.Reposition();
                    generatedChildren.Add(child);
                  });
    table.Reposition();
    ScrollView.ResetPosition();
    StartCoroutine(ResetPosition());
  }
  /// <summary>
  /// Resets the scroll a second time two frames later, so the view also matches layout changes made
  /// in those frames.
  /// </summary>
  private IEnumerator ResetPosition() {
    yield return null;
    yield return null;
    ScrollView.ResetPosition();
  }
}
