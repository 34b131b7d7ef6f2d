/*
 * Holds one choice of a story event as plain data and saves it through keyed stream fields. Write
 * and Read use the same keys in the same order. The only state kept outside the stream is the
 * lazily made Identifier, which is never written, so a copy read back gets a new one.
 */
using System;
using System.Collections.Generic;

/// <summary>A choice offered by a story event and what choosing it does.</summary>
public class StoryEventOption : IUFSerializable
{
    /// <summary>
    /// Backing for Identifier. It stays null until Identifier is first read, and neither Write nor
    /// Read touches it.
    /// </summary>
    private string id;

    public string TitleKey { get; set; }
    public string NextEventId { get; set; }
    public string NextQuestEventId { get; set; }
    public string AppliedStatusId { get; set; }
    public int AppliedStatusLength { get; set; }
    public string AddsFlag { get; set; }
    public bool FinishesQuest { get; set; }
    public string FinishesSubQuestId { get; set; }
    public string UnlocksAchievement { get; set; }
    public bool CapturesPlanet { get; set; }
    /// <summary>Quest flags that must all be set for the option to be offered.</summary>
    public List<string> AvailabilityClause { get; set; }
    public BattleDescription BattleDesc { get; set; }
    public StoryEventViewModel Parent { get; set; }

    public StoryEventOption()
    {
        // Starts as an empty list, so code adding flags to a new option needs no null check. Read
        // replaces this list with the one it unwraps.
        AvailabilityClause = new List<string>();
    }

    public string Identifier
    {
        // The first call replaces the null id with a new GUID string, and later calls return that
        // same string. An option read from a stream starts again with null.
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        stream.SerializeString("TitleKey", TitleKey);
        stream.SerializeString("NextEventId", NextEventId);
        stream.SerializeString("NextQuestEventId", NextQuestEventId);
        stream.SerializeString("AppliedStatusId", AppliedStatusId);
        stream.SerializeInt("AppliedStatusLength", AppliedStatusLength);
        stream.SerializeString("AddsFlag", AddsFlag);
        stream.SerializeBool("FinishesQuest", FinishesQuest);
        stream.SerializeString("FinishesSubQuestId", FinishesSubQuestId);
        stream.SerializeString("UnlocksAchievement", UnlocksAchievement);
        stream.SerializeBool("CapturesPlanet", CapturesPlanet);
        // The strings are wrapped here and unwrapped in Read by the same helper, so the two sides
        // must change together.
        stream.SerializeArray("AvailabilityClause", StringBoxerHelper.wrap(AvailabilityClause));
        stream.SerializeObject("BattleDesc", BattleDesc);
        stream.SerializeObject("Parent", Parent);
    }

    public void Read(ISerializerStream stream)
    {
        TitleKey = stream.DeserializeString("TitleKey");
        NextEventId = stream.DeserializeString("NextEventId");
        NextQuestEventId = stream.DeserializeString("NextQuestEventId");
        AppliedStatusId = stream.DeserializeString("AppliedStatusId");
        AppliedStatusLength = stream.DeserializeInt("AppliedStatusLength");
        AddsFlag = stream.DeserializeString("AddsFlag");
        FinishesQuest = stream.DeserializeBool("FinishesQuest");
        FinishesSubQuestId = stream.DeserializeString("FinishesSubQuestId");
        UnlocksAchievement = stream.DeserializeString("UnlocksAchievement");
        CapturesPlanet = stream.DeserializeBool("CapturesPlanet");
        AvailabilityClause = StringBoxerHelper.unwrap(stream.DeserializeObjectArray<StringBoxerHelper>("AvailabilityClause"));
        BattleDesc = stream.DeserializeObject<BattleDescription>("BattleDesc");
        Parent = stream.DeserializeObject<StoryEventViewModel>("Parent");
    }
}
