/*
 * Attribute carrying a single group name, set through its constructor.
 */
using UnityEngine;
using System;

public class UFToggleGroup : System.Attribute
{
  public UFToggleGroup(string checkers)
  {
    Name = checkers;
  }

  public string Name { get; set; }
}
