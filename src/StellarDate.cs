/*
 * Counts game days as one integer, Day, and formats it as a calendar date with 30-day months and
 * 12-month years counted from year 2450; only Day is serialized.
 */
using System;

/// <summary>Game calendar date: days since the start, shown as day.month.year (30-day months).</summary>
public class StellarDate : IUFSerializable
{
    private const int START_YEAR = 2450;
    private string id;

    public int Day { get; private set; }

    public StellarDate() {}

    public StellarDate(int day)
    {
        Day = day;
    }

    /// <summary>Moves the date one day forward.</summary>
    public void NextDay()
    {
        Day++;
    }

    public StellarDate Clone()
    {
        return new StellarDate(Day);
    }

    public int DayOfGame()
    {
        return Day;
    }

    public bool isSameDate(StellarDate other)
    {
        return other.Day == Day;
    }

    public override string ToString()
    {
        // Example: Day 400 gives day 400 % 30 + 1 = 11, month 400 / 30 % 12 + 1 = 2, year 2450 +
        // 400 / 360 = 2451, shown as 11.02.2451.
        return string.Format("{0:00}.{1:00}.{2}", Day % 30 + 1, Day / 30 % 12 + 1, START_YEAR + Day / 360);
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeInt("Day", Day);
    }

    public void Read(ISerializerStream stream)
    {
        Day = stream.DeserializeInt("Day");
    }
}
