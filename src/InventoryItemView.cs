/*
 * Item cell that labels and tints itself in AfterBind and, while enabled, keeps a slot view built
 * from ItemContentPrefab under ItemDraggablePart. OnEnable and OnDisable destroy a slot whose
 * parent is no longer ItemDraggablePart. DisableDragging strips the slot's BoxColliders, now or
 * when OnEnable next builds a slot.
 */
using UnityEngine;

public abstract class InventoryItemView : InventoryItemViewViewBase
{
  public ItemViewBase SelectedItemView;
  public GameObject ItemContentPrefab;
  public UILabel ItemNameLabel;
  public Transform ItemDraggablePart;
  public UI2DSprite BlueprintSprite;

  public UI2DSprite SelectedSprite;
  public UI2DSprite Background;
  public UI2DSprite BackgroundTriangle;

  private SlotItemView createdSlot;
  private bool draggingIsDisabled;

  protected InventoryItemView() {
  }

  public override void AfterBind() {
    base.AfterBind();
    // Items without a name key get no label, colour or slot.
    if (Item == null || string.IsNullOrEmpty(Item.NameKey))
      return;
    ItemNameLabel.text = Localization.Get(Item.NameKey);
    // Rebuilds the slot when already active, since OnEnable may have run before Item was set and
    // then skipped creating it.
    if (gameObject.activeInHierarchy)
      OnEnable();

    var color = GetColor();
    // Keeps GetColor's RGB at alpha 0.3; the default GetColor (0,0,0,0) gives black at 0.3 alpha.
    var customColor = new Color(color.r, color.g, color.b, 0.3f);
    Background.color = customColor;
    BackgroundTriangle.color = customColor;
    // A negative level shows the blueprint marker.
    BlueprintSprite.gameObject.SetActive(Item.Level < 0);
  }

  public void DisableDragging() {
    draggingIsDisabled = true;
    if (gameObject.activeInHierarchy && createdSlot != null)
      ClearDrag();
  }

  public void FixedUpdate() {
    if (SelectedItemView != null)
      SelectedSprite.gameObject.SetActive(SelectedItemView.Item == Item);
  }

  public void ClearDrag() {
    if (createdSlot != null) {
      var colliders = createdSlot.GetComponentsInChildren<BoxCollider>();
      if (colliders != null) colliders.ForEach(collider => Destroy(collider));
    }
  }

  public virtual SlotItemView GetSlotItemView() {
    return
      InstantiateView(ItemContentPrefab, Item)
        as SlotItemView;
  }

  public override void OnEnable() {
    base.OnEnable();
    // A slot that was moved away from ItemDraggablePart is destroyed and forgotten before a fresh
    // one is made.
    if (createdSlot != null && createdSlot.transform.parent != ItemDraggablePart) {
      Destroy(createdSlot.gameObject);
      createdSlot = null;
    }
    if (Item != null && !string.IsNullOrEmpty(Item.NameKey)) {
      if (createdSlot != null)
        Destroy(createdSlot.gameObject);
      createdSlot = GetSlotItemView();
      createdSlot.transform.AttachToParent(ItemDraggablePart);
      if (draggingIsDisabled)
        ClearDrag();
    }
  }

  public override void OnDisable() {
    base.OnDisable();
    if (createdSlot != null && createdSlot.transform.parent != ItemDraggablePart) {
      Destroy(createdSlot.gameObject);
      createdSlot = null;
    }
  }

  public virtual Color GetColor() {
    return new Color();
  }
}
