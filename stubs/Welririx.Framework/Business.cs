// Stands in for the Welririx framework (Welririx.Core.Business), which can't be had:
// business components over one small in-memory record store, loaded from the web
// application's seed data file (App_Data/Billing.xml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    public class CompList
    {
        private readonly List<KeyValuePair<string, IComponent>> m_Components = new List<KeyValuePair<string, IComponent>>();

        public void Add(IComponent p_objComponent, string p_strID)
        {
            m_Components.RemoveAll(p => p.Key == p_strID);
            m_Components.Add(new KeyValuePair<string, IComponent>(p_strID, p_objComponent));
        }

        public IComponent GetByID(string p_strID) => m_Components.Where(p => p.Key == p_strID).Select(p => p.Value).FirstOrDefault();

        internal string FirstID => m_Components.Count > 0 ? m_Components[0].Key : null;
    }//CompList

    // The records of every table, by table name; key field "Key".
    public static class RecordStore
    {
        private static Dictionary<string, List<Dictionary<string, object>>> s_Tables;
        private static readonly object s_Lock = new object();

        // (Re)loads the store from a seed data file: one element a record, its name the table.
        public static void Load(string p_strFile)
        {
            lock (s_Lock)
            {
                s_Tables = new Dictionary<string, List<Dictionary<string, object>>>();
                foreach (XElement l_objElement in XDocument.Load(p_strFile).Root.Elements())
                {
                    Table(l_objElement.Name.LocalName).Add(l_objElement.Attributes().ToDictionary(a => a.Name.LocalName, a => (object)a.Value));
                }
            }
        }

        internal static List<Dictionary<string, object>> Table(string p_strTable)
        {
            lock (s_Lock)
            {
                if (s_Tables == null)
                {
                    Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data", "Billing.xml"));
                }
                List<Dictionary<string, object>> l_objTable;
                if (!s_Tables.TryGetValue(p_strTable, out l_objTable))
                {
                    s_Tables[p_strTable] = l_objTable = new List<Dictionary<string, object>>();
                }
                return l_objTable;
            }
        }

        internal static List<Dictionary<string, object>> Records(string p_strTable)
        {
            lock (s_Lock)
            {
                return Table(p_strTable).ToList();
            }
        }

        internal static Dictionary<string, object> Find(string p_strTable, Func<Dictionary<string, object>, bool> p_objMatch)
        {
            lock (s_Lock)
            {
                return Table(p_strTable).FirstOrDefault(p_objMatch);
            }
        }

        internal static Dictionary<string, object> Find(string p_strTable, int p_intKey) => Find(p_strTable, r => Converter.CastToInt(r["Key"]) == p_intKey);

        // Stores a record: a new one gets a key above all others and above 1.
        internal static int Save(string p_strTable, Dictionary<string, object> p_objRecord, bool p_bNew)
        {
            lock (s_Lock)
            {
                List<Dictionary<string, object>> l_objTable = Table(p_strTable);
                if (p_bNew)
                {
                    p_objRecord["Key"] = l_objTable.Select(r => Converter.CastToInt(r["Key"])).Concat(new[] { 1 }).Max() + 1;
                    l_objTable.Add(new Dictionary<string, object>(p_objRecord));
                }
                else
                {
                    l_objTable[l_objTable.IndexOf(Find(p_strTable, Converter.CastToInt(p_objRecord["Key"])))] = new Dictionary<string, object>(p_objRecord);
                }
                return Converter.CastToInt(p_objRecord["Key"]);
            }
        }

        internal static bool Delete(string p_strTable, int p_intKey)
        {
            lock (s_Lock)
            {
                return Table(p_strTable).Remove(Find(p_strTable, p_intKey));
            }
        }
    }//RecordStore

    // A business component: one record of the table that its class names.
    public abstract class BusinessComponent : IComponent
    {
        private Dictionary<string, object> m_Record = new Dictionary<string, object>();
        private readonly Dictionary<string, BusinessComponent> m_Children = new Dictionary<string, BusinessComponent>();
        private int m_LoadedKey;

        protected string Table => GetType().Name;

        protected int Key
        {
            get { return Converter.CastToInt(Value("Key")); }
            set { m_Record["Key"] = value; }
        }

        protected object Value(string p_strField)
        {
            object l_objValue;
            return m_Record.TryGetValue(p_strField, out l_objValue) ? l_objValue : null;
        }

        protected string Text(string p_strField) => Converter.CastToString(Value(p_strField));

        protected double Number(string p_strField) => Converter.CastToDouble(Value(p_strField));

        protected DateTime Date(string p_strField)
        {
            object l_objValue = Value(p_strField);
            if (l_objValue is DateTime)
            {
                return (DateTime)l_objValue;
            }
            return Text(p_strField).Length == 0 ? NullDefault.DateTimeDefault : DateTime.Parse(Text(p_strField), CultureInfo.InvariantCulture);
        }

        protected bool Flag(string p_strField) => string.Equals(Text(p_strField), bool.TrueString, StringComparison.OrdinalIgnoreCase);

        protected void Set(string p_strField, object p_objValue)
        {
            m_Record[p_strField] = p_objValue;
        }

        // The component that the field p_strName + "Key" points at; loaded again when its key changes.
        protected T Child<T>(string p_strName) where T : BusinessComponent, new()
        {
            BusinessComponent l_objChild;
            if (!m_Children.TryGetValue(p_strName, out l_objChild))
            {
                l_objChild = new T();
                l_objChild.Key = Converter.CastToInt(Value(p_strName + "Key"));
                m_Children[p_strName] = l_objChild;
            }
            if (l_objChild.Key != l_objChild.m_LoadedKey)
            {
                l_objChild.LoadByKey();
            }
            return (T)l_objChild;
        }

        public Result LoadByKey()
        {
            Dictionary<string, object> l_objRecord = RecordStore.Find(Table, Key);
            Fill(l_objRecord ?? new Dictionary<string, object> { { "Key", Key } });
            return l_objRecord != null ? Result.Success : Result.NoDataFound;
        }

        public Result Add() => Save(true);

        public Result Update()
        {
            if (RecordStore.Find(Table, Key) == null)
            {
                return new Result(this, 1L, ResultSeverity.Error, Table + " " + Key + " is not stored.");
            }
            return Save(false);
        }

        public Result Delete() => RecordStore.Delete(Table, Key) ? Result.Success : new Result(this, 1L, ResultSeverity.Error, Table + " " + Key + " is not stored.");

        public Result CopyFrom(IComponent p_objSource)
        {
            Fill(((BusinessComponent)p_objSource).m_Record);
            return Result.Success;
        }

        internal void Fill(Dictionary<string, object> p_objRecord)
        {
            m_Record = new Dictionary<string, object>(p_objRecord);
            m_Children.Clear();
            m_LoadedKey = Key;
        }

        private Result Save(bool p_bNew)
        {
            foreach (KeyValuePair<string, BusinessComponent> l_objChild in m_Children)
            {
                m_Record[l_objChild.Key + "Key"] = l_objChild.Value.Key;
            }
            m_LoadedKey = Key = RecordStore.Save(Table, m_Record, p_bNew);
            return Result.Success;
        }

        // Walks a property path ("Contact.Identity.LastName") from a component.
        internal static object GetPath(object p_objSource, string p_strPath)
        {
            foreach (string l_strName in p_strPath.Split('.'))
            {
                System.Reflection.PropertyInfo l_objProperty = p_objSource == null ? null : p_objSource.GetType().GetProperty(l_strName);
                p_objSource = l_objProperty == null ? null : l_objProperty.GetValue(p_objSource, null);
            }
            return p_objSource;
        }

        internal static void SetPath(object p_objSource, string p_strPath, object p_objValue)
        {
            int l_intDot = p_strPath.LastIndexOf('.');
            object l_objOwner = l_intDot < 0 ? p_objSource : GetPath(p_objSource, p_strPath.Substring(0, l_intDot));
            System.Reflection.PropertyInfo l_objProperty = l_objOwner == null ? null : l_objOwner.GetType().GetProperty(p_strPath.Substring(l_intDot + 1));
            if (l_objProperty == null || !l_objProperty.CanWrite)
            {
                return;
            }
            Type l_objType = l_objProperty.PropertyType;
            object l_objValue = l_objType == typeof(int) ? Converter.CastToInt(p_objValue)
                : l_objType == typeof(long) ? Converter.CastToLong(p_objValue)
                : l_objType == typeof(double) ? Converter.CastToDouble(p_objValue)
                : l_objType == typeof(string) ? Converter.CastToString(p_objValue) : p_objValue;
            l_objProperty.SetValue(l_objOwner, l_objValue, null);
        }
    }//BusinessComponent

    public abstract class BusinessCollection : IComponent, IEnumerable
    {
        protected List<BusinessComponent> m_Items = new List<BusinessComponent>();

        protected BusinessCollection()
        {
            MaxCollectionRecords = int.MaxValue;
        }

        public int MaxCollectionRecords { get; set; }

        public int Count => m_Items.Count;

        public IComponent this[int p_intIndex] => m_Items[p_intIndex];

        public IEnumerator GetEnumerator() => m_Items.GetEnumerator();

        public abstract Result Load(DBOperativeCollection p_objOperatives);
    }//BusinessCollection

    public class BusinessCollection<T> : BusinessCollection where T : BusinessComponent, new()
    {
        public override Result Load(DBOperativeCollection p_objOperatives) => LoadWhere(c => p_objOperatives.All(o => o.Matches(c)));

        // Loads the records of T that match; a success with IsNoDataFound when none does.
        protected Result LoadWhere(Func<T, bool> p_objMatch)
        {
            m_Items = RecordStore.Records(typeof(T).Name).Select(r => { T l_objItem = new T(); l_objItem.Fill(r); return l_objItem; })
                .Where(p_objMatch).Take(MaxCollectionRecords).Cast<BusinessComponent>().ToList();
            return m_Items.Count > 0 ? Result.Success : Result.NoDataFound;
        }
    }//BusinessCollection
}
