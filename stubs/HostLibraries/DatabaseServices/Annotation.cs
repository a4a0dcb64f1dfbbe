// Stand-in for the host database's object contexts: annotation scales (kept as SCALE objects in the
// drawing's scale-list dictionary), their collection and manager, and the contexts an annotative
// object carries.
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public abstract class ObjectContext : RXObject
    {
        public abstract string Name { get; set; }
        public virtual string CollectionName => AnnotationScale.CollectionNameValue;
        public abstract IntPtr UniqueIdentifier { get; }
    }

    /// <summary>A scale: paper units to drawing units. Bound to its SCALE object once it is in a drawing.</summary>
    [Wrapper("AcDbAnnotationScale")]
    public class AnnotationScale : ObjectContext
    {
        internal const string CollectionNameValue = "ACDB_ANNOTATIONSCALES";
        private string m_name = "";
        private double m_paper = 1, m_drawing = 1;
        internal ObjectId RecordId { get; set; }

        public AnnotationScale() { }
        internal AnnotationScale(ObjectId recordId) { RecordId = recordId; }

        private ScaleRecord Record => RecordId.Target as ScaleRecord;

        public override string Name { get => Record?.Name ?? m_name; set { if (Record != null) { Record.Touch(); Record.Name = value; } else m_name = value; } }
        public double PaperUnits { get => Record?.PaperUnits ?? m_paper; set { if (Record != null) { Record.Touch(); Record.PaperUnits = value; } else m_paper = value; } }
        public double DrawingUnits { get => Record?.DrawingUnits ?? m_drawing; set { if (Record != null) { Record.Touch(); Record.DrawingUnits = value; } else m_drawing = value; } }
        public double Scale => DrawingUnits == 0 ? 0 : PaperUnits / DrawingUnits;
        public bool IsTemporaryScale => Record?.IsTemporary ?? false;
        public override IntPtr UniqueIdentifier => RecordId.OldIdPtr;
        public override bool Equals(object obj) => obj is AnnotationScale o && (RecordId.IsNull ? ReferenceEquals(this, o) : RecordId == o.RecordId);
        public override int GetHashCode() => RecordId.GetHashCode();
        public override object Clone() => new AnnotationScale { m_name = Name, m_paper = PaperUnits, m_drawing = DrawingUnits };
    }

    /// <summary>The contexts of one kind a drawing has (for annotation scales: its scale list).</summary>
    public sealed class ObjectContextCollection : RXObject, IEnumerable<ObjectContext>, IEnumerable
    {
        private readonly Database m_db;
        internal ObjectContextCollection(Database db) { m_db = db; }

        public string Name => AnnotationScale.CollectionNameValue;
        private DBDictionary Dict => m_db.Header.ScaleListDictionaryId.Target as DBDictionary;

        public ObjectContext GetContext(string name)
        {
            foreach (DBDictionaryEntry e in Dict)
                if (e.Value.Target is ScaleRecord r && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) return new AnnotationScale(e.Value);
            return null;
        }

        public bool HasContext(string name) => GetContext(name) != null;

        public void AddContext(ObjectContext context)
        {
            var scale = context as AnnotationScale ?? throw new Runtime.Exception(ErrorStatus.WrongObjectType);
            if (HasContext(scale.Name)) throw new Runtime.Exception(ErrorStatus.DuplicateKey, scale.Name);
            var rec = new ScaleRecord { Name = scale.Name, PaperUnits = scale.PaperUnits, DrawingUnits = scale.DrawingUnits };
            int i = Dict.Count;
            while (Dict.Contains("A" + i)) i++;
            scale.RecordId = Dict.SetAt("A" + i, rec);
        }

        public void RemoveContext(string name)
        {
            var scale = GetContext(name) as AnnotationScale ?? throw new Runtime.Exception(ErrorStatus.KeyNotFound, name);
            if (scale.RecordId == m_db.Header.Cannoscale) throw new Runtime.Exception(ErrorStatus.InvalidInput, "The current scale cannot be removed");
            scale.RecordId.Target.Erase();
        }

        public ObjectContext CurrentContext
        {
            get => m_db.Cannoscale;
            set => m_db.Cannoscale = value as AnnotationScale;
        }

        public IEnumerator<ObjectContext> GetEnumerator()
        {
            foreach (DBDictionaryEntry e in Dict) if (e.Value.Target is ScaleRecord) yield return new AnnotationScale(e.Value);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ObjectContextManager : RXObject
    {
        private readonly Database m_db;
        internal ObjectContextManager(Database db) { m_db = db; }

        public ObjectContextCollection GetContextCollection(string collectionName) =>
            collectionName == AnnotationScale.CollectionNameValue ? new ObjectContextCollection(m_db) : null;
    }

    public sealed partial class Database
    {
        public ObjectContextManager ObjectContextManager => new ObjectContextManager(this);

        /// <summary>The current annotation scale (CANNOSCALE).</summary>
        public AnnotationScale Cannoscale
        {
            get => Header.Cannoscale.Target is ScaleRecord ? new AnnotationScale(Header.Cannoscale) : null;
            set
            {
                if (value == null || value.RecordId.IsNull || value.RecordId.Database != this) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Scale is not in this drawing");
                Header.Cannoscale = value.RecordId;
            }
        }
    }
}
