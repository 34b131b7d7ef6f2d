/*
 * A concrete player base main view whose behavior all comes from its base classes.
 */
using UnityEngine;
using NUnit.Framework;

public class PlayerBaseMainView : PlayerBaseMainViewViewBase
{
		
}
