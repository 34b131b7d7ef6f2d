/*
 * Plays a MasterAudio sound group while this object is enabled and stops it when disabled, and
 * defines PlaySoundResult to hold the outcome of a play request.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

namespace DarkTonic.MasterAudio
{
    [System.Serializable]
    public class PlaySoundResult
    {
        /// <summary>
        /// A new result starts as not played, not scheduled and with no acting variation.
        /// </summary>
        public PlaySoundResult()
        {
            this.SoundPlayed = false;
            this.SoundScheduled = false;
            this.ActingVariation = null;
        }

        public bool SoundPlayed { get; set; }

        public bool SoundScheduled { get; set; }

        public SoundGroupVariation ActingVariation { get; set; }
    }
}

public class EnabledSoundPlayer : MonoBehaviour
{  
    public string SoundGroup;
    
    PlaySoundResult playSoundResult;

	// Use this for initialization
    void OnEnable()
    {
        MasterAudio.PlaySoundAndForget( SoundGroup );
    }

    void OnDisable()
    {
        // Stops every playing instance of the group, including ones started by other callers.
        MasterAudio.StopAllOfSound( SoundGroup );
    }
}
