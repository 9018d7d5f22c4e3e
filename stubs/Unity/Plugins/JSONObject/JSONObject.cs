// Stand-in for the JSONObject plugin: a JSON value (null, string, number, object, array or bool)
// parsed from text and printed back as JSON text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public long i;
    public bool b;

    // Whether the number was written as an integer (then it prints as one).
    private bool useInt;

    private static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip
    };

    public JSONObject()
    {
    }

    public JSONObject(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }
        try
        {
            using (JsonDocument document = JsonDocument.Parse(text, ParseOptions))
            {
                Load(document.RootElement);
            }
        }
        catch (JsonException)
        {
            // Text that is not JSON leaves a null value, as the plugin does.
        }
    }

    private JSONObject(JsonElement element)
    {
        Load(element);
    }

    private void Load(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                list = new List<JSONObject>();
                keys = new List<string>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    list.Add(new JSONObject(property.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(new JSONObject(item));
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = element.GetDouble();
                string raw = element.GetRawText();
                useInt = raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && element.TryGetInt64(out i);
                if (!useInt)
                {
                    i = (long)n;
                }
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = element.GetBoolean();
                break;
            default:
                type = Type.NULL;
                break;
        }
    }

    // As in the plugin, a value converts to true when it exists (whatever it holds).
    public static implicit operator bool(JSONObject o)
    {
        return (object)o != null;
    }

    public bool IsNull { get { return type == Type.NULL; } }

    public int Count { get { return list == null ? -1 : list.Count; } }

    public bool HasField(string name)
    {
        return type == Type.OBJECT && keys.Contains(name);
    }

    // The field's value, or null when the object has no such field.
    public JSONObject GetField(string name)
    {
        if (type != Type.OBJECT)
        {
            return null;
        }
        int index = keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public void AddField(string name, string value)
    {
        AddField(name, new JSONObject { type = Type.STRING, str = value });
    }

    public void AddField(string name, int value)
    {
        AddField(name, new JSONObject { type = Type.NUMBER, n = value, i = value, useInt = true });
    }

    private void AddField(string name, JSONObject value)
    {
        // Unlike the plugin, which keeps an array's items and gives them their indexes as keys
        // when the array becomes an object, this stub starts empty lists, so any items the value
        // held before are dropped.
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            list = new List<JSONObject>();
            keys = new List<string>();
        }
        keys.Add(name);
        list.Add(value);
    }

    public string Print(bool pretty = false)
    {
        var text = new StringBuilder();
        Write(text, pretty, 0);
        return text.ToString();
    }

    public override string ToString()
    {
        return Print();
    }

    private void Write(StringBuilder text, bool pretty, int depth)
    {
        switch (type)
        {
            case Type.STRING:
                WriteString(text, str);
                break;
            case Type.NUMBER:
                text.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture));
                break;
            case Type.BOOL:
                text.Append(b ? "true" : "false");
                break;
            case Type.OBJECT:
            case Type.ARRAY:
                bool isObject = type == Type.OBJECT;
                text.Append(isObject ? '{' : '[');
                for (int index = 0; index < list.Count; index++)
                {
                    if (index > 0)
                    {
                        text.Append(',');
                    }
                    if (pretty)
                    {
                        text.Append('\n').Append('\t', depth + 1);
                    }
                    if (isObject)
                    {
                        WriteString(text, keys[index]);
                        text.Append(pretty ? " : " : ":");
                    }
                    list[index].Write(text, pretty, depth + 1);
                }
                if (pretty && list.Count > 0)
                {
                    text.Append('\n').Append('\t', depth);
                }
                text.Append(isObject ? '}' : ']');
                break;
            default:
                text.Append("null");
                break;
        }
    }

    private static void WriteString(StringBuilder text, string value)
    {
        text.Append('"');
        foreach (char c in value ?? string.Empty)
        {
            switch (c)
            {
                case '"': text.Append("\\\""); break;
                case '\\': text.Append("\\\\"); break;
                case '\n': text.Append("\\n"); break;
                case '\r': text.Append("\\r"); break;
                case '\t': text.Append("\\t"); break;
                case '\b': text.Append("\\b"); break;
                case '\f': text.Append("\\f"); break;
                default:
                    if (c < ' ')
                    {
                        text.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        text.Append(c);
                    }
                    break;
            }
        }
        text.Append('"');
    }
}
