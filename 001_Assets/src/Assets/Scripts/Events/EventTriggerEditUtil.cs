/*
 * Editor-side helpers for building, copying and storing triggers. On first access, ItemTypes scans
 * the loaded assemblies and files each Event, State and Action subclass by type name into three
 * tables, one per EVENTTRIGGERITEM value; FindItemType and CreateItem use these tables to make
 * items by name. The list helpers map a category to one of the trigger's three lists and add,
 * insert, copy, swap, remove or locate items there, mostly returning an index or -1. Save writes a
 * trigger set as XML into a per-episode folder, and LoadFile reads it back through the data reader
 * and the XML maker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;
using System.Reflection;

namespace EventTriggerSystem
{
    public class EventTriggerEditUtil
    {
        /// <summary>
        /// One table per EVENTTRIGGERITEM value in enum order, filled on first use by LoadItemType.
        /// </summary>
        static Dictionary<string, System.Type>[] _ItemTypes = null;
        static bool IsLoadTypes = false;

        public enum EVENTTRIGGERITEM
        {
            Event,
            State,
            Action,
        }

        public static char[] EVENTKIND_SEPERATOR = new char[] { '_', '.' };

        public EventTriggerEditUtil()
        {
            
        }

        public static Dictionary<string, System.Type>[] ItemTypes
        {
            get 
            {  
                if (!IsLoadTypes)
                     LoadItemType();
                return _ItemTypes; 
            }
        }

        public static System.Type FindItemType(EVENTTRIGGERITEM category, string typename)
        {
            Dictionary<string, System.Type> table = ItemTypes[(int)category];

            if (table == null)
                return null;

            // The indexer throws KeyNotFoundException for an unknown name instead of returning
            // null.
            return table[typename];
        }

        private static void LoadItemType()
        {
            _ItemTypes = new Dictionary<string, System.Type>[] 
            {
                new Dictionary<string,System.Type>(),
                new Dictionary<string,System.Type>(),
                new Dictionary<string,System.Type>()
            };

            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly asm in assemblies)
            {
                if (asm.ManifestModule.Name == "Assembly-CSharp.dll")
                {
                    foreach (System.Type _type in asm.GetTypes())
                    {
                        // The checks run in order Event, State, Action, so a type is filed under
                        // the first base it derives from. The bases themselves are not listed, but
                        // abstract intermediate types such as Operation are.
                        if (_type.IsSubclassOf(typeof(Event)))
                        {
                            _ItemTypes[(int)EVENTTRIGGERITEM.Event].Add(_type.Name, _type);
                        }
                        else if (_type.IsSubclassOf(typeof(State)))
                        {
                            _ItemTypes[(int)EVENTTRIGGERITEM.State].Add(_type.Name, _type);
                        }
                        else if (_type.IsSubclassOf(typeof(Action)))
                        {
                            _ItemTypes[(int)EVENTTRIGGERITEM.Action].Add(_type.Name, _type);
                        }
                    }
                }
                else if (asm.ManifestModule.Name == "Assembly-CSharp-firstpass.dll")
                {
                    // This assembly adds only Operation subclasses, filed with the states; Add
                    // throws on a name that is already present.
                    foreach (System.Type _type in asm.GetTypes())
                    {
                        if (_type.IsSubclassOf(typeof(Operation)))
                        {
                            _ItemTypes[(int)EVENTTRIGGERITEM.State].Add(_type.Name, _type);
                        }
                    }
                }
            }

            // Set only after every assembly is scanned; if a scan throws, the flag stays false and
            // the next access rebuilds all the tables.
            IsLoadTypes = true;
        }

        public static List<EventTriggerItem> GetList(EventTrigger trigger, EVENTTRIGGERITEM category)
        {
            switch (category)
            {
                case EVENTTRIGGERITEM.Event:
                    return trigger.EventList;
                case EVENTTRIGGERITEM.State:
                    return trigger.StateList;
                case EVENTTRIGGERITEM.Action:
                    return trigger.ActionList;
                default:
                    return null;
            }
        }

        public static T GetItem<T>(EventTrigger trigger, EVENTTRIGGERITEM category) where T : EventTriggerItem
        {
            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return null;

            // Null entries fail the cast and are skipped; the result is the first entry that is a
            // T, or null.
            foreach (EventTriggerObject item in list)
            {
                T _obj = item as T;
                if (_obj != null)
                {
                    return _obj;
                }
            }

            return null;
        }

        public static EventTriggerItem GetItem(EventTrigger trigger, EVENTTRIGGERITEM category, int SelectIndex)
        {
            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return null;

            if (SelectIndex < 0 || list.Count <= SelectIndex)
                return null;

            return list[SelectIndex];
        }

        public static EventTriggerItem CreateItem(System.Type itemtype)
        {
            // Creation goes by the simple type name only; a result that is not an EventTriggerItem
            // comes back as null.
            EventTriggerItem item = ScriptableObject.CreateInstance(itemtype.Name) as EventTriggerItem;
            return item;
        }

        public static int AddItem(EventTrigger trigger, EVENTTRIGGERITEM category, EventTriggerItem item)
        {
            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return 0;

            // Appending is an insert at Count, which InsertItem turns into Add; a category with no
            // list gives 0, not -1.
            return InsertItem(trigger, category, list.Count, item);
        }

        public static int InsertItem(EventTrigger trigger, EVENTTRIGGERITEM category, int index, EventTriggerItem item)
        {
            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return 0;

            // An index past the end appends instead of throwing, e.g. index 7 on a three-item list
            // adds at 3; a negative index reaches Insert, which throws.
            if (list.Count <= index)
                list.Add(item);
            else
                list.Insert(index, item);

            // IndexOf gives the first match, so an item already present earlier in the list
            // reports that earlier index.
            return list.IndexOf(item);
        }

        public static EventTrigger CopyTrigger(EventTrigger trigger)
        {
            if (trigger == null)
                return null;

            // Only the three item lists are carried over; Name, Enable, TriggerAlways and the
            // event kind stay at their defaults in the new trigger.
            EventTrigger _trigger = ScriptableObject.CreateInstance<EventTrigger>();
            if (_trigger != null)
            {
                foreach (EVENTTRIGGERITEM category in Enum.GetValues(typeof(EVENTTRIGGERITEM)))
                {
                    List<EventTriggerItem> list = GetList(trigger, category);
                    if (list != null)
                    {
                        for (int i = 0, count = list.Count; i < count; ++i)
                        {
                            // Each item is a new instance, so the two triggers do not share items.
                            EventTriggerItem item = CopyItem(list[i]);
                            if (item != null)
                            {
                                EventTriggerEditUtil.AddItem(_trigger, category, item);
                            }
                        }
                    }
                }
            }

            return _trigger;
        }

        public static int GetCount(EventTrigger trigger, EVENTTRIGGERITEM category)
        {
            if (trigger == null)
                return -1;

            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return -1;

            return list.Count;            
        }

        public static int GetIndex(EventTrigger trigger, EVENTTRIGGERITEM category, EventTriggerItem item)
        {
            if (trigger == null)
                return -1;

            if (item == null)
                return -1;

            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return -1;

            return list.IndexOf(item);
        }

        public static EventTriggerItem CopyItem(EventTriggerItem copyitem)
        {
            if (copyitem == null)
                return null;

            EventTriggerItem item = CreateItem(copyitem.GetType());
            // GetFields with no flags returns public fields, inherited ones included, so Parent
            // and NextItem references are copied as-is, reference values are shared rather than
            // cloned, and private fields such as an Operation's operands are not copied.
            foreach (FieldInfo smi in copyitem.GetType().GetFields())
            {
                smi.SetValue(item, smi.GetValue(copyitem));
            }
            return item;
        }

        public static int DeleteItem(EventTrigger trigger, EVENTTRIGGERITEM category, EventTriggerItem item)
        {
            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return -1;

            // The index is read before removal so the caller learns where the item was, or gets -1
            // if it was not in the list.
            int index = GetIndex(trigger, category, item);
            if (list.Remove(item))
                return index;

            return -1;
        }

        public static void ChangeItem(EventTrigger trigger, EVENTTRIGGERITEM category, int CurrentIndex, int ChangeIndex)
        {
            List<EventTriggerItem> list = GetList(trigger, category);
            if (list == null)
                return;

            // Either index out of range leaves the list unchanged; otherwise the two entries swap
            // places.
            if (CurrentIndex < 0 || CurrentIndex >= list.Count)
                return;
            if (ChangeIndex < 0 || ChangeIndex >= list.Count)
                return;

            EventTriggerItem temp = list[CurrentIndex];
            EventTriggerItem changeitem = list[ChangeIndex];

            list[CurrentIndex] = changeitem;
            list[ChangeIndex] = temp;
        }

        public static void CleanList(EventTrigger trigger, EVENTTRIGGERITEM category)
        {
            List<EventTriggerItem> list = GetList(trigger, category);

            // Removes every null entry from the category's list.
            list.RemoveAll(CleanListFunc);
        }

        static bool CleanListFunc(EventTriggerObject item)
        {
            if (item == null)
                return true;

            return false;
        }

        public static bool SaveEventInfo(Dictionary<int, EventTriggerManager.clEventEpisodeInfo> dicEpisodeCount)
        {
            string AssetPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
            string FileName = string.Format("{0}/ndt/eventinfo.ndt", AssetPath);

            try
            {
                // Builds a tab-separated table with a field-name header and then one row per
                // episode; key 3 with count 12 and act 2 gives the row 3, 12, 2 joined by tabs.
                // Any failure is logged and returned as false.
                StringBuilder t = new StringBuilder();

                t.AppendFormat("[FiledNames]\r\n");
                t.AppendFormat("episode\teventcount\tact\r\n\r\n");

                t.AppendFormat("[Table]\r\n");

                foreach (KeyValuePair<int, EventTriggerManager.clEventEpisodeInfo> item in dicEpisodeCount)
                {
                    t.AppendFormat("{0}\t{1}\t{2}\r\n", item.Key, item.Value.EpisodeCount, item.Value.ActNumber);
                }

                File.WriteAllText(FileName, t.ToString());
            }
            catch (Exception e)
            {
                Debug.LogError(string.Format("SaveEventInfo Error - {0}", e.Message));
                return false;
            }

            return true;
        }

        public static bool Save(EventTriggerGroup info, EventTrigger[] triggers)
        {
            Debug.LogWarning(string.Format("Save - EventKind {0}", info.EventKind));
            // An empty kind string stops the save before any folder or file is touched.
            if (info.EventKind == string.Empty)
                return false;

            string AssetPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
            // Episode 3 and event 7 give ndt/event/ep_03/ep_03.007.xml under the asset root, with
            // the episode padded to two digits and the event to three.
            string filedir = string.Format("{0}/ndt/event/ep_{1:00}", AssetPath, info.EpisodeNumber);

            if (!Directory.Exists(filedir))
            {
                Directory.CreateDirectory(filedir);
            }

            string filename = string.Format("{0}/ep_{1:00}.{2:000}.xml", filedir, info.EpisodeNumber, info.EventNumber);
            // Any existing file is removed and an empty one is created before the XML maker writes
            // into it.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            File.Create(filename).Close();

            EventTriggerXMLMaker maker = new EventTriggerXMLMaker();
            maker.Write(filename, triggers);

            return true;
        }

        public static EventTrigger[] LoadFile(EventKind eventkind)
        {
            string AssetPath = TsBundle.Option.GetRootPathWithoutProtocol(TsBundle.Protocol.FILE);
            // Uses the same ep_NN/ep_NN.NNN.xml naming as Save, taken from the event kind.
            string filename = string.Format("{0}ndt/event/ep_{1:00}/ep_{2:00}.{3:000}.xml", 
                                            AssetPath, 
                                            eventkind.Episode, 
                                            eventkind.Episode, 
                                            eventkind.EventNumber);

            string filecontent = string.Empty;
	        // Reads through the data reader with file name encryption turned on; an empty result
	        // counts as no file and returns null.
	        filecontent = new ValtaNix.NDataReader(){UseFileNameEncryption = true}.GetFileString(filename);

            if (filecontent == string.Empty)
            {
                return null;
            }

            EventTriggerXMLMaker maker = new EventTriggerXMLMaker();
            return maker.ReadText(filecontent);
        }

        /// <summary>
        /// Parses trigger XML that is already in memory, without the file reader.
        /// </summary>
        public static EventTrigger[] LoadText(string text)
        {
            EventTriggerXMLMaker maker = new EventTriggerXMLMaker();
            return maker.ReadText(text);
        }
    }
}
