/*
 * Loads an XML document from the Resources asset Config/AppData when the class is first used and
 * answers lookups on it. GetData finds an element by tag and case-insensitive id. GetField returns
 * a child's text in AppStatus.Language, falling back to the first child of that name.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Pridarix;

public static class AppData
{
    static AppData()
    {
        Setup();
    }

    public static XElement xData { get; private set; }

    public static void Setup()
    {
        // load data asset from config folder
        var textAsset = Resources.Load("Config/AppData") as TextAsset;
        xData = XElement.Parse(textAsset.text);
    }

    public static XElement GetData(string tag, string id)
    {
        var xElAll = xData.Descendants(tag);
        // When Utility.IsNotEmpty(id) is false, the first element with the tag is returned; if
        // nothing matches, the result is null.
        var xFound = Utility.IsNotEmpty(id) ? xElAll.FirstOrDefault(x=> string.Equals(x.AttributeValue("id"), id, StringComparison.OrdinalIgnoreCase)) : xElAll.FirstOrDefault();
        return xFound;
    }

    public static string GetField(string tag, string subTag, string id)
    {
        return GetField(GetData(tag, id), subTag);
    }

    public static string GetField(XElement xItem, string subTag)
    {
        string fieldValue = null;
        if (xItem != null)
        {
            var xElAll = xItem.Elements(subTag);
            // With no child of that name, xFound is null and the method returns null.
            var xFound = xElAll.FirstOrDefault(x => string.Equals(x.AttributeValue("lang"), AppStatus.Language, StringComparison.OrdinalIgnoreCase)) ?? xElAll.FirstOrDefault();
            if (xFound != null)
            {
                fieldValue = xFound.Value;
            }
        }
        return fieldValue;
    }
}
