/*
 * Empty subclass that takes all planet close-up behaviour from its base.
 */
using UnityEngine;

public class CloseUpPlanetView : CloseUpPlanetViewViewBase
{
	
}
