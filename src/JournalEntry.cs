/*
 * Records one journal event: its date, the localization keys of its title and text, three flags,
 * and lists of stats gained, stats lost and items gained. The constructor starts all three lists
 * empty so callers can add to them directly. Write and Read save and restore every field under
 * fixed keys, and Read rebuilds the lists from the stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>A line of the fleet journal: what happened on a date, with what was gained and lost.</summary>
public class JournalEntry : IUFSerializable
{
    /// <summary>
    /// Made on the first read of Identifier and never serialized, so a loaded entry gets a new
    /// identifier.
    /// </summary>
    private string id;

    public StellarDate Date { get; set; }
    /// <summary>Localization key of the title.</summary>
    public string Name { get; set; }
    /// <summary>Localization key of the text.</summary>
    public string Description { get; set; }
    public bool Visualizable { get; set; }
    public bool QuestFinisher { get; set; }
    public bool InBattle { get; set; }
    public List<ItemEffect> Gains { get; set; }
    public List<ItemEffect> Loses { get; set; }
    public List<ItemViewModel> ItemGains { get; set; }

    public JournalEntry()
    {
        Gains = new List<ItemEffect>();
        Loses = new List<ItemEffect>();
        ItemGains = new List<ItemViewModel>();
    }

    public string Identifier
    {
        get { return id ?? (id = Guid.NewGuid().ToString()); }
    }

    public void Write(ISerializerStream stream)
    {
        // Date is written as a nested object; Read restores it as a StellarDate under the same
        // key.
        stream.SerializeObject("Date", Date);
        stream.SerializeString("Name", Name);
        stream.SerializeString("Description", Description);
        stream.SerializeBool("Visualizable", Visualizable);
        stream.SerializeBool("QuestFinisher", QuestFinisher);
        stream.SerializeBool("InBattle", InBattle);
        stream.SerializeArray("Gains", Gains);
        stream.SerializeArray("Loses", Loses);
        stream.SerializeArray("ItemGains", ItemGains);
    }

    public void Read(ISerializerStream stream)
    {
        Date = stream.DeserializeObject<StellarDate>("Date");
        Name = stream.DeserializeString("Name");
        Description = stream.DeserializeString("Description");
        Visualizable = stream.DeserializeBool("Visualizable");
        QuestFinisher = stream.DeserializeBool("QuestFinisher");
        InBattle = stream.DeserializeBool("InBattle");
        // ToList gives fresh lists that replace the ones the constructor made.
        Gains = stream.DeserializeObjectArray<ItemEffect>("Gains").ToList();
        Loses = stream.DeserializeObjectArray<ItemEffect>("Loses").ToList();
        ItemGains = stream.DeserializeObjectArray<ItemViewModel>("ItemGains").ToList();
    }
}
