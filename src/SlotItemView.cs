/*
 * Shows one item inside a ship slot: after binding it loads the item's icon from the "Items" pool,
 * sizes itself to a big or standard parent slot, disables dragging while the owning fleet is in a
 * stellar system, and fills the level and rarity labels. Clicking or dragging opens an info popup
 * built from InfoScreen, and disabling the view removes it.
 */
using System;
using UnityEngine;


public abstract class SlotItemView : SlotItemViewViewBase
{
    
    public bool ShowInfoScreen = true;

    public GameObject InfoScreen;

    private UI2DSprite itemSprite;
    
    public bool DragIsEnabled = true;
    
    /// <summary>
    /// Shared by every SlotItemView, so a click on any item first closes the popup another item
    /// opened.
    /// </summary>
    private static GameObject CurrentPopup;

    private GameObject createdInfoScreen;
    
    public UILabel LevelLabel;
    public UILabel LevelRarityLabel;

	public override void Awake()
	{
		base.Awake();
        itemSprite = this.GetComponent<UI2DSprite>();
	}

    public void OnTooltip()
    {
        TooltipShower.ShowTooltipRuntime(Localization.Get(Item.NameKey), Localization.Get(Item.NameKeyDescr));
    }

    public override void AfterBind()
    {
        base.AfterBind();
        
        if (Item != null)
        {
        string prefabName =  Item.PrefabName;
        // The prefab is found by the item's PrefabName and must carry WeaponStats, whose icon
        // becomes this sprite.
        var prefab = PathologicalGames.PoolManager.Pools["Items"].prefabs[prefabName];

         itemSprite.sprite2D = prefab.GetComponent<WeaponStats>().icon;
        }

         // Needs a parent transform; a parent without ShipSlotUiView gets the standard size.
         ShipSlotUiView slot = this.transform.parent.GetComponent<ShipSlotUiView>();
         
         if (slot != null && slot.IsBig())
         {
             itemSprite.width = Consts.BIG_ITEM_SIZE;
             itemSprite.height = Consts.BIG_ITEM_SIZE;
         }
         else
         {
             itemSprite.width = Consts.STANDARD_ITEM_SIZE;
             itemSprite.height = Consts.STANDARD_ITEM_SIZE;
         }
        
        if (Item != null)
        {
            bool isInOrbit= false;
            
            // Without a direct fleet, the position is reached through slot, hull and ship, so that
            // whole chain must be set.
            if (Item.ParentFleet != null)
            {
                isInOrbit = Item.ParentFleet.CurrentPosition != null && Item.ParentFleet.CurrentPosition.StellarSystem != null;
            }
            else
            {
                var pos = Item.ParentShipSlot.ParentShipHull.ParentShip.ParentFleet.CurrentPosition;
                isInOrbit = pos != null && pos.StellarSystem != null;
            }

            if (isInOrbit)
            {
                GetComponent<ItemDragDrop>().enabled = false;
            }

            ApplyLevel();
        }

        ApplyStyle();
		
    }

    public virtual void ApplyStyle()
    {
    }

	public override void LevelChanged(int value)
	{
		base.LevelChanged(value);
		
        ApplyLevel();
	}

    /// <summary>
    /// Maps Item.Level to text: for example 2 shows "III", 0 shows nothing, -1 shows "R", and
    /// anything outside -1 to 4 shows "-". A rarity not listed leaves the rarity label unchanged.
    /// </summary>
    public void ApplyLevel()
    {

        switch (Item.Level)
        {
            case -1:
                LevelLabel.text = "R";
                break;

            case 0:
                LevelLabel.text = string.Empty;
                break;
            case 1:
                LevelLabel.text = "II";
                break;
            case 2:
                LevelLabel.text = "III";
                break;
            case 3:
                LevelLabel.text = "IV";
                break;
            case 4:
                LevelLabel.text = "V";
                break;
            default:
                LevelLabel.text = "-";
                break;
        }



        switch (Item.Rarity)
        {
            case Rarity.COMMON:
                LevelRarityLabel.text = string.Empty;
                break;
            case Rarity.UNCOMMON:
                LevelRarityLabel.text = "U";
                break;
            case Rarity.RARE:
                LevelRarityLabel.text = "R";
                break;
            case Rarity.LEGENDARY:
                LevelRarityLabel.text = "L";
                break;
        }
    }

   
    public void OnClick()
    {
        if (CurrentPopup != null)
        {
            Destroy(CurrentPopup);
            CurrentPopup = null;
        }
        // A second click on the same item closes its popup instead of reopening it.
        if (createdInfoScreen != null)
        {
            Destroy(createdInfoScreen);
		    createdInfoScreen = null;
        }
        else
        if (ShowInfoScreen && !this.transform.parent.name.StartsWith("DraggablePivot"))
        {
            createdInfoScreen = NGUITools.AddChild(this.gameObject, this.InfoScreen);
            createdInfoScreen.GetComponent<ItemPopupView>().Item = this.Item;
            
            
            // Shifts the popup left by half the sprite's width and up by half its height, e.g. a
            // 64-pixel sprite puts it at (-32, 32, 0).
            createdInfoScreen.transform.localPosition = new Vector3(-itemSprite.width/2f, itemSprite.height/2f, 0);
            
            CurrentPopup = createdInfoScreen;
       
        }
    }

    public void OnDragStart()
    {
        // Removes any popup this view already holds so a drag never leaves two; this one is not
        // recorded as CurrentPopup.
        OnDragFinish();
	
		if (ShowInfoScreen)
		{
			createdInfoScreen = NGUITools.AddChild(this.gameObject, this.InfoScreen);
            createdInfoScreen.GetComponent<ItemPopupView>().Item = this.Item;
            createdInfoScreen.transform.localPosition = new Vector3(-itemSprite.width/2f, itemSprite.height/2f, 0);

		}
        
        
    }

    public void OnDragFinish()
    {
        if (createdInfoScreen != null)
		{
			Destroy(createdInfoScreen);
			createdInfoScreen = null;
		}
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
        
        if (createdInfoScreen != null)
        {
            // Clears the shared reference only when it points at this view's popup, leaving
            // another view's popup tracked.
            if (createdInfoScreen == CurrentPopup) CurrentPopup = null;
            
            Destroy(createdInfoScreen);
            createdInfoScreen = null;
            
        }
        
    }
}
