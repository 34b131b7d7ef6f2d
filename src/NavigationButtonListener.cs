/*
 * Sets the travel view model's mode from this component's serialized value on click, and forwards
 * exit, battle and finish-quest commands through its owning view.
 */
using UnityEngine;


public class NavigationButtonListener : ViewComponent {

	public TravelScreenMode mode;


	void OnClick() {

		TravelRoot.mode = mode;
	

	}

	public virtual TravelRootViewModel TravelRoot{

		get{ return((TravelRootViewModel)(View.ViewModelObject));}
	}



	public virtual void ExecuteExit(){
		
		
		this.View.ExecuteCommand(TravelRoot.Exit);
	}
	
	public virtual void ExecuteBattle(){
		
		
		this.View.ExecuteCommand(TravelRoot.Battle);
	}

	public virtual void ExecuteFinishQuest(){
		
		
		this.View.ExecuteCommand(TravelRoot.FinishQuest);
	}
}
