/*
 * Attribute that stores one method name, given to its constructor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UFRequireInstanceMethod : System.Attribute
{
  public UFRequireInstanceMethod(string canmovetochanged)
  {
    MethodName = canmovetochanged;
  }

  public string MethodName { get; set; }
}
