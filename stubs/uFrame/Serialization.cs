// Stand-in for uFrame's serialization: IUFSerializable, ISerializerStream, ISerializerStorage and JsonStream (System.Text.Json).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>Name-keyed values of one object; nested objects and arrays of objects.</summary>
public interface ISerializerStream
{
    bool DeepSerialize { get; set; }
    byte[] Save();
    void Load(byte[] data);
    void SerializeInt(string name, int value);
    int DeserializeInt(string name);
    void SerializeBool(string name, bool value);
    bool DeserializeBool(string name);
    void SerializeFloat(string name, float value);
    float DeserializeFloat(string name);
    void SerializeString(string name, string value);
    string DeserializeString(string name);
    void SerializeVector2(string name, Vector2 value);
    Vector2 DeserializeVector2(string name);
    void SerializeVector3(string name, Vector3 value);
    Vector3 DeserializeVector3(string name);
    void SerializeObject(string name, IUFSerializable value);
    T DeserializeObject<T>(string name);
    void SerializeArray<T>(string name, IEnumerable<T> items) where T : IUFSerializable;
    IEnumerable<T> DeserializeObjectArray<T>(string name);
}

public interface IUFSerializable
{
    string Identifier { get; }
    void Write(ISerializerStream stream);
    void Read(ISerializerStream stream);
}

public interface ISerializerStorage
{
    void Load(ISerializerStream stream);
    void Save(ISerializerStream stream);
}

/// <summary>
/// A JSON document. Each nested object is written as {"$id", "$type", keys...}; with UseReferences a later
/// occurrence of the same object is {"$ref": id}, and loading links it back to one instance, wherever in the
/// document its full form is. Loaded objects are made with their parameterless constructor; loaded view
/// models get the controller registered in DependencyContainer for their type (XController for XViewModel),
/// which initializes them before they read.
/// </summary>
public class JsonStream : ISerializerStream
{
    JsonObject top = new JsonObject();
    readonly Stack<JsonObject> frames = new Stack<JsonObject>();
    readonly Dictionary<object, string> written = new Dictionary<object, string>(ReferenceEqualityComparer.Instance);
    readonly Dictionary<string, JsonObject> definitions = new Dictionary<string, JsonObject>();
    readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

    public bool UseReferences { get; set; }
    public bool DeepSerialize { get; set; }
    public SceneManager TypeResolver { get; set; }
    public IGameContainer DependencyContainer { get; set; }

    JsonObject Current => frames.Count > 0 ? frames.Peek() : top;

    /// <summary>The document as UTF-8 JSON; touches no game object, so it may run on another thread.</summary>
    public byte[] Save() => Encoding.UTF8.GetBytes(top.ToJsonString());

    public void Load(byte[] data)
    {
        top = JsonNode.Parse(data).AsObject();
        Index(top);
    }

    void Index(JsonNode node)
    {
        if (node is JsonObject o)
        {
            if (o["$type"] != null) definitions[(string)o["$id"]] = o;
            foreach (var child in o) Index(child.Value);
        }
        else if (node is JsonArray a) foreach (var item in a) Index(item);
    }

    public void SerializeInt(string name, int value) => Current[name] = value;
    public int DeserializeInt(string name) => Current[name]?.GetValue<int>() ?? 0;
    public void SerializeBool(string name, bool value) => Current[name] = value;
    public bool DeserializeBool(string name) => Current[name]?.GetValue<bool>() ?? false;
    public void SerializeString(string name, string value) => Current[name] = value;
    public string DeserializeString(string name) => Current[name]?.GetValue<string>();

    public void SerializeFloat(string name, float value) => Current[name] = Number(value);
    public float DeserializeFloat(string name) => Number(Current[name]);

    static JsonNode Number(float value) => float.IsFinite(value) ? JsonValue.Create(value) : JsonValue.Create(value.ToString(CultureInfo.InvariantCulture));

    static float Number(JsonNode node)
    {
        if (node == null) return 0f;
        return node.GetValueKind() == JsonValueKind.String ? float.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture) : node.GetValue<float>();
    }

    public void SerializeVector2(string name, Vector2 value) => Current[name] = new JsonObject { ["x"] = Number(value.x), ["y"] = Number(value.y) };
    public Vector2 DeserializeVector2(string name) => Current[name] is JsonObject o ? new Vector2(Number(o["x"]), Number(o["y"])) : Vector2.zero;

    public void SerializeVector3(string name, Vector3 value) =>
        Current[name] = new JsonObject { ["x"] = Number(value.x), ["y"] = Number(value.y), ["z"] = Number(value.z) };
    public Vector3 DeserializeVector3(string name) =>
        Current[name] is JsonObject o ? new Vector3(Number(o["x"]), Number(o["y"]), Number(o["z"])) : Vector3.zero;

    public void SerializeObject(string name, IUFSerializable value) => Current[name] = Node(value);

    public void SerializeArray<T>(string name, IEnumerable<T> items) where T : IUFSerializable =>
        Current[name] = items == null ? null : new JsonArray(items.Select(item => Node(item)).ToArray());

    JsonNode Node(IUFSerializable value)
    {
        if (value == null) return null;
        if (UseReferences && written.TryGetValue(value, out var id)) return new JsonObject { ["$ref"] = id };
        id = (written.Count + 1).ToString(CultureInfo.InvariantCulture);
        written[value] = id;
        var node = new JsonObject { ["$id"] = id, ["$type"] = value.GetType().FullName };
        frames.Push(node);
        value.Write(this);
        frames.Pop();
        return node;
    }

    public T DeserializeObject<T>(string name) => (T)Instance(Current[name]);

    public IEnumerable<T> DeserializeObjectArray<T>(string name) =>
        Current[name] is JsonArray a ? a.Select(item => (T)Instance(item)).ToList() : new List<T>();

    object Instance(JsonNode node)
    {
        if (!(node is JsonObject o)) return null;
        var id = (string)(o["$ref"] ?? o["$id"]);
        if (loaded.TryGetValue(id, out var instance)) return instance;
        var definition = definitions[id];
        var type = typeof(JsonStream).Assembly.GetType((string)definition["$type"], true);
        instance = Activator.CreateInstance(type, true);
        loaded[id] = instance;
        if (instance is ViewModel viewModel)
        {
            viewModel.Attach(DependencyContainer.Resolve<Controller>(type.Name.Replace("ViewModel", "Controller")));
            viewModel.Controller?.Initialize(viewModel);
        }
        frames.Push(definition);
        ((IUFSerializable)instance).Read(this);
        frames.Pop();
        return instance;
    }
}
