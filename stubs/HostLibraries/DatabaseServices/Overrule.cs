// Stand-in for the host database's overrules (part 001 puts one on the classes of objects it must
// erase): the register of overrules by runtime class, the switch that turns overruling on, and the
// object overrule whose Erase erases the object.
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    public abstract class Overrule : RXObject
    {
        private static readonly Dictionary<RXClass, List<Overrule>> s_overrules = new Dictionary<RXClass, List<Overrule>>();

        protected Overrule() { }

        /// <summary>Whether the registered overrules take part (OVERRULING).</summary>
        public static bool Overruling { get; set; }

        public static void AddOverrule(RXClass targetClass, Overrule overrule, bool addAtLast)
        {
            if (!s_overrules.TryGetValue(targetClass, out List<Overrule> list)) s_overrules[targetClass] = list = new List<Overrule>();
            if (list.Contains(overrule)) throw new Exception(ErrorStatus.DuplicateKey);
            if (addAtLast) list.Add(overrule); else list.Insert(0, overrule);
        }

        public static void RemoveOverrule(RXClass targetClass, Overrule overrule)
        {
            if (s_overrules.TryGetValue(targetClass, out List<Overrule> list)) list.Remove(overrule);
        }

        /// <summary>The overrules of a class that apply now, first the one asked first.</summary>
        public static IList<Overrule> GetOverrules(RXClass targetClass) =>
            Overruling && s_overrules.TryGetValue(targetClass, out List<Overrule> list) ? list.AsReadOnly() : (IList<Overrule>)new Overrule[0];
    }
}

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class ObjectOverrule : Runtime.Overrule
    {
        protected ObjectOverrule() { }

        /// <summary>The object's own erase (an overrule that doesn't call it keeps the object).</summary>
        public virtual void Erase(DBObject dbObject, bool erasing) => dbObject.Erase(erasing);
    }
}
