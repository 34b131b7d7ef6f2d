/*
 * Holds a muted icon and dependent buttons; its Unity callbacks are empty.
 */
using UnityEngine;

public class SoundMute : MonoBehaviour
{
    public GameObject mutedIcon;
    public UIButton [] muteDependents;

    void Start()
    {
    }

    void OnClick()
    {
    }

    void Update()
    {
    }
}
