/*
 * Turns drawing calls into recorded display data. One DisplayIngredients list is created here and
 * shared by the traits and the geometry object, and the draw object hands out both through the
 * WorldDraw members. Each trait setter first stores the value on the base traits and then, while
 * recording is on, appends it to the shared list. As a result, the list holds the property changes
 * in the order the drawable made them. Initialize resets the traits to their defaults with
 * recording off, so the reset adds nothing to the list.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.ExportLayout
{
    /// <summary>
    /// The world draw a source entity draws into when it is turned into database entities: its
    /// geometry becomes entities (GiWorldGeometry) and every property it sets on the traits is
    /// kept as an ingredient, in order, so that the geometry after it gets that property.
    /// </summary>
    internal sealed class GiWorldDraw : WorldDraw
    {
        private DisplayIngredients _ingredients;
        private GiDrawableTraits _traits;
        private GiContext _context;
        private GiWorldGeometry _geometry;
        private ViewportDataCache _viewportCache;
        private Entity _sourceEntity;

        internal GiWorldDraw(Database sourceDb, ViewportDataCache vp)
        {
            _viewportCache = vp;
            // The list must exist before the traits and geometry are built, because both receive
            // this same instance.
            _ingredients = new DisplayIngredients();
            _context = new GiContext(sourceDb);
            // The traits start with recording on, so any property set before Initialize is called
            // is recorded.
            _traits = new GiDrawableTraits(_ingredients);
            // The geometry object gets this draw object, the regeneration context and the field
            // holding the shared list by reference.
            _geometry = new GiWorldGeometry(this, _context, ref _ingredients);
        }

        public override WorldGeometry Geometry { get { return _geometry; } }
        public override SubEntityTraits SubEntityTraits { get { return _traits; } }
        public override Context Context { get { return _context; } }

        internal GiDrawableTraits GiDrawableTraits { get { return _traits; } }
        internal DisplayIngredients Ingredients { get { return _ingredients; } }
        internal ViewportDataCache ViewportCache { get { return _viewportCache; } }

        /// <summary>The entity being drawn (a nested one while it draws).</summary>
        internal Entity SourceEntity
        {
            get { return _sourceEntity; }
            set { _sourceEntity = value; }
        }
    }

    /// <summary>
    /// Traits that record each property set on them as an ingredient. Ids are recorded by name,
    /// so that they can be looked up again in the database the geometry goes to.
    /// </summary>
    internal sealed class GiDrawableTraits : DrawableTraits
    {
        private DisplayIngredients _ingredients;
        /// <summary>
        /// Guards every recording setter. It is false only inside Initialize, so the setters still
        /// update the base traits but append nothing.
        /// </summary>
        private bool _recording;

        internal GiDrawableTraits(DisplayIngredients ingredients)
        {
            _ingredients = ingredients;
            _recording = true;
        }

        /// <summary>Back to the default traits, recording nothing.</summary>
        internal void Initialize()
        {
            // Recording is switched off so that the default values below reach the base traits
            // without being added as ingredients. It is switched back on at the end.
            _recording = false;
            // 256 is the value that the Color setter below treats as ByLayer.
            Color = 256;
            TrueColor = new EntityColor(ColorMethod.ByLayer, 256);
            Layer = ObjectId.Null;
            LineType = ObjectId.Null;
            LineWeight = LineWeight.ByLayer;
            LineTypeScale = 1.0;
            FillType = FillType.FillNever;
            PlotStyleDescriptor = new PlotStyleDescriptor(ObjectId.Null, PlotStyleNameType.PlotStyleNameByLayer);
            _recording = true;
        }

        public override short Color
        {
            get { return base.Color; }
            set
            {
                base.Color = value;
                if (_recording)
                {
                    // For example, 256 becomes ByLayer, 0 becomes ByBlock, and 7 becomes ACI
                    // colour 7.
                    ColorMethod method = value == 256 ? ColorMethod.ByLayer : value == 0 ? ColorMethod.ByBlock : ColorMethod.ByAci;
                    _ingredients.Append(new EntityColor(method, value));
                }
            }
        }

        public override EntityColor TrueColor
        {
            get { return base.TrueColor; }
            set { base.TrueColor = value; if (_recording) { _ingredients.Append(value); } }
        }

        public override ObjectId Layer
        {
            get { return base.Layer; }
            // A null or invalid id records nothing. Setting the layer to ObjectId.Null therefore
            // leaves no ingredient.
            set { base.Layer = value; RecordName(value, ObjectIngredient.IngType.Layer); }
        }

        public override ObjectId LineType
        {
            get { return base.LineType; }
            set { base.LineType = value; RecordName(value, ObjectIngredient.IngType.Linetype); }
        }

        public override LineWeight LineWeight
        {
            get { return base.LineWeight; }
            set { base.LineWeight = value; if (_recording) { _ingredients.Append(value); } }
        }

        public override double LineTypeScale
        {
            get { return base.LineTypeScale; }
            set { base.LineTypeScale = value; if (_recording) { _ingredients.Append(value, ObjectIngredient.IngType.LinetypeScale); } }
        }

        public override PlotStyleDescriptor PlotStyleDescriptor
        {
            get { return base.PlotStyleDescriptor; }
            set
            {
                base.PlotStyleDescriptor = value;
                // Dictionary-default descriptors change only the base traits. By-layer and
                // by-block descriptors, and other types that are not by id, are recorded by their
                // type alone.
                if (!_recording || value.Type == PlotStyleNameType.PlotStyleNameIsDictDefault)
                {
                    return;
                }
                if (value.Type != PlotStyleNameType.PlotStyleNameById)
                {
                    _ingredients.Append(new PlotStyleIndependentDescriptor(value.Type));
                    return;
                }
                // A named style is kept by its name in the plot style dictionary.
                ObjectId styleId = value.PlotStyleNameId;
                // Without a database, the style name cannot be looked up, so nothing is recorded.
                if (styleId.IsNull || styleId.Database == null)
                {
                    return;
                }
                DBDictionary dict = styleId.Database.PlotStyleNameDictionaryId.GetObject(OpenMode.ForRead) as DBDictionary;
                // A style id that is missing from its database's plot style name dictionary is not
                // recorded.
                if (dict != null && dict.Contains(styleId))
                {
                    _ingredients.Append(new PlotStyleIndependentDescriptor(dict.NameAt(styleId)));
                }
            }
        }

        private void RecordName(ObjectId id, ObjectIngredient.IngType type)
        {
            if (!_recording || id.IsNull || !id.IsValid)
            {
                return;
            }
            // The record is opened even if it is erased. Only symbol table records give a name;
            // any other object type records nothing.
            SymbolTableRecord rec = id.GetObject(OpenMode.ForRead, true) as SymbolTableRecord;
            if (rec != null)
            {
                _ingredients.Append(rec.Name, type);
            }
        }
    }
}
