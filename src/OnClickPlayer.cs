/*
 * Plays the named sound group on click, but only once a MasterAudio instance exists.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class OnClickPlayer : MonoBehaviour
{
    public string SoundGroupName;

    void OnClick()
    {
        var audioManager = MasterAudio.Instance;

        if(audioManager != null)
            MasterAudio.PlaySoundAndForget( SoundGroupName );
    }
}
