/*
 * Helpers for Vector3 and text elements in XML: writeVector3 emits an element with x, y, z
 * attributes, loadVector3 reads them back from a DOM node, and writeElement writes a single text
 * element.
 */
using UnityEngine;
using System.Xml;

public class XMLUtils {
    public static void writeVector3(XmlWriter writer, Vector3 vector, string tag) {
        writer.WriteStartElement(tag);
        writer.WriteStartAttribute("x");
        writer.WriteValue(vector.x);
        writer.WriteEndAttribute();
        writer.WriteStartAttribute("y");
        writer.WriteValue(vector.y);
        writer.WriteEndAttribute();
        writer.WriteStartAttribute("z");
        writer.WriteValue(vector.z);
        writer.WriteEndAttribute();
        writer.WriteEndElement();
    }

    /// <summary>
    /// Attributes are looked up by name, so their order does not matter; a missing one makes
    /// GetNamedItem return null and InnerText throw.
    /// </summary>
    public static Vector3 loadVector3(XmlNode node) {
        float x = XmlConvert.ToSingle(node.Attributes.GetNamedItem("x").InnerText);
        float y = XmlConvert.ToSingle(node.Attributes.GetNamedItem("y").InnerText);
        float z = XmlConvert.ToSingle(node.Attributes.GetNamedItem("z").InnerText);
        return new Vector3(x, y, z);
    }

    public static void writeElement(XmlTextWriter textWriter, string tagName, string tagValue) {
        textWriter.WriteStartElement(tagName);
        textWriter.WriteValue(tagValue);
        textWriter.WriteEndElement();
    }
}
