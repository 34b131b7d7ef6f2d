using UnityEngine;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;

//Universal dialog holder. You may add icon, name, set title, etc
public class DialogWindowHolder : MonoBehaviour
{
    public UIWidget Container;
	public UI2DSprite Icon;
	public UILabel DialogTitle;
	public UILabel DialogName;
	public UITable ContentHolder;
    public UIScrollView ContentScrollView;
    public UITable AdditionalButtonsTable;
    public ResizerToWrap ResizerToWrap;

    //this vars are needed to add controls to dialog - simply instantiate prefabs with needed records
    public GameObject ButtonPrefab;
    public GameObject ButtonSelectedPrefab;
    public GameObject ButtonWidePrefab;
    public GameObject ButtonWideSelectedPrefab;
    public GameObject TextPrefab;
	public GameObject IconPrefab;
	public GameObject ProgressPrefab;
    public GameObject ResourcePrefab;
    public GameObject StatusPrefab;
    public GameObject ItemDialogInfoFieldPrefab;
    public GameObject ItemShipHullPrefab;
    public GameObject FleetInfoPrefab;
    public GameObject BuildingInfoPrefab;

    //this is negative and possitive actions of Dialog Window itself
    public UIButton PositiveButton;
    public UILocalize PositiveButtonText;
    public UIButton NegativeButton;
    public UILocalize NegativeButtonText;

    /// <summary>
    /// Shared by every dialog. Only the first entry finalized into an empty list is shown. Others
    /// stay hidden until the visible one is cancelled, and then the most recently added entry is
    /// shown next.
    /// </summary>
    public static List<DialogWindowHolder> stack = new List<DialogWindowHolder>();
    
    /// <summary>
    /// Keeps the height scaling to a single pass, because OnEnable runs again each time a queued
    /// dialog is re-activated.
    /// </summary>
    private bool _resized;

    public void OnEnable ()
    {
        if (Container != null)
        {
            // Example: LastResolutionPower 2 gives 2^0.8 ≈ 1.741, so a height of 400 becomes
            // ceil(696.4) = 697. A multiplier of 1 or less leaves the height unchanged.
            var resMul = Mathf.Pow(UIDesktopResizer.LastResolutionPower, 0.8f);
            if (resMul > 1 && !_resized)
            {
                _resized = true;
                Container.height = Mathf.CeilToInt(Container.height * resMul);
            }
        }
        // Content is usually added while the dialog is inactive, so the layout is rebuilt whenever
        // it becomes visible.
        Reposition();
    }

    private void Reposition ()
    {
        // ResizerToWrap must be assigned. Only the additional buttons table is optional.
        ResizerToWrap.WrapContent();
        if (AdditionalButtonsTable != null)
            AdditionalButtonsTable.Reposition();
    }

    public void OnDisable()
    {
    }

    public void OnDestroy()
    {
        stack.Remove(this);
    }

	//Populate dialog with name
	public DialogWindowHolder PopulateTitle(string name)
    {
        DialogTitle.text = name;
        return this;
    }

	//Populate dialog with additional sub name
	public DialogWindowHolder PopulateSubTitle(string name)
    {
        DialogName.text = name;
        return this;
    }

	//Populate dialog with picture
	public DialogWindowHolder PopulateIcon(Sprite icon)
    {
        Icon.sprite2D = icon;
        return this;
    }

	//This function will add text label to dialog window
	public DialogWindowHolder AddText(string text)
    {
        var lab = NGUITools.AddChild(ContentHolder.gameObject, TextPrefab);
        lab.GetComponent<UILabel>().text = text;
        return this;
    }

	//This function will add icon to dialog window
	public DialogWindowHolder AddIcon(Sprite icon)
    {
		var lab = NGUITools.AddChild(ContentHolder.gameObject, IconPrefab);
		lab.GetComponent<UI2DSprite>().sprite2D = icon;
        return this;
    }

    public DialogWindowHolder AddBuilding(PlanetaryBuildingViewModel building)
    {
        var lab = NGUITools.AddChild(ContentHolder.gameObject, BuildingInfoPrefab);
        lab.GetComponent<BuildingInfoHolder>().PopualteBuilding(building);
        return this;
    }

    /// <summary>
    /// A null effect adds nothing. When limiters are given, the row turns red if Power exceeds the
    /// limit for its type.
    /// </summary>
    public DialogWindowHolder AddEffect(ItemEffect effect, ICollection<ItemEffect> limiters = null)
    {
        if (effect == null) return this;

        var res = NGUITools.AddChild(ContentHolder.gameObject, ResourcePrefab);
        var populator = res.GetComponent<ResourceItemPopulator>();
        populator.PopulateEffect(effect, false);
        // The negated comparison also counts a NaN power or limit as over the limit.
        if (limiters != null)
            if (!(effect.Power <= limiters.GetStatValue(effect.Type.Name)))
            {
                populator.Name.color = Color.red;
                populator.Value.color = Color.red;
            }
        return this;
    }

