/*
 * Ties a component to a view: it binds at once if the view is already bound, and otherwise
 * registers to be bound later.
 */
using UnityEngine;

public abstract class ViewComponent : MonoBehaviour, IBindingProvider {
	[SerializeField]
	private ViewBase _view;

	public ViewBase View {
		// Uses the serialized view, falling back to GetView.
		get { return _view ?? this.GetView(); }
		set { this._view = value; }
	}

	
	public virtual void Awake(){
		if(View == null) return;
		if(View.IsBound) Bind(View);
		else View.BindingProviders.Add(this);
	}

	public virtual void Bind (ViewBase view){ }
	public virtual void Unbind (ViewBase viewBase){ }
}
