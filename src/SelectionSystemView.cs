/*
 * Empty plain class with no base type, members or behaviour.
 */
using UnityEngine;
public class SelectionSystemView
{

}
