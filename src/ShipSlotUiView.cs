/*
 * Displays one ship slot in the NGUI interface: after binding it sizes and tints itself through
 * overridable hooks, and whenever the bound item changes it swaps the child item view for a new
 * one built from ItemContentPrefab. Subclasses override CanReceive, IsBig and GetSlotColor; the
 * base versions reject every item, keep the standard size and return a default Color.
 */
using UnityEngine;


public abstract class ShipSlotUiView : ShipSlotUiViewViewBase
{
    public GameObject ItemContentPrefab;
	
	/// <summary>
	/// Holds the child view now shown; ItemChanged destroys it before creating another, so at most
	/// one exists at a time.
	/// </summary>
	private SlotItemView slotItemView;


    /// <summary>
    /// This method is called after bindings are applied.
    /// </summary>
    public override void AfterBind()
    {
        base.AfterBind();
       
        if (IsBig())
        {
            UIWidget thisW = this.GetComponent<UIWidget>();
            thisW.height = Consts.BIG_ITEM_SIZE;
            thisW.width = Consts.BIG_ITEM_SIZE;
        }
        this.GetComponent<UI2DSprite>().color = GetSlotColor();
       
    }
    
    

    public override void Start()
    {
        base.Start();
 
    }
	
    public override void ItemChanged(ItemViewModel value)
    {
        base.ItemChanged(value);
                
        
         if (slotItemView != null)
         {
             Destroy(slotItemView.gameObject);
             slotItemView = null;
         }
        if (value != null)
        {
            // The cast requires ItemContentPrefab to carry a SlotItemView; the new view is then
            // re-parented under this slot and centred.
            slotItemView = (SlotItemView)InstantiateView(ItemContentPrefab, value);
            slotItemView.gameObject.AttachToNguiParent(this.gameObject);
            slotItemView.transform.localPosition = Vector3.zero;
        }
    }

    public virtual bool CanReceive(SlotItemView slotItemView)
    {
        
        return false;
    }

    public virtual bool IsBig()
    {
        return false;
    }

    public virtual Color GetSlotColor()
    {
        return new Color();
    }

	public override void InstallItemExecuted()
	{
		base.InstallItemExecuted();
		

	}

	public override void DeinstallItemExecuted()
	{
		base.DeinstallItemExecuted();
	}
}
