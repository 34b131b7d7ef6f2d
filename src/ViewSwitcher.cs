/*
 * Clicking activates showScreen and deactivates every screen in hideScreens.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewSwitcher : MonoBehaviour
{
    public GameObject showScreen;
    public List<GameObject> hideScreens;

    void OnClick()
    {
        showScreen.SetActive(true);
        hideScreens.ForEach(x => x.SetActive(false));
    }
}
