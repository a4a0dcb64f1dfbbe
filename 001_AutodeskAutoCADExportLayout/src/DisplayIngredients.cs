/*
 * Keeps the pieces of one drawn entity in a single list. Each Append overload wraps its argument
 * in an ObjectIngredient and adds it at the end. Enumeration hands the pieces back in that same
 * order, so a reader can apply each property to the geometry that follows it.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// The ingredients of one drawn entity, in the order they were produced: a property applies
    /// to the geometry appended after it.
    /// </summary>
    internal sealed class DisplayIngredients : IEnumerable<ObjectIngredient>
    {
        private List<ObjectIngredient> _list = new List<ObjectIngredient>();

        internal void Append(DBObject geometry) { _list.Add(new ObjectIngredient(geometry)); }
        internal void Append(EntityColor color) { _list.Add(new ObjectIngredient(color)); }
        internal void Append(LineWeight lineWeight) { _list.Add(new ObjectIngredient(lineWeight)); }
        internal void Append(PlotStyleIndependentDescriptor plotStyle) { _list.Add(new ObjectIngredient(plotStyle)); }
        /// <summary>
        /// A name or a number alone doesn't say which property it sets, so the caller passes its
        /// kind as the type argument.
        /// </summary>
        internal void Append(string name, ObjectIngredient.IngType type) { _list.Add(new ObjectIngredient(name, type)); }
        internal void Append(double value, ObjectIngredient.IngType type) { _list.Add(new ObjectIngredient(value, type)); }

        internal int Count { get { return _list.Count; } }

        public IEnumerator<ObjectIngredient> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }
}
