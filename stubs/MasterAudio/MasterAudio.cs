// Stand-in for DarkTonic MasterAudio: plays nothing and keeps the volumes the game sets.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation { }

    public class MasterAudio : MonoBehaviour
    {
        /// <summary>The scene's MasterAudio object; the headless scenes have none.</summary>
        public static MasterAudio Instance { get; }

        public static float MasterVolumeLevel = 1f, PlaylistMasterVolume = 1f;

        public static void PlaySoundAndForget(string sType) { }
        public static void PlaySound3DAtTransform(string sType, Transform sourceTrans) { }
        public static void PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans) { }
        public static void PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans) { }
        public static void StartPlaylist(string playlistName) { }
        public static void StopAllOfSound(string sType) { }
    }
}
