// Stand-in for DarkTonic MasterAudio: plays nothing and keeps the volumes the game sets.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation { }

    public class MasterAudio : MonoBehaviour
    {
        /// <summary>The scene's MasterAudio object, if there is one.</summary>
        public static MasterAudio Instance { get; private set; }

        public static float MasterVolumeLevel = 1f, PlaylistMasterVolume = 1f;

        void Awake() { Instance = this; }

        public static bool PlaySoundAndForget(string sType) { return false; }
        public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans) { return new PlaySoundResult(); }
        public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans) { return false; }
        public static bool PlaySound3DFollowTransformAndForget(string sType, Transform sourceTrans) { return false; }
        public static void StartPlaylist(string playlistName) { }
        public static void StopAllOfSound(string sType) { }
    }
}
