/*
 * Reacts to fleet changes that the base view binds: new journal entries, added or removed fleet
 * and ship statuses, and the planet, system and other status triggers. A journal entry dated on
 * the current game day calls Stop on the root manager and opens a dialog. On a quest finisher or
 * battle entry, that dialog's OK button routes to the menu, the home base or the next battle.
 * Status changes, while NotifyShipStatuses is set, go through ReportStatus. ReportStatus adds a
 * label and a clickable status icon to the last-actions table, and clicking the icon opens the
 * same details as a dialog. Each added row fades in, fades out after 15 s and then destroys
 * itself. The Reported flag on a status keeps an addition from being announced twice.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class FleetNewStatusPopup : FleetNewStatusPopupViewBase
{
  public UITable LastActionsPanel;
  public UITable LastActionsPanelAndroid;
  /// <summary>
  /// Table that ReportStatus and AddText fill, set in Awake from LastActionsPanelAndroid; while it
  /// is null ReportStatus adds nothing.
  /// </summary>
  private UITable _usedLastActionsPanel;
  public GameObject StatusPrefab;
  public GameObject TextViewPrefab;
  public Sprite DialogEventIcon;
  public Sprite DialogJournalIcon;
  public GameRootManagerView RootManager;
  /// <summary>
  /// Gates every status report; statuses added while it is false are still marked Reported, so they
  /// are never announced later.
  /// </summary>
  public bool NotifyShipStatuses = true;

  public override void ShipsAdded(ShipViewModel item) {
    base.ShipsAdded(item);
    // Subscribes to each new ship's own status collection, so ShipStatusAdded and
    // ShipStatusRemoved fire for statuses on that ship.
    BindToShip(item);
  }

  public override void Awake() {
    base.Awake();
    _usedLastActionsPanel = LastActionsPanelAndroid;
    if (_usedLastActionsPanel != null)
      _usedLastActionsPanel.gameObject.SetActive(true);
  }

  public override void ShipsRemoved(ShipViewModel item) {
    base.ShipsRemoved(item);
  }

  public override void AfterBind() {
    base.AfterBind();
  }

  public override void JournalAdded(JournalEntry item) {
    base.JournalAdded(item);
    // Only entries still flagged Visualizable open a dialog; the flag is cleared after a dialog or
    // on a date mismatch, so each entry shows at most once.
    if (!item.Visualizable)
      return;

    // An entry whose date is not the root manager's current date is marked not Visualizable and
    // skipped, so it will not show later either.
    if (!item.Date.isSameDate(Fleet.ParentGameRootManager.Date))
    {
      item.Visualizable = false;
      return;
    }

    if (RootManager != null)
      RootManager.Stop();
    var dialog = DialogWindowManager.Instance.ShowDialog()
                                    .PopulateTitle(Localization.Get("TITLE_NEW_JOURNAL_ENTRY"))
                                    .PopulateIcon(DialogJournalIcon)
                                    .PopulateSubTitle(Localization.Get(item.Name))
                                    .AddText(item.Date.ToString())
                                    .AddText(Localization.Get(item.Description))
                                    .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK");
    // ResetIsActive recomputes the fleet's activity before it is read: an inactive fleet sends OK
    // to ReturnToMenu, an active one to ReturnToBase. EventDelegate finds these methods by their
    // name strings, so renaming ReturnToMenu, ReturnToBase or NextBattle breaks the button.
    if (item.QuestFinisher)
    {
      Fleet.ResetIsActive();
      Debug.Log("Finishing quest: fleet is active: " + Fleet.IsActive.ToString());
      if (!Fleet.IsActive)
      {
        dialog.SetNegativeAction("BUTTON_DIALOG_BATTLE_OK", new EventDelegate(this, "ReturnToMenu"));
      }
      else
      {
        dialog.SetNegativeAction("BUTTON_DIALOG_BATTLE_OK", new EventDelegate(this, "ReturnToBase"));
      }

    }
    else if (item.InBattle)
      dialog.SetNegativeAction("BUTTON_DIALOG_BATTLE_OK", new EventDelegate(this, "NextBattle"));
    // The item, gain and loss sections are each added only when their list is non-empty, always in
    // that order, each under its own heading.
    if (item.ItemGains.Count > 0)
    {
      dialog.AddText(Localization.Get("JOURNAL_ITEM_GAINED"));
      item.ItemGains.ForEach(item2 => dialog.AddItem(item2));
    }
    if (item.Gains.Count > 0)
    {
      dialog.AddText(Localization.Get("JOURNAL_GAIN"));
      item.Gains.ForEach(effect => dialog.AddEffect(effect));
    }
    if (item.Loses.Count > 0)
    {
      dialog.AddText(Localization.Get("JOURNAL_LOST"));
      item.Loses.ForEach(effect => dialog.AddEffect(effect));
    }

    // Runs after all content is added, so the layout covers every section above.
    dialog.FinalizeLayout();
    // Visualizable is cleared one frame and 0.1 s later instead of at once, so the flag is not
    // changed while the collection is still notifying.
    UpdateAsObservable().Take(1).Delay(TimeSpan.FromSeconds(0.1))
             .Subscribe(a => item.Visualizable = false);
  }

  public override void StatusesAdded(ActiveStatusViewModel item) {
    base.StatusesAdded(item);
    // The flag is set before the NotifyShipStatuses check, which makes later additions of the same
    // status object silent even if notifications are turned back on.
    if (item.Reported)
      return;
    item.Reported = true;
    if (!NotifyShipStatuses)
      return;
    ReportStatus(Localization.Get("TITLE_NEW_FLEET_STATUS"), item.Status, () =>
      DialogWindowManager.Instance.ShowDialog()
                         .PopulateTitle(Localization.Get("TITLE_WARNING"))
                         .PopulateIcon(DialogEventIcon)
                         .PopulateSubTitle(Localization.Get("TITLE_NEW_FLEET_STATUS"))
                         .AddStatus(item.Status)
                         .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                         .FinalizeLayout());
  }

  public override void StatusesRemoved(ActiveStatusViewModel item) {
    base.StatusesRemoved(item);
    if (!NotifyShipStatuses)
      return;
    // Only statuses that were marked Reported on addition produce a removal notice; AddStatus gets
    // false here, unlike the added case.
    if (!item.Reported)
      return;
    ReportStatus(Localization.Get("TITLE_LOST_FLEET_STATUS"), item.Status, () =>
      DialogWindowManager.Instance.ShowDialog()
                         .PopulateTitle(Localization.Get("TITLE_WARNING"))
                         .PopulateIcon(DialogEventIcon)
                         .PopulateSubTitle(Localization.Get("TITLE_LOST_FLEET_STATUS"))
                         .AddStatus(item.Status, false)
                         .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                         .FinalizeLayout());
  }

  public void BindToShip(ShipViewModel ship) {
    this.BindCollection(ship.ShipStatuses, ShipStatusAdded, ShipStatusRemoved);
  }

  public override void OtherStatusTriggerChanged(ActiveStatusViewModel value) {
    base.OtherStatusTriggerChanged(value);
    // Null is ignored, including the null written to Fleet.OtherStatusTrigger at the end of this
    // method.
    if (value == null)
      return;
    if (!NotifyShipStatuses)
      return;
    var shipStatus = value.ParentShip != null;
    // A fleet status yields the localized TITLE_NEW_FLEET_STATUS plus a trailing space; a ship
    // status yields TITLE_NEW_SHIP_STATUS, a space and the ship's localized name.
    var text = Localization.Get(!shipStatus ? "TITLE_NEW_FLEET_STATUS" : "TITLE_NEW_SHIP_STATUS") + " "
               + (value.ParentShip == null ? string.Empty : value.ParentShip.Base.GetNameLocalized());
    ReportStatus(text, value.Status, () =>
      DialogWindowManager.Instance.ShowDialog()
                         .PopulateTitle(Localization.Get("TITLE_WARNING"))
                         .PopulateIcon(DialogEventIcon)
                         .PopulateSubTitle(Localization.Get(!shipStatus ? "TITLE_NEW_FLEET_STATUS" : "TITLE_NEW_SHIP_STATUS"))
                         .AddShipHull(value.ParentShip == null ? null : value.ParentShip.Base)
                         .AddStatus(value.Status)
                         .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                         .FinalizeLayout());
    // Clears the trigger after reporting; when NotifyShipStatuses is false the method returns
    // earlier, so the trigger keeps its value.
    Fleet.OtherStatusTrigger = null;
  }

  public override void PlanetStatusTriggerChanged(StatusViewModel value) {
    base.PlanetStatusTriggerChanged(value);
    if (value == null)
      return;
    if (!NotifyShipStatuses)
      return;
    // The two localized lines are joined with a newline for the panel label; the system trigger
    // below shows only the first line in the panel.
    ReportStatus(Localization.Get("TITLE_NEW_FLEET_STATUS") + "\n" + Localization.Get("SUBTITLE_PLANET_APPORACH_STATUS"),
                 value,
                 () =>
                   DialogWindowManager.Instance.ShowDialog()
                                      .PopulateTitle(Localization.Get("TITLE_WARNING"))
                                      .PopulateIcon(DialogEventIcon)
                                      .PopulateSubTitle(Localization.Get("TITLE_NEW_FLEET_STATUS"))
                                      .AddText(Localization.Get("SUBTITLE_PLANET_APPORACH_STATUS"))
                                      .AddStatus(value)
                                      .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                                      .FinalizeLayout());
  }

  public override void SystemStatusTriggerChanged(StatusViewModel value) {
    base.SystemStatusTriggerChanged(value);
    if (value == null)
      return;
    if (!NotifyShipStatuses)
      return;
    ReportStatus(Localization.Get("TITLE_NEW_FLEET_STATUS"), value, () =>
      DialogWindowManager.Instance.ShowDialog()
                         .PopulateTitle(Localization.Get("TITLE_WARNING"))
                         .PopulateIcon(DialogEventIcon)
                         .PopulateSubTitle(Localization.Get("TITLE_NEW_FLEET_STATUS"))
                         .AddText(Localization.Get("SUBTITLE_SYSTEM_APPORACH_STATUS"))
                         .AddStatus(value)
                         .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                         .FinalizeLayout());
  }

  public void ShipStatusAdded(ActiveStatusViewModel item) {
    // Same once-only rule as StatusesAdded; item.ParentShip must be non-null because its hull name
    // is read.
    if (item.Reported)
      return;
    item.Reported = true;
    if (!NotifyShipStatuses)
      return;
    ReportStatus(Localization.Get("TITLE_NEW_SHIP_STATUS") + ": " + item.ParentShip.Base.GetNameLocalized(),
                 item.Status,
                 () =>
                   DialogWindowManager.Instance.ShowDialog()
                                      .PopulateTitle(Localization.Get("TITLE_WARNING"))
                                      .PopulateIcon(DialogEventIcon)
                                      .PopulateSubTitle(Localization.Get("TITLE_NEW_SHIP_STATUS"))
                                      .AddShipHull(item.ParentShip.Base)
                                      .AddStatus(item.Status)
                                      .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                                      .FinalizeLayout());
  }

  public void ShipStatusRemoved(ActiveStatusViewModel item) {
    if (!NotifyShipStatuses)
      return;
    // Unlike StatusesRemoved, every removal is announced, whether or not the addition was.
    ReportStatus(Localization.Get("TITLE_LOST_SHIP_STATUS") + ": " + item.ParentShip.Base.GetNameLocalized(), item.Status,
                 () =>
                   DialogWindowManager.Instance.ShowDialog()
                                      .PopulateTitle(Localization.Get("TITLE_WARNING"))
                                      .PopulateIcon(DialogEventIcon)
                                      .PopulateSubTitle(Localization.Get("TITLE_LOST_SHIP_STATUS"))
                                      .AddShipHull(item.ParentShip.Base)
                                      .AddStatus(item.Status, false)
                                      .SetNegativeTitle("BUTTON_DIALOG_BATTLE_OK")
                                      .FinalizeLayout());
  }

  /// <summary>
  /// AddText first puts the label at sibling index 0; the status icon then goes to index 1,
  /// directly under it, so the newest pair sits at the top and older rows move down. The added
  /// UIButton makes the icon clickable with a white default colour, and ButtonMessageCallback runs
  /// onClickAction on click. Repositioning the table and updating its UIPanel makes the new rows
  /// lay out at once.
  /// </summary>
  public void ReportStatus(string text, StatusViewModel status, Action onClickAction) {
    if (_usedLastActionsPanel == null)
      return;
    AddText(text);
    var statusObject = NGUITools.AddChild(_usedLastActionsPanel.gameObject, StatusPrefab);
    statusObject.GetComponent<StatusViewBase>().Status = status;
    statusObject.transform.SetSiblingIndex(1);
    var button = statusObject.AddComponent<UIButton>();
    button.defaultColor = Color.white;
    var clickComponent = statusObject.AddComponent<ButtonMessageCallback>();
    clickComponent.SetAction(onClickAction);
    statusObject.transform.localScale = Vector3.one * 0.7f;
    AddIncomingTween(statusObject);
    AddOutgoingTween(statusObject);
    _usedLastActionsPanel.Reposition();
    _usedLastActionsPanel.GetComponent<UIPanel>().Update();
  }

  public void AddText(string text) {
    var textObject = NGUITools.AddChild(_usedLastActionsPanel.gameObject, TextViewPrefab);
    // The leading newline adds space above each label; SetAsFirstSibling puts it at the top of the
    // table.
    textObject.GetComponent<UILabel>().text = "\n" + text;
    textObject.transform.SetAsFirstSibling();
    AddIncomingTween(textObject);
    AddOutgoingTween(textObject);
    textObject.transform.localScale = Vector3.one * 0.7f;
  }

  public void AddIncomingTween(GameObject widget) {
    var tween = widget.gameObject.AddComponent<TweenAlpha>();
    tween.from = 0;
    tween.to = 1;
    tween.duration = 0.5f;
    // Fades the row in from alpha 0 to 1 over 0.5 s.
    tween.PlayForward();
  }

  public void AddOutgoingTween(GameObject widget) {
    var tween = widget.gameObject.AddComponent<TweenAlpha>();
    tween.from = 1;
    tween.to = 0;
    tween.duration = 1.5f;
    // A second TweenAlpha on the same object: it waits 15 s, fades to 0 over 1.5 s and then
    // destroys the row, about 16.5 s after creation.
    tween.delay = 15; // Start tween after 15 seconds
    tween.PlayForward();
    tween.AddOnFinished(() => Destroy(widget.gameObject));
  }

  public void ReturnToBase() {
    // The three navigation actions run through the root manager's controller as commands and are
    // reached from the journal dialog's OK button.
    Fleet.ParentGameRootManager.Controller.ExecuteCommand(Fleet.ParentGameRootManager.ReturnToHomeBase);
  }

  public void ReturnToMenu() {
    Fleet.ParentGameRootManager.Controller.ExecuteCommand(Fleet.ParentGameRootManager.GoLoading);
  }

  public void NextBattle() {
    Fleet.ParentGameRootManager.Controller.ExecuteCommand(Fleet.ParentGameRootManager.NextBattle);
  }
}
