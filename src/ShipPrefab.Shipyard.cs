/*
 * View model for a ship slot, with an observable name and installed item, three commands bound to
 * a ShipSlotControllerBase, and plain links to a parent item and hull. Setting Item also points
 * that item's ParentShipSlot back at this slot, which the drag-drop code uses to reach an
 * installed item's fleet. Write and Read handle Name every time and Item only on deep
 * serialization, in matching order. FillProperties and FillCommands list the name, item and
 * commands for the framework to discover.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipSlotViewModel : ShipSlotViewModelBase
{
  /// <summary>
  /// Plain back-reference fields with no change notification, and neither is written by Write nor
  /// restored by Read.
  /// </summary>
  private ItemViewModel _ParentItem;
  private ShipHullViewModel _ParentShipHull;
  public ShipSlotViewModel(ShipSlotControllerBase controller, bool initialize = true) : 
      base(controller, initialize)
  {
  }

  public ShipSlotViewModel()
  {
  }

  public virtual global::P<string> NameProperty
  {
    get
    {
      return _NameProperty;
    }
  }

  public virtual string Name
  {
    get
    {
      return _NameProperty.Value;
    }
    set
    {
      _NameProperty.Value = value;
    }
  }

  public virtual global::P<ItemViewModel> ItemProperty
  {
    get
    {
      return _ItemProperty;
    }
  }

  public virtual ItemViewModel Item
  {
    get
    {
      return _ItemProperty.Value;
    }
    // Assigning null clears the slot but leaves the previous item's ParentShipSlot unchanged.
    set
    {
      _ItemProperty.Value = value;
	  
	  if (value != null)
	    value.ParentShipSlot = this;
    }
  }

  public virtual CommandWithSenderAndArgument<ShipSlotViewModel, ItemViewModel> InstallItem
  {
    get
    {
      return _InstallItem;
    }
    set
    {
      _InstallItem = value;
    }
  }

  public virtual CommandWithSender<ShipSlotViewModel> DeinstallItem
  {
    get
    {
      return _DeinstallItem;
    }
    set
    {
      _DeinstallItem = value;
    }
  }

  public virtual CommandWithSender<ShipSlotViewModel> Destroy
  {
    get
    {
      return _Destroy;
    }
    set
    {
      _Destroy = value;
    }
  }

  public virtual ItemViewModel ParentItem
  {
    get
    {
      return _ParentItem;
    }
    set
    {
      _ParentItem = value;
    }
  }

  public virtual ShipHullViewModel ParentShipHull
  {
    get
    {
      return _ParentShipHull;
    }
    set
    {
      _ParentShipHull = value;
    }
  }

  /// <summary>
  /// Each command is created with this view model as sender and the matching controller method as
  /// handler. The cast expects a ShipSlotControllerBase.
  /// </summary>
  protected override void WireCommands(Controller controller)
  {
    ShipSlotControllerBase c = (controller as ShipSlotControllerBase);
    InstallItem = new CommandWithSenderAndArgument<ShipSlotViewModel, ItemViewModel>(this, c.InstallItem);
    DeinstallItem = new CommandWithSender<ShipSlotViewModel>(this, c.DeinstallItem);
    Destroy = new CommandWithSender<ShipSlotViewModel>(this, c.Destroy);
  }

  public override void Write(global::ISerializerStream stream)
  {
    base.Write(stream);
    stream.SerializeString("Name", Name);
    // A shallow stream stores only Name, so the item is kept out of it.
    if (stream.DeepSerialize)
      stream.SerializeObject("Item", Item);
  }

  public override void Read(global::ISerializerStream stream)
  {
    base.Read(stream);
    Name = stream.DeserializeString("Name");
    // Read assigns through the Item property, so a deserialized item gets its ParentShipSlot
    // back-link set here too.
    if (stream.DeepSerialize)
      Item = stream.DeserializeObject<ItemViewModel>("Item");
  }

  public override void Unbind()
  {
    base.Unbind();
  }

  protected override void FillProperties(List<ViewModelPropertyInfo> list)
  {
    base.FillProperties(list);
    list.Add(new ViewModelPropertyInfo(_NameProperty, false, false, false, false));
    list.Add(new ViewModelPropertyInfo(_ItemProperty, true, false, false, false));
  }

  protected override void FillCommands(List<ViewModelCommandInfo> list)
  {
    base.FillCommands(list);
    // ParameterType tells consumers the argument each command takes: an ItemViewModel for
    // InstallItem, and none (void) for DeinstallItem and Destroy.
    list.Add(new ViewModelCommandInfo(
        "InstallItem", 
        InstallItem)
    {
      ParameterType = typeof(ItemViewModel)
    });
    list.Add(new ViewModelCommandInfo(
        "DeinstallItem", 
        DeinstallItem)
    {
      ParameterType = typeof(void)
    });
    list.Add(new ViewModelCommandInfo(
        "Destroy", 
        Destroy)
    {
      ParameterType = typeof(void)
    });
  }

}
