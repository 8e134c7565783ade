// Stand-in for the report dictionary of Stimulsoft Reports (Stimulsoft.Report.Dictionary: StiDictionary,
// StiBusinessObject and their collections, StiData). It keeps the registered data and builds the business
// object tree from the public properties of the registered objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Stimulsoft.Base;

namespace Stimulsoft.Report.Dictionary
{
    /// <summary>A named piece of data registered with a report.</summary>
    public class StiData
    {
        public StiData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }

    public class StiDataCollection : Collection<StiData>
    {
    }

    /// <summary>A business object: a registered object or one of its properties, with its own key.</summary>
    public class StiBusinessObject
    {
        public StiBusinessObject(string name)
        {
            Name = name;
            Guid = StiGuidUtils.NewGuid();
            BusinessObjects = new StiBusinessObjectsCollection();
        }

        public string Name { get; }
        public string Guid { get; set; }
        public StiBusinessObjectsCollection BusinessObjects { get; }
    }

    public class StiBusinessObjectsCollection : Collection<StiBusinessObject>
    {
        /// <summary>The business object of that name, or null.</summary>
        public StiBusinessObject this[string name]
        {
            get { return this.FirstOrDefault(b => b.Name == name); }
        }
    }

    public class StiDictionary
    {
        public StiDictionary(StiReport report)
        {
            Report = report;
            DataStore = new StiDataCollection();
            BusinessObjects = new StiBusinessObjectsCollection();
        }

        internal StiReport Report { get; }

        /// <summary>Data the dictionary holds.</summary>
        public StiDataCollection DataStore { get; }

        public StiBusinessObjectsCollection BusinessObjects { get; }

        /// <summary>
        /// Builds a business object for each object registered with the report that has none yet, with a child for each
        /// public property that holds a class or a list, down to <paramref name="maxLevel"/> levels.
        /// </summary>
        public void SynchronizeBusinessObjects(int maxLevel)
        {
            foreach (StiData data in Report.BusinessObjectsStore)
            {
                if (BusinessObjects[data.Name] != null) continue;
                Type type = data.Value == null ? typeof(object) : data.Value.GetType();
                var business = new StiBusinessObject(data.Name);
                AddChildren(business, type, maxLevel - 1);
                BusinessObjects.Add(business);
            }
        }

        private static void AddChildren(StiBusinessObject parent, Type type, int levels)
        {
            if (levels <= 0) return;
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0) continue;
                Type childType = ItemType(property.PropertyType);
                if (childType == null) continue;
                var child = new StiBusinessObject(property.Name);
                AddChildren(child, childType, levels - 1);
                parent.BusinessObjects.Add(child);
            }
        }

        // The type a business object of this property stands for: the item type of a list, the class
        // itself, or null for plain values.
        private static Type ItemType(Type type)
        {
            if (type == typeof(string) || type.IsPrimitive || type.IsEnum || type.IsValueType) return null;
            if (typeof(IEnumerable).IsAssignableFrom(type))
            {
                Type enumerable = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                    ? type
                    : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
                return enumerable == null ? typeof(object) : enumerable.GetGenericArguments()[0];
            }
            return type;
        }
    }
}
