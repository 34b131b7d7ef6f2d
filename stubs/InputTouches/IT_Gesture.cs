// Stand-in for Input.Touches' gesture events: nothing is touched headless, so no tap is ever raised.
using UnityEngine;

public class Tap { public Vector2 pos; }

public static class IT_Gesture
{
    public delegate void MultiTapHandler(Tap tap);
    public static event MultiTapHandler onMultiTapE;
}
