/*
 * Builds and caches display lists of enum values for data binding. The string indexer turns a
 * "TypeName" or "TypeName:AssemblyName" key into a Type and passes it to GetEnumeratedType. That
 * method fills mEnums the first time each type is asked for, pairing each value's
 * converter-produced text with the value itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Autodesk.AutoCAD.Windows.Data
{
    [DefaultMember("Item")]
    public class LineWeightCollection : EnumItemCollection
    {
        unsafe internal LineWeightCollection(AcDiObservableEnumCollection* pImp) : base(pImp) { }
    }
}

namespace Autodesk.AutoCAD.Windows.Data
{
    internal class EnumeratedTypes : ILookup<IList<NewDataItem>>
    {
        /// <summary>
        /// Holds one entry per enum type already looked up, so later requests skip reflection.
        /// </summary>
        public readonly Dictionary<Type, IList<NewDataItem>> mEnums = new Dictionary<Type, IList<NewDataItem>>();

        public virtual IList<NewDataItem> this[string type]
        {
            get
            {
                // The key is "TypeName" or "TypeName:AssemblyName"; for example "Color:MyLib"
                // becomes "Color,MyLib" before being passed to Type.GetType.
                string[] typeAlias = type.Split(':');
                string assemblyQualifiedName = "";
                // Only the first two parts of the split are used, so in "A:B:C" the "C" is
                // ignored.
                if (typeAlias.Length > 1)
                {
                    assemblyQualifiedName = ',' + typeAlias[1];
                }
                assemblyQualifiedName = typeAlias[0] + assemblyQualifiedName;
                // When the name does not resolve, Type.GetType returns null, and the TryGetValue
                // call in GetEnumeratedType then throws ArgumentNullException.
                IList<NewDataItem> newDataItemList = this.GetEnumeratedType(System.Type.GetType(assemblyQualifiedName));
                GC.KeepAlive(this);
                return newDataItemList;
            }
        }

        public IList<NewDataItem> GetEnumeratedType(System.Type type)
        {
            IList<NewDataItem> ret = null;
            // On a miss, Enum.GetValues throws if the type is not an enum. The cache stores a
            // read-only wrapper, which later calls for the same type return.
            if (!mEnums.TryGetValue(type, out ret))
            {
                Array values = Enum.GetValues(type);
                var list = new List<NewDataItem>(values.Length);
                TypeConverter tc = TypeDescriptor.GetConverter(type);
                foreach (var val in values)
                {
                    list.Add(new NewDataItem(tc.ConvertToString(val), val));
                }
                mEnums.Add(type, list.AsReadOnly());
                ret = list;
            }
            return ret;
        }
    }
}
