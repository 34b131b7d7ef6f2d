/*
 * Bridges a serializer stream and text: Save stores the stream's bytes as a UTF-8 string in
 * Result, and Load feeds that string's bytes back into a stream.
 */
using System;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using Debug = UnityEngine.Debug;

public class StringSerializerStorage : ISerializerStorage
{
    public string Result { get; set; }

    public void Load(ISerializerStream stream)
    {
        stream.Load(Encoding.UTF8.GetBytes(Result));
    }

    public void Save(ISerializerStream stream)
    {
        Result = Encoding.UTF8.GetString(stream.Save());
    }

    public override string ToString()
    {
        return Result;
    }
}
