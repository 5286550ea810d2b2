/*
 * Turns an array of EventTrigger objects into an XML document and back. Write walks each trigger's
 * items category by category, and WriteItem records each item's public instance fields, through
 * reflection, as name and text pairs. ReadText rebuilds triggers from that shape. It finds each
 * item class by short name in EventTriggerEditUtil.ItemTypes and sets fields by name. ToText and
 * FromText fix the text form, with numbers in the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;

namespace EventTriggerSystem
{
    /// <summary>
    /// Reads and writes the trigger files of one event (ndt/event/ep_XX/ep_XX.YYY.xml):
    /// &lt;EventTriggers&gt;&lt;Trigger Name Enable TriggerAlways&gt; with its &lt;Event&gt;, &lt;State&gt; and &lt;Action&gt;
    /// items in order; each item names its class (Type) and holds one &lt;Field Name Value/&gt; per public field.
    /// </summary>
    public class EventTriggerXMLMaker
    {
        public EventTriggerXMLMaker()
        {
        }

        /// <summary>
        /// Null triggers and null items are skipped; Enable and TriggerAlways are written as True
        /// or False, which ReadBool parses back, and doc.Save overwrites the file.
        /// </summary>
        public void Write(string filename, EventTrigger[] triggers)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("EventTriggers");
            doc.AppendChild(root);

            for (int i = 0; i < triggers.Length; ++i)
            {
                EventTrigger trigger = triggers[i];
                if (trigger == null)
                    continue;

                XmlElement node = doc.CreateElement("Trigger");
                node.SetAttribute("Name", trigger.Name);
                node.SetAttribute("Enable", trigger.Enable.ToString());
                node.SetAttribute("TriggerAlways", trigger.TriggerAlways.ToString());
                root.AppendChild(node);

                // Enum.GetValues gives the categories in ascending value order, so items are
                // written grouped by category, each list in its own order; ReadText adds them back
                // in file order.
                foreach (EventTriggerEditUtil.EVENTTRIGGERITEM category in Enum.GetValues(typeof(EventTriggerEditUtil.EVENTTRIGGERITEM)))
                {
                    List<EventTriggerItem> list = EventTriggerEditUtil.GetList(trigger, category);
                    for (int k = 0; k < list.Count; ++k)
                    {
                        if (list[k] != null)
                            node.AppendChild(WriteItem(doc, category.ToString(), list[k]));
                    }
                }
            }

            doc.Save(filename);
        }

        /// <summary>
        /// Returns null, after logging, only for text that is not well-formed XML; a document
        /// without Trigger elements gives an empty array.
        /// </summary>
        public EventTrigger[] ReadText(string text)
        {
            List<EventTrigger> triggers = new List<EventTrigger>();

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(text);
            }
            catch (XmlException e)
            {
                Debug.LogError(string.Format("EventTriggerXMLMaker::ReadText() - {0}", e.Message));
                return null;
            }

            // Only direct children of the root named Trigger count; the root's own name is not
            // checked.
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.Name != "Trigger")
                    continue;

                EventTrigger trigger = ScriptableObject.CreateInstance<EventTrigger>();
                trigger.Name = element.GetAttribute("Name");
                // A missing or unparseable attribute falls back to Enable true and TriggerAlways
                // false.
                trigger.Enable = ReadBool(element, "Enable", true);
                trigger.TriggerAlways = ReadBool(element, "TriggerAlways", false);

                foreach (XmlNode itemnode in element.ChildNodes)
                {
                    XmlElement itemelement = itemnode as XmlElement;
                    if (itemelement == null)
                        continue;

                    EventTriggerEditUtil.EVENTTRIGGERITEM category;
                    // Element names that are not category names, compared case-sensitively, are
                    // skipped without a log.
                    if (!Enum.TryParse(itemelement.Name, out category))
                        continue;

                    EventTriggerItem item = ReadItem(category, itemelement);
                    // An item whose type is unknown or cannot be made is dropped, but the trigger
                    // is still kept.
                    if (item != null)
                        EventTriggerEditUtil.AddItem(trigger, category, item);
                }

                triggers.Add(trigger);
            }

            return triggers.ToArray();
        }

        private static bool ReadBool(XmlElement element, string name, bool defaultValue)
        {
            bool value;
            if (element.HasAttribute(name) && bool.TryParse(element.GetAttribute(name), out value))
                return value;
            return defaultValue;
        }

        private static XmlElement WriteItem(XmlDocument doc, string category, EventTriggerItem item)
        {
            XmlElement element = doc.CreateElement(category);
            // Only the short class name is stored, so reading back needs that name as a key in the
            // category's ItemTypes table.
            element.SetAttribute("Type", item.GetType().Name);

            foreach (FieldInfo field in item.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Inherited public fields come back too; those declared on EventTriggerObject or
                // EventTriggerItem and any [NonSerialized] field are left out.
                if (field.IsNotSerialized || field.DeclaringType == typeof(EventTriggerObject) || field.DeclaringType == typeof(EventTriggerItem))
                    continue;

                string value = ToText(field.GetValue(item));
                // A null value, or one ToText cannot express, leaves the field out of the file, so
                // reading keeps the value CreateItem gave.
                if (value == null)
                    continue;

                XmlElement fieldelement = doc.CreateElement("Field");
                fieldelement.SetAttribute("Name", field.Name);
                fieldelement.SetAttribute("Value", value);
                element.AppendChild(fieldelement);
            }

            return element;
        }

        private static EventTriggerItem ReadItem(EventTriggerEditUtil.EVENTTRIGGERITEM category, XmlElement element)
        {
            string typename = element.GetAttribute("Type");
            // The category's table sits at index (int)category; a null table or unknown name is
            // logged and gives null.
            Dictionary<string, Type> table = EventTriggerEditUtil.ItemTypes[(int)category];
            if (table == null || !table.ContainsKey(typename))
            {
                Debug.LogError(string.Format("EventTriggerXMLMaker::ReadItem() - unknown {0} : {1}", category, typename));
                return null;
            }

            EventTriggerItem item = EventTriggerEditUtil.CreateItem(table[typename]);
            if (item == null)
                return null;

            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement fieldelement = node as XmlElement;
                if (fieldelement == null || fieldelement.Name != "Field")
                    continue;

                FieldInfo field = item.GetType().GetField(fieldelement.GetAttribute("Name"), BindingFlags.Public | BindingFlags.Instance);
                // Names with no public instance field on the class are skipped, and fields absent
                // from the file keep their made values.
                if (field == null)
                    continue;

                object value;
                // If the text does not convert, the field keeps its current value.
                if (FromText(field.FieldType, fieldelement.GetAttribute("Value"), out value))
                    field.SetValue(item, value);
            }

            return item;
        }

        private static string ToText(object value)
        {
            if (value == null)
                return null;
            // A Vector3 becomes three invariant numbers joined by commas: (1.5, 0, -2) gives
            // "1.5,0,-2".
            if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", v.x, v.y, v.z);
            }
            // Enums and strings are tested before IConvertible, which both also implement; a
            // defined enum value writes its name, which Enum.Parse reads back.
            if (value is Enum || value is string)
                return value.ToString();
            if (value is IConvertible)
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            return null;
        }

        private static bool FromText(Type type, string text, out object value)
        {
            value = null;
            try
            {
                if (type == typeof(Vector3))
                {
                    // Needs at least three comma-separated parts; fewer or unparseable ones throw,
                    // and the catch logs that and returns false.
                    string[] parts = text.Split(',');
                    value = new Vector3(float.Parse(parts[0], CultureInfo.InvariantCulture),
                                        float.Parse(parts[1], CultureInfo.InvariantCulture),
                                        float.Parse(parts[2], CultureInfo.InvariantCulture));
                }
                else if (type.IsEnum)
                {
                    value = Enum.Parse(type, text);
                }
                else if (type == typeof(string))
                {
                    value = text;
                }
                else if (typeof(IConvertible).IsAssignableFrom(type))
                {
                    // For example "2.5" for a float field gives 2.5f; text that does not fit the
                    // type throws.
                    value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }
                else
                {
                    // Types with no text form fail without a log.
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("EventTriggerXMLMaker::FromText() - {0} '{1}' : {2}", type.Name, text, e.Message));
                return false;
            }
            return true;
        }
    }
}
