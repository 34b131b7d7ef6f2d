/*
 * Holds loading progress and a status message as two observable properties, starting at 0 and
 * "Loading..."; the plain properties read and write their values, so setting them notifies
 * subscribers.
 */
using UniRx;
using UnityEngine;

public sealed class LevelLoadViewModel : ViewModel
{
    public readonly P<float> _Progress = new P<float>(0.0f);

    public readonly P<string> _Status = new P<string>("Loading...");

    // Progress
    public float Progress
    {
        get { return _Progress.Value; }
        set { _Progress.Value = value; }
    }

    // Status message
    public string Status
    {
        get { return _Status.Value; }
        set { _Status.Value = value; }
    }
}
