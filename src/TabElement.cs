/*
 * Clicking shows panelToShow and hides panelsToHide. Each frame, the sibling UIButton is disabled
 * while its panel is active, so the current tab cannot be clicked again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TabElement : MonoBehaviour
{
    public GameObject panelToShow;
    public List<GameObject> panelsToHide;
    private UIButton buttonToManipulate;

    void Start() => buttonToManipulate = GetComponent<UIButton>();

    void Update()
    {
        if(panelToShow.activeSelf == true) buttonToManipulate.isEnabled = false;
        else buttonToManipulate.isEnabled = true;
    }

    void OnClick()
    {
        panelToShow.SetActive(true);
        panelsToHide.ForEach(x => x.SetActive(false));
    }
}
