// Stand-in for NGUI's HUDText add-on: floating notes that are shown nowhere.
using UnityEngine;

public class HUDText : MonoBehaviour
{
    public void Add(object value, Color c, float stayDuration, string prefix = "") { }
}
