using System;

public static class FloatExtensions
{
    /// <summary>Rounds to the given number of decimal digits.</summary>
    public static float RoundTo(this float value, int digits)
    {
        return (float)Math.Round(value, digits);
    }
}
