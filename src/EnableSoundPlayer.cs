/*
 * Fires the named sound group each time the object becomes enabled.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class EnableSoundPlayer : MonoBehaviour
{
    public string SoundGroupName;

    void OnEnable()
    {
        MasterAudio.PlaySoundAndForget( SoundGroupName );
    }
}
