/*
 * Starts the named MasterAudio playlist shortly after Start, through a coroutine instead of
 * calling it directly.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class PlaylistApplier : MonoBehaviour
{
    public string PlaylistName;

    private void Start()
    {
        StartCoroutine( Executor() );
    }

    private IEnumerator Executor()
    {
        // The short wait moves the playlist call past this Start and into a later frame.
        yield return new WaitForSeconds( 0.01f );
        
        MasterAudio.StartPlaylist( PlaylistName );
    }
}
