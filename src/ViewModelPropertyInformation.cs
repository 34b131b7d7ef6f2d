/*
 * Holds descriptive records for a view model's observable properties and commands: each property
 * with flags for element, collection, enum and computed kinds, and each command with its name and
 * an optional parameter type.
 */
using System;

public class ViewModelPropertyInfo {
	public IObservableProperty Property { get; set; }
	public bool IsElementProperty { get; set; }
	public bool IsCollectionProperty { get; set; }
	public bool IsEnum { get; set; }
	public bool IsComputed { get; set; }

	/// <summary>
	/// isComputed defaults to false, so callers only pass it for computed properties.
	/// </summary>
	public ViewModelPropertyInfo(IObservableProperty property, bool isElementProperty, bool isCollectionProperty, bool isEnum, bool isComputed = false){
		Property = property;
		IsElementProperty = isElementProperty;
		IsCollectionProperty = isCollectionProperty;
		IsEnum = isEnum;
		IsComputed = isComputed;
	}


}

public class ViewModelCommandInfo {

	public ICommand Command { get; set; }
	public string Name { get; set; }

	public Type ParameterType { get; set; }

	/// <summary>
	/// Leaves ParameterType null.
	/// </summary>
	public ViewModelCommandInfo(String name, ICommand command){
		Name = name;
		Command = command;
	}
	
	public ViewModelCommandInfo(Type parameterType, String name, ICommand command){
		ParameterType = parameterType;
		Name = name;
		Command = command;
	}
	
}
