/*
 * Base view for the battle root view model. It gives typed access to the bound model and copies
 * the inspector's battle step and escapeable flag into each model it initializes. It also wraps
 * the Finish, NextTurn and Begin commands so they can be executed from the view.
 */
using System;
using UnityEngine;

#region CLASS

[DiagramInfo( @"SpaceStrategy" )]
public abstract class BattleRootViewBase : ViewBase
{
   #region FIELDS
         [UFGroup( "View Model Properties" )][HideInInspector] public int _BattleStep;
         [HideInInspector][UFGroup( "View Model Properties" )] public bool _Escapeable;

   #endregion

   #region PROPERTIES
   public override string DefaultIdentifier { get{ return @"BattleRoot"; } }
   public override Type ViewModelType { get{ return typeof( BattleRootViewModel ); } }
         /// <summary>
         /// The cast throws InvalidCastException if the bound model is not a BattleRootViewModel.
         /// </summary>
         public BattleRootViewModel BattleRoot { get { return (BattleRootViewModel)ViewModelObject; } set { ViewModelObject = value; } }

   #endregion

   #region METHODS
   #region CREATE

         public override ViewModel CreateModel() { return RequestViewModel( GameManager.Container.Resolve<BattleRootController>() ); }
      
         /// <summary>
         /// Copies the inspector values into the new model so the scene can set its starting state.
         /// </summary>
         protected override void InitializeViewModel( ViewModel viewModel )
         {
            BattleRootViewModel model = (BattleRootViewModel)viewModel;

            model.BattleStep = _BattleStep;
model.Escapeable = _Escapeable;
         }

   #endregion
   #region CONFIGURATION SET
        /// <summary>
        /// Each Execute method sends the matching model command through ExecuteCommand.
        /// </summary>
        public virtual void ExecuteFinish() { ExecuteCommand( BattleRoot.Finish ); }
public virtual void ExecuteNextTurn() { ExecuteCommand( BattleRoot.NextTurn ); }
public virtual void ExecuteBegin() { ExecuteCommand( BattleRoot.Begin ); }
   #endregion
   #endregion
}

#endregion
