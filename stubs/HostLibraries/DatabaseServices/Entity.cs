// Stand-in for the host database's entity base class: the graphical properties every entity has
// (layer, colour, linetype, lineweight, transparency, visibility …), its extents (measured from what
// it draws), transformation and explosion.
using System;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum LineWeight
    {
        ByLineWeightDefault = -3, ByBlock = -2, ByLayer = -1, LineWeight000 = 0, LineWeight005 = 5, LineWeight009 = 9, LineWeight013 = 13,
        LineWeight015 = 15, LineWeight018 = 18, LineWeight020 = 20, LineWeight025 = 25, LineWeight030 = 30, LineWeight035 = 35, LineWeight040 = 40,
        LineWeight050 = 50, LineWeight053 = 53, LineWeight060 = 60, LineWeight070 = 70, LineWeight080 = 80, LineWeight090 = 90, LineWeight100 = 100,
        LineWeight106 = 106, LineWeight120 = 120, LineWeight140 = 140, LineWeight158 = 158, LineWeight200 = 200, LineWeight211 = 211,
    }

    public enum Visibility { Visible = 0, Invisible = 1 }

    [Wrapper("AcDbEntity")]
    public abstract class Entity : DBObject
    {
        private ObjectId m_layerId, m_linetypeId, m_materialId;
        private PlotStyleDescriptor m_plotStyle;
        private Color m_color = Color.FromColorIndex(ColorMethod.ByLayer, 256);
        private double m_linetypeScale = 1;
        private LineWeight m_lineWeight = LineWeight.ByLayer;
        private Transparency m_transparency;
        private bool m_visible = true;
        private bool m_castShadows = true, m_receiveShadows = true;

        protected Entity() { }
        protected internal Entity(IntPtr unmanagedPointer, bool autoDelete) : base(unmanagedPointer, autoDelete) { }

        /// <summary>The database whose tables resolve names: the entity's own, else the working one.</summary>
        internal Database NameDatabase => Database ?? HostApplicationServices.WorkingDatabase;

        public ObjectId BlockId => OwnerId;
        public string BlockName => OwnerId.Target is BlockTableRecord b ? b.Name : "";

        public ObjectId LayerId { get => m_layerId; set => m_layerId = value; }
        public string Layer
        {
            get => m_layerId.Target is SymbolTableRecord r ? r.Name : "";
            set => m_layerId = Lookup(NameDatabase?.LayerTableId ?? ObjectId.Null, value);
        }

        public ObjectId LinetypeId { get => m_linetypeId; set => m_linetypeId = value; }
        public string Linetype
        {
            get => m_linetypeId.Target is SymbolTableRecord r ? r.Name : "";
            set => m_linetypeId = Lookup(NameDatabase?.LinetypeTableId ?? ObjectId.Null, value);
        }

        private static ObjectId Lookup(ObjectId tableId, string name)
        {
            if (tableId.Target is SymbolTable t && t.Has(name)) return t[name];
            throw new Runtime.Exception(ErrorStatus.KeyNotFound, name);
        }

        public Color Color { get => m_color; set => m_color = value ?? Color.FromColorIndex(ColorMethod.ByLayer, 256); }
        public int ColorIndex { get => m_color.ColorIndex; set => m_color = Color.FromColorIndex(value == 256 ? ColorMethod.ByLayer : value == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci, (short)value); }
        public EntityColor EntityColor => m_color.EntityColor;
        public double LinetypeScale { get => m_linetypeScale; set => m_linetypeScale = value; }
        public LineWeight LineWeight { get => m_lineWeight; set => m_lineWeight = value; }
        public Transparency Transparency { get => m_transparency; set => m_transparency = value; }
        public bool Visible { get => m_visible; set => m_visible = value; }
        public PlotStyleDescriptor PlotStyleNameId { get => m_plotStyle; set => m_plotStyle = value; }
        public string PlotStyleName
        {
            get
            {
                switch (m_plotStyle.Type)
                {
                    case PlotStyleNameType.PlotStyleNameByLayer: return "ByLayer";
                    case PlotStyleNameType.PlotStyleNameByBlock: return "ByBlock";
                    case PlotStyleNameType.PlotStyleNameIsDictDefault: return "Normal";
                }
                return m_plotStyle.PlotStyleNameId.Target is DBObject o && o.OwnerId.Target is DBDictionary d ? d.NameAt(m_plotStyle.PlotStyleNameId) : "";
            }
            set
            {
                Database db = NameDatabase;
                if (string.Equals(value, "ByLayer", StringComparison.OrdinalIgnoreCase)) m_plotStyle = new PlotStyleDescriptor(ObjectId.Null, PlotStyleNameType.PlotStyleNameByLayer);
                else if (string.Equals(value, "ByBlock", StringComparison.OrdinalIgnoreCase)) m_plotStyle = new PlotStyleDescriptor(ObjectId.Null, PlotStyleNameType.PlotStyleNameByBlock);
                else if (db != null && db.PlotStyleNameDictionaryId.Target is DBDictionary d && d.Contains(value)) m_plotStyle = new PlotStyleDescriptor(d.GetAt(value), PlotStyleNameType.PlotStyleNameById);
                else throw new Runtime.Exception(ErrorStatus.KeyNotFound, value);
            }
        }
        public ObjectId MaterialId { get => m_materialId; set => m_materialId = value; }
        public bool CastShadows { get => m_castShadows; set => m_castShadows = value; }
        public bool ReceiveShadows { get => m_receiveShadows; set => m_receiveShadows = value; }
        public virtual bool IsPlanar => true;

        /// <summary>Takes the current layer, colour, linetype … of a database.</summary>
        public void SetDatabaseDefaults() => SetDatabaseDefaults(NameDatabase);
        public void SetDatabaseDefaults(Database db)
        {
            if (db == null) return;
            m_layerId = db.Clayer.IsNull ? db.LayerZero : db.Clayer;
            m_linetypeId = db.Celtype.IsNull ? db.ByLayerLinetype : db.Celtype;
            m_color = db.Cecolor;
            m_lineWeight = db.Celweight;
            m_linetypeScale = db.Celtscale;
            m_plotStyle = db.PlotStyleNameId;
        }

        internal void SetDefaultsIfUnset(Database db)
        {
            if (m_layerId.IsNull || m_layerId.Database != db) m_layerId = db.Clayer.IsNull ? db.LayerZero : db.Clayer;
            if (m_linetypeId.IsNull || m_linetypeId.Database != db) m_linetypeId = db.ByLayerLinetype;
        }

        /// <summary>The box around what the entity draws.</summary>
        public virtual Extents3d GeometricExtents
        {
            get
            {
                var collector = new ExtentsWorldDraw();
                WorldDraw(collector);
                if (!collector.HasExtents) throw new Runtime.Exception(ErrorStatus.InvalidInput, "Entity has no extents");
                return collector.Extents;
            }
        }

        public Extents3d? Bounds
        {
            get { var c = new ExtentsWorldDraw(); WorldDraw(c); return c.HasExtents ? c.Extents : (Extents3d?)null; }
        }

        public virtual void TransformBy(Matrix3d transform) => throw new Runtime.Exception(ErrorStatus.NotApplicable, GetType().Name + " cannot be transformed");

        public virtual Entity GetTransformedCopy(Matrix3d transform)
        {
            var copy = (Entity)Clone();
            copy.TransformBy(transform);
            return copy;
        }

        public void Explode(DBObjectCollection entitySet)
        {
            foreach (Entity e in SubExplode()) entitySet.Add(e);
        }

        /// <summary>The simpler entities this one breaks into.</summary>
        internal virtual System.Collections.Generic.IEnumerable<Entity> SubExplode() => throw new Runtime.Exception(ErrorStatus.NotApplicable, GetType().Name + " cannot be exploded");

        /// <summary>Copies the common properties onto a piece made from this entity.</summary>
        internal T Piece<T>(T e) where T : Entity
        {
            e.m_layerId = m_layerId; e.m_linetypeId = m_linetypeId; e.m_color = m_color; e.m_linetypeScale = m_linetypeScale;
            e.m_lineWeight = m_lineWeight; e.m_transparency = m_transparency; e.m_visible = m_visible; e.m_plotStyle = m_plotStyle;
            return e;
        }

        protected internal override int SubSetAttributes(DrawableTraits traits)
        {
            if (traits != null)
            {
                traits.Color = m_color.ColorIndex;
                if (m_color.IsByColor) traits.TrueColor = m_color.EntityColor;
                traits.Layer = m_layerId;
                traits.LineType = m_linetypeId;
                traits.LineWeight = m_lineWeight;
                traits.LineTypeScale = m_linetypeScale;
                traits.Transparency = m_transparency;
                traits.PlotStyleDescriptor = m_plotStyle;
            }
            return (int)DrawableAttributes.IsAnEntity;
        }

        /// <summary>
        /// List does nothing in this stub, whereas AutoCAD's Entity.List prints the entity's data
        /// to the command line as the LIST command does.
        /// </summary>
        public void List() { }
        /// <summary>
        /// RecordGraphicsModified is empty here and ignores its argument; in AutoCAD it records
        /// that the entity's graphics changed so that they are regenerated.
        /// </summary>
        public void RecordGraphicsModified(bool setModified) { }
        /// <summary>
        /// Draw is empty in this stub; in AutoCAD it asks the display to draw the entity.
        /// </summary>
        public void Draw() { }
    }

    /// <summary>A collection of objects (explode results, transaction contents …).</summary>
    public class DBObjectCollection : System.Collections.ObjectModel.Collection<DBObject>, IDisposable
    {
        public DBObjectCollection() { }
        public void Dispose() { }
    }
}
