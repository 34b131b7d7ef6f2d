/*
 * Binds the battle root's queue collection to the QueueAdded and QueueRemoved hooks, which do
 * nothing here and are meant to be overridden.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[DiagramInfo( @"SpaceStrategy" )]
public class BattleQueueViewViewBase : BattleRootViewBase
{
   [UFToggleGroup( "Queue" )]
   [HideInInspector]
   public bool _BindQueue = true;
   
   public override ViewModel CreateModel() { return RequestViewModel( GameManager.Container.Resolve<BattleRootController>() ); }

   public virtual void QueueAdded( ShipQueueItem item ) { }
   public virtual void QueueRemoved( ShipQueueItem item ) { }

   public override void Bind()
   {
      base.Bind();
      // Only binds when the inspector toggle is on, after the base bindings.
      if( _BindQueue ) ViewBindings.BindCollection( this, BattleRoot._QueueProperty, QueueAdded, QueueRemoved );
   }
 	
}
