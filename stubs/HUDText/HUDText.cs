// Stand-in for NGUI's HUDText add-on: floating notes that are shown nowhere.
using UnityEngine;

public class HUDText : MonoBehaviour
{
    /// <summary>Shows prefix + value in colour c for stayDuration seconds.</summary>
    public void Add(object value, Color c, float stayDuration, string prefix = "") { }
}
