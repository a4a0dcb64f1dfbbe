/*
 * Wraps one piece of drawn output: either a database object or one property value (color, layer,
 * linetype, lineweight, plot style, text style or linetype scale), tagged by IngType. Each
 * constructor sets the tag together with the stored value. Each typed getter checks the tag before
 * casting and throws WrongObjectType when asked for the wrong kind. SetPropertyAsCurrent turns a
 * property ingredient into the matching current setting of a database, resolving names through
 * that database's tables. PlotStyleIndependentDescriptor carries a plot style as a name or a kind,
 * without an id tied to a database.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.ExportLayout
{
	internal sealed class ObjectIngredient
	{
		/// <summary>
		/// Values are explicit; _dataType alone decides which getter is allowed, so the tag and the
		/// stored object must always be set together.
		/// </summary>
		internal enum IngType
		{
			Geometry = 0,
			Color = 1,
			Layer = 2,
			Linetype = 3,
			LineWeight = 4,
			PlotStyle = 5,
			TextStyle = 6,
            LinetypeScale = 7,
		}

		private IngType _dataType;
		/// <summary>
		/// Typed as object, so value types are stored boxed, and the getters must unbox to the
		/// exact stored type.
		/// </summary>
		private object _ing;

		internal ObjectIngredient(DBObject dbobj)
		{
			_ing = dbobj;
			_dataType = IngType.Geometry;
		}

		internal ObjectIngredient(EntityColor clr)
		{
			_ing = clr;
			_dataType = IngType.Color;
		}

		internal ObjectIngredient(LineWeight lw)
		{
			_ing = lw;
			_dataType = IngType.LineWeight;
		}

		/// <summary>
		/// Only Layer, Linetype and TextStyle accept a name; for example, new ObjectIngredient("A",
		/// IngType.Color) throws WrongObjectType. A null name passes this constructor, but the
		/// matching name getter then throws.
		/// </summary>
		internal ObjectIngredient(string nam, IngType typ)
		{
			if (typ != IngType.Layer && typ != IngType.Linetype && typ != IngType.TextStyle)
			{
				Exception ex = new Exception(
					ErrorStatus.WrongObjectType, "Incorrect ingredient type");
				throw ex;
			}

			_ing = nam;
			_dataType = typ;
		}

		/// <summary>
		/// A dict-default descriptor is rejected by assertion, and a by-id descriptor must carry a
		/// name, because PlotStyleName reads it.
		/// </summary>
		internal ObjectIngredient (PlotStyleIndependentDescriptor psid)
		{
			DebugUtil.Assert (psid.Type != PlotStyleNameType.PlotStyleNameIsDictDefault);
			DebugUtil.Assert (psid.Type != PlotStyleNameType.PlotStyleNameById || psid.Name != null);
			_ing = psid;
			_dataType = IngType.PlotStyle;
		}

        /// <summary>
        /// Only LinetypeScale accepts a double; the value is boxed as a double, which is exactly
        /// what the LinetypeScale getter unboxes.
        /// </summary>
        internal ObjectIngredient(double value, IngType typ)
        {
            if (typ != IngType.LinetypeScale)
            {
                Exception ex = new Exception(
                    ErrorStatus.WrongObjectType, "Incorrect ingredient type");
                throw ex;
            }

            _ing = value;
            _dataType = typ;
        }

		internal bool IsGeometry
		{
			get
			{
				return (_dataType == IngType.Geometry);
			}
		}

		internal bool IsColor
		{
			get
			{
				return (_dataType == IngType.Color);
			}
		}

		internal bool IsLayer
		{
			get
			{
				return (_dataType == IngType.Layer);
			}
		}

		internal bool IsLinetype
		{
			get
			{
				return (_dataType == IngType.Linetype);
			}
		}

		internal bool IsLineWeight
		{
			get
			{
				return (_dataType == IngType.LineWeight);
			}
		}

		internal bool IsPlotStyle
		{
			get
			{
				return (_dataType == IngType.PlotStyle);
			}
		}

		internal bool IsTextStyle
		{
			get
			{
				return (_dataType == IngType.TextStyle);
			}
		}

        internal bool IsLinetypeScale
        {
            get
            {
                return (_dataType == IngType.LinetypeScale);
            }
        }

		/// <summary>
		/// Both the tag and the stored object are checked; a null DBObject passed to the
		/// constructor fails here with the same error.
		/// </summary>
		internal DBObject Geometry
		{
			get
			{
				if (_dataType != IngType.Geometry)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}

				DBObject dbObj = _ing as DBObject;
				if (dbObj == null)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}
				return dbObj;
			}
		}

		internal EntityColor Color
		{
			get
			{
				if (_dataType != IngType.Color)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}
				// Direct unbox, valid because only the EntityColor constructor sets this tag.
				return (EntityColor)_ing;
			}
		}

		internal string LayerName
		{
			get
			{
				if (_dataType != IngType.Layer)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}

				string str = _ing as string;
				if (str == null)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}
				return str;
			}
		}

		internal string LinetypeName
		{
			get
			{
				if (_dataType != IngType.Linetype)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}

				string str = _ing as string;
				if (str == null)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}
				return str;
			}
		}

		internal LineWeight LineWeight
		{
			get
			{
				if (_dataType != IngType.LineWeight)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}
				return (LineWeight)_ing;
			}
		}

		internal string PlotStyleName
		{
			get
			{
				if (_dataType != IngType.PlotStyle)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}

				PlotStyleIndependentDescriptor psid =
					(PlotStyleIndependentDescriptor)_ing;
				// A descriptor built from a kind has no name, so non-by-id plot styles throw here;
				// the code here reads the name only after checking for PlotStyleNameById.
				if (psid.Name == null)
				{
					Exception ex = new Exception(
						(ErrorStatus)384);
					throw ex;
				}
				return psid.Name;
			}
		}

		internal PlotStyleNameType PlotStyleType
		{
			get
			{
				if (_dataType != IngType.PlotStyle)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}

				return ((PlotStyleIndependentDescriptor)_ing).Type;
			}
		}

		internal string TextStyleName
		{
			get
			{
				if (_dataType != IngType.TextStyle)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}

				string str = _ing as string;
				if (str == null)
				{
					Exception ex = new Exception(
						ErrorStatus.WrongObjectType);
					throw ex;
				}
				return str;
			}
		}

        internal double LinetypeScale
        {
            get
            {
                if (_dataType != IngType.LinetypeScale)
                {
                    Exception ex = new Exception(
                        ErrorStatus.WrongObjectType);
                    throw ex;
                }
                return (double)_ing;                       
            }
        }

		/// <summary>
		/// Sets one current setting of db from this ingredient, and throws for geometry. Names
		/// absent from db's tables, or mapping to null ids, leave the setting unchanged; for
		/// example, a Layer ingredient "X" changes db.Clayer only when db's layer table has X.
		/// </summary>
		internal void SetPropertyAsCurrent(Database db, Transaction trans)
		{
			if (IsGeometry)
			{
				Exception ex = new Exception(
                    ErrorStatus.WrongObjectType,
					"Current ingredient is not a property");
				throw ex;
			}

			if (IsLayer)
			{
                LayerTable layerTable =
					trans.GetObject(db.LayerTableId, OpenMode.ForRead)
                    as LayerTable;

				if (layerTable != null && layerTable.Has(LayerName))
				{
					ObjectId layerId = layerTable[LayerName];
					if (!layerId.IsNull)
					{
						db.Clayer = layerId;
					}
				}
			}
			else if (IsLinetype)
			{
                LinetypeTable ltTable =
					trans.GetObject(db.LinetypeTableId, OpenMode.ForRead)
                    as LinetypeTable;

				if (ltTable != null && ltTable.Has(LinetypeName))
				{
					ObjectId ltId = ltTable[LinetypeName];
					if (!ltId.IsNull)
					{
						db.Celtype = ltId;
					}
				}
			}
			else if (IsTextStyle)
			{
                TextStyleTable tsTable =
					trans.GetObject(db.TextStyleTableId, OpenMode.ForRead)
                    as TextStyleTable;

				if (tsTable != null && tsTable.Has(TextStyleName))
				{
					ObjectId tsId = tsTable[TextStyleName];
					if (!tsId.IsNull)
					{
						db.Textstyle = tsId;
					}
				}
			}
			else if (IsPlotStyle)
			{
				// By-id styles resolve through db's plot-style name dictionary; other kinds are
				// set with a null id and their kind.
				if (PlotStyleType == PlotStyleNameType.PlotStyleNameById)
				{
                    DBDictionary dict = trans.GetObject(
                        db.PlotStyleNameDictionaryId, OpenMode.ForRead) as DBDictionary;

					if (dict != null && dict.Contains(PlotStyleName))
					{
						ObjectId dictRecId = dict.GetAt(PlotStyleName);
						if (!dictRecId.IsNull)
						{
							db.PlotStyleNameId =
								new PlotStyleDescriptor(dictRecId, PlotStyleNameType.PlotStyleNameById);
						}
					}
				}
				else
				{
					db.PlotStyleNameId = 
						new PlotStyleDescriptor(ObjectId.Null, PlotStyleType);
				}
			}
			else if (IsColor)
			{
				// The entity color is converted to a Colors.Color because Cecolor takes that type.
				Autodesk.AutoCAD.Colors.Color col = Autodesk.AutoCAD.Colors.Color.FromEntityColor(Color);
				db.Cecolor = col;
			}
			else if (IsLineWeight)
			{
				db.Celweight = LineWeight;
			}
		}
	}

    /// <summary>
    /// Name is set only for by-id styles; the kind-only constructor leaves it null, which
    /// PlotStyleName rejects.
    /// </summary>
    internal struct PlotStyleIndependentDescriptor
    {
        internal string Name;
        internal PlotStyleNameType Type;

        internal PlotStyleIndependentDescriptor (PlotStyleNameType t)
        {
            Name = null;
            Type = t;
        }

        /// <summary>
        /// Giving a name always makes the kind PlotStyleNameById.
        /// </summary>
        internal PlotStyleIndependentDescriptor (string n)
        {
            Name = n;
            Type = PlotStyleNameType.PlotStyleNameById;
        }
    }
}
