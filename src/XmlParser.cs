using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

/// <summary>
/// Reads XML tables: each child of the root element is one record, and each child of a record
/// fills the public field of T with the same name (missing ones keep their default).
/// </summary>
public static class XmlParser
{
    /// <summary>
    /// Reads Resources/{path}.xml.
    /// </summary>
    public static List<T> Read<T>(string path) where T : new()
    {
        return Read<T>(path, false, false, false);
    }

    /// <summary>
    /// isText: pathOrText is the XML text itself, not a path. isBundle and isEncrypt are false at
    /// every call; the tables are plain files under Resources.
    /// </summary>
    public static List<T> Read<T>(string pathOrText, bool isBundle, bool isEncrypt, bool isText) where T : new()
    {
        string text = pathOrText;

        if (!isText)
        {
            TextAsset asset = Resources.Load<TextAsset>(pathOrText);
            if (asset == null)
            {
                Debug.LogError("XmlParser: no table at " + pathOrText);
                return new List<T>();
            }
            text = asset.text;
        }

        return Parse<T>(text);
    }

    private static List<T> Parse<T>(string text) where T : new()
    {
        List<T> list = new List<T>();

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(text.TrimStart('\uFEFF'));

        foreach (XmlNode record in doc.DocumentElement.ChildNodes)
        {
            if (record.NodeType != XmlNodeType.Element)
            {
                continue;
            }

            T item = new T();
            foreach (XmlNode node in record.ChildNodes)
            {
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                FieldInfo field = typeof(T).GetField(node.Name, BindingFlags.Public | BindingFlags.Instance);
                if (field == null)
                {
                    continue;
                }

                string value = node.InnerText;
                if (field.FieldType == typeof(string))
                {
                    field.SetValue(item, value);
                }
                else if (value.Trim() != string.Empty)
                {
                    // int, float and bool, written the invariant way ("0.5", "true").
                    field.SetValue(item, Convert.ChangeType(value.Trim(), field.FieldType, CultureInfo.InvariantCulture));
                }
            }
            list.Add(item);
        }

        return list;
    }
}