	public DialogWindowHolder AddItem(ItemViewModel item)
	{
		var lab = NGUITools.AddChild(ContentHolder.gameObject, ItemDialogInfoFieldPrefab);
		lab.GetComponent<ItemViewBinder>().DoBind(item);
		return this;
	}

    //This function will add button to dialog window with action named ActionLocalizationKey
    //ActionLocalizationKey is localization key
    public DialogWindowHolder AddInsideButton(string ActionLocalizationKey, EventDelegate action)
    {
        // Without an action, this adds the selected-style button, which has no click handler and
        // does not close the dialog.
        if (action == null) return AddSelectedButton(ActionLocalizationKey);

        // The wide prefab is used whenever it is assigned.
        var but = NGUITools.AddChild(ContentHolder.gameObject, ButtonWidePrefab != null ? ButtonWidePrefab : ButtonPrefab);
        but.gameObject.SetActive(true);
        var locEvent = but.GetComponent<UILocalize>();
        // The localizer sits either on the button root or on a child named "Label". If neither
        // exists, this throws.
        if (locEvent == null)
            locEvent = but.transform.FindChild("Label").GetComponent<UILocalize>();
        locEvent.key = ActionLocalizationKey;

        var btn = but.GetComponent<UIButton>();
        EventDelegate.Add(btn.onClick, action);
        // Added after the action so the action runs first. Every inside button closes the dialog.
        EventDelegate.Add(btn.onClick, new EventDelegate(this, "OnCancel"));

        return this;
    }

    public DialogWindowHolder AddInsideButton(string ActionLocalizationKey, Action callback)
    {
        var but = NGUITools.AddChild(ContentHolder.gameObject, ButtonWidePrefab != null ? ButtonWidePrefab : ButtonPrefab);
        but.gameObject.SetActive(true);
        var locEvent = but.GetComponent<UILocalize>();
        if (locEvent == null)
            locEvent = but.transform.FindChild("Label").GetComponent<UILocalize>();
        locEvent.key = ActionLocalizationKey;

        var btn = but.GetComponent<UIButton>();

        // The callback goes through a ButtonMessageCallback component instead of onClick. The
        // dialog is still closed through OnCancel.
        but.AddComponent<ButtonMessageCallback>().SetAction(callback);

        EventDelegate.Add(btn.onClick, new EventDelegate(this, "OnCancel"));

        return this;
    }

    //This function will add selected button to dialog window named ActionLocalizationKey
    //ActionLocalizationKey is localization key
    public DialogWindowHolder AddSelectedButton(string ActionLocalizationKey)
    {
        var but = NGUITools.AddChild(ContentHolder.gameObject, ButtonWideSelectedPrefab != null ? ButtonWideSelectedPrefab : ButtonSelectedPrefab);
        but.gameObject.SetActive(true);
        var locEvent = but.GetComponent<UILocalize>();
        if (locEvent == null)
            locEvent = but.transform.FindChild("Label").GetComponent<UILocalize>();
        locEvent.key = ActionLocalizationKey;

        return this;
    }

    // Shows the ship hull info in a dialog
    public DialogWindowHolder AddShipHull(ShipHullViewModel shipHull)
    {
        if (shipHull == null) return this;

        var lab = NGUITools.AddChild(ContentHolder.gameObject, ItemShipHullPrefab);
        var hull = lab.GetComponent<CraftUiListItemHulllView>();
        hull.ShipHull = shipHull;
        // The hull entry is for display only, so its button is disabled.
        lab.GetComponent<UIButton>().isEnabled = false;
        return this;
    }

    //This function will add fleet infirmation to a dialog window.
    public DialogWindowHolder AddFleet(FleetViewModel fleet, Action callback)
    {
        var holder = NGUITools.AddChild(ContentHolder.gameObject, FleetInfoPrefab);
        var fleetInfo = holder.GetComponent<FleetBaseInfoView>();
        fleetInfo.Fleet = fleet;

        // A null callback hides the fleet's "BattleButton" child. The prefab must contain that
        // child, or this throws.
        if (callback != null)
            holder.transform.FindChild("BattleButton").GetComponent<ButtonMessageCallback>().SetAction(callback);
        else
            holder.transform.FindChild("BattleButton").gameObject.SetActive(false);



        return this;
    }

    //This function will add status effects present to dialog window, showing all instant effects
    public DialogWindowHolder AddStatus(StatusViewModel status) { return AddStatus(status, true); }

    /// <summary>
    /// Instant effects are added as plain rows with no limiter check. The status widget is added
    /// only when ongoing effects exist.
    /// </summary>
    public DialogWindowHolder AddStatus(StatusViewModel status, bool showInstant)
    {
        if (showInstant)
            status.GetInstantEffects().ForEach(effect => AddEffect(effect));

        if (status.GetOngoingEffects().Count > 0)
        {
            var lab = NGUITools.AddChild(ContentHolder.gameObject, StatusPrefab);
            lab.GetComponent<StatusViewBase>().Status = status;
        }

        return this;
    }

