/*
 * Boxes a string in an object so it can travel through message callbacks and be serialized; the
 * static helpers convert whole sequences between strings and boxes.
 */
using System.Collections.Generic;
using System.Linq;
using System;

//UNITY SPECIFIC: for sending a string over MonoBehavior SendMessage callbacks
public class StringBoxerHelper : IUFSerializable {
    public string StringValue;

    public StringBoxerHelper() {}

    public StringBoxerHelper(string stringValue) {
        StringValue = stringValue;
    }

    public static List<StringBoxerHelper> wrap(IEnumerable<string> wrappable) {
        // Null input yields null here, whereas unwrap turns null into an empty list.
        if (wrappable == null) return null;

        return wrappable.Select(x => new StringBoxerHelper(x)).ToList();
    }

    public static List<string> unwrap(IEnumerable<StringBoxerHelper> unwrappable) {
        if (unwrappable == null) return new List<string>();

        // Null boxes and boxes holding null are dropped, so three boxes with one null value give
        // two strings.
        return unwrappable.Where(x => x != null && x.StringValue != null).Select(x => x.StringValue).ToList();
    }

    #region IUFSerializable implementation
    public string Identifier {
        get {
            // A fresh GUID is made on every read, so two reads never return the same identifier.
            return Guid.NewGuid().ToString();
        }
    }
    public void Write(ISerializerStream stream) {
        // Read restores the value from this same key, so both must keep the same key.
        stream.SerializeString("v", StringValue);
    }
    public void Read(ISerializerStream stream) {
        StringValue = stream.DeserializeString("v");
    }
    #endregion
}