	//This function will add button with specific action and MessageCallback with specific callback using MessageCallback allows you to process Action in callback.Action())
	public DialogWindowHolder AddCustomAction(string ActionLocalizationKey, Action callback, bool enabled)
	{
	    // Only dialog prefabs that have an additional buttons table support custom actions.
	    if (AdditionalButtonsTable == null) throw new Exception("No AdditionalButtonsTable in this dialog");
	    var but = NGUITools.AddChild(AdditionalButtonsTable.gameObject, ButtonPrefab);
		but.gameObject.SetActive (true);
		var locEvent = but.transform.FindChild ("Label").GetComponent<UILocalize> ();
		locEvent.key = ActionLocalizationKey;
	    var bgEvent = but.transform.FindChild("Background").GetComponent<UI2DSprite>();
	    // A disabled action is grayed out, and its button ignores clicks.
	    if (!enabled) bgEvent.color = Color.gray;

		var btn = but.GetComponent<UIButton>();
		btn.isEnabled = enabled;

	    but.gameObject.AddComponent<ButtonMessageCallback>().SetAction(callback);
        EventDelegate.Add(btn.onClick, new EventDelegate(this, "OnCancel"));

        return this;
	}

	public DialogWindowHolder AddCustomAction(string ActionLocalizationKey, Action callback)
	{
		return AddCustomAction (ActionLocalizationKey, callback, true);
	}

	/// <summary>
	/// steps counts intervals, so the slider has steps + 1 positions. Example: steps 4, step 1
	/// gives 5 positions and a value of 0.25. This returns the slider rather than the dialog, so it
	/// cannot be chained.
	/// </summary>
	public UISlider AddCustomProgress(int steps, int step, EventDelegate valueChangedAction, string[] values = null)
    {
        var lab = NGUITools.AddChild(ContentHolder.gameObject, ProgressPrefab);
        var slider = lab.GetComponent<UISlider>();
        slider.numberOfSteps = steps + 1;
		lab.GetComponentInChildren<ProgressSliderDialogLabel> ().Values = values;
        slider.value = 1f / steps * step;
        if (valueChangedAction != null)
            EventDelegate.Add(slider.onChange, valueChangedAction);

        return slider;
    }

	//This function will set positive action of dialog window when user clicks positive action in dialog window this action will be called
	//Use this function to set action to positive button of dialog window
	public DialogWindowHolder SetPositiveAction(string ActionLocalizationKey, Action callback)
    {
        PositiveButton.gameObject.SetActive(true);
        PositiveButtonText.key = ActionLocalizationKey;
        PositiveButton.gameObject.AddComponent<ButtonMessageCallback>().SetAction(callback);
        // Each call adds one more handler to the same button.
        EventDelegate.Add(PositiveButton.onClick, new EventDelegate(this, "OnCancel"));
        return this;
    }

	public DialogWindowHolder SetPositiveAction(string ActionLocalizationKey, EventDelegate action)
    {
        PositiveButton.gameObject.SetActive(true);
        PositiveButtonText.key = ActionLocalizationKey;
        EventDelegate.Add(PositiveButton.onClick, action);
        EventDelegate.Add(PositiveButton.onClick, new EventDelegate(this, "OnCancel"));
        return this;
    }

	//This function will set negative action of dialog window when user clicks negative action in dialog window this action will be called
	//Use this function to set action to negative button of dialog window
	public DialogWindowHolder SetNegativeAction(string ActionLocalizationKey, EventDelegate action)
    {
        // Unlike the positive button, this does not attach OnCancel. The dialog stays open unless
        // the given action closes it.
        NegativeButton.gameObject.SetActive(true);
        NegativeButtonText.key = ActionLocalizationKey;
        EventDelegate.Add(NegativeButton.onClick, action);
        return this;
    }

    //This function will set the title of the negative button of dialog window
    public DialogWindowHolder SetNegativeTitle(string ActionLocalizationKey)
    {
        NegativeButtonText.key = ActionLocalizationKey;
        return this;
    }

    public void HideDialogButtons()
    {
        NegativeButton.gameObject.SetActive(false);
        PositiveButton.gameObject.SetActive(false);
    }

	//Do not forget to finalize your dialog window
    public void FinalizeLayout()
    {
        AddText("\n \n"); // this is needed otherwise button does not fit (NGUI doesnt respect label's width in tables (at lest wrapContent doesnt see it)
        // Call this once, after all content is added. Dialogs finalized while another is shown
        // stay inactive and lay themselves out in OnEnable later.
        stack.Add(this);
        var activateMe = stack.Count == 1;
        gameObject.SetActive(activateMe);
        if (activateMe)
            Reposition();
    }

    public void OnCancel()
    {
        // The guard lets a dialog that was never finalized close itself without touching the list.
        if (stack.Contains(this))
            stack.Remove(this);

        if (stack.Count > 0)
            stack[stack.Count - 1].gameObject.SetActive(true);
        // Destroyed even if it was not in the stack, so the same instance cannot be cancelled
        // twice in a meaningful way.
        Destroy(gameObject);
    }
}
