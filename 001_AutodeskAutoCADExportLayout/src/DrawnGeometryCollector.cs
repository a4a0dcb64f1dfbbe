/*
 * Turns one source entity into separate entities in a target database. The entity is drawn through
 * a GiWorldDraw, and that object's Ingredients are then replayed in order inside one target
 * transaction. Property ingredients (layer, linetype, text style, plot style, color, lineweight,
 * linetype scale) update a running set of current values that starts from the target database's
 * own current settings. Each geometry ingredient then takes those values and is appended to the
 * assigned owner or to model space. The caller reads the appended ids from NewObjectIds, and
 * entities whose linetype lies outside the target are reported through the linetype map.
 */
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;

namespace Autodesk.AutoCAD.ExportLayout
{
	internal sealed class DrawnGeometryCollector
	{
		private Entity            _sourceEntity;
		private ViewportDataCache _sourceVpCache;
		private Database          _targetDb;
        /// <summary>
        /// Ids of each entity appended by GenerateAndAppend, in append order; nothing removes them,
        /// so repeated calls on one instance accumulate ids.
        /// </summary>
        private ObjectIdCollection _newObjCollection;
        /// <summary>
        /// When null, geometry goes to the target's model space; otherwise it is appended to this
        /// record, which is not opened here and so must already be open for write.
        /// </summary>
        private BlockTableRecord  _assignedOwner;

		/// <summary>
		/// Maps an appended entity's id to a linetype id from another database. The first
		/// constructor keeps the caller's dictionary, so entries written here are visible to the
		/// caller; the second constructor creates its own empty one.
		/// </summary>
		private Dictionary<ObjectId, ObjectId> _entIdToLinetypeIdMap;

		internal DrawnGeometryCollector(Entity ent, ViewportDataCache vp,
            Database targDb, BlockTableRecord assignedOwner,
			Dictionary<ObjectId, ObjectId> entIdToLinetypeIdMap)
		{
			_sourceEntity = ent;
			_sourceVpCache = vp;
			_targetDb = targDb;
			_newObjCollection = new ObjectIdCollection();
            _assignedOwner = assignedOwner;

			_entIdToLinetypeIdMap = entIdToLinetypeIdMap;
		}

		internal DrawnGeometryCollector(Entity ent, ViewportDataCache vp,
			Database targDb)
		{
			_sourceEntity = ent;
			_sourceVpCache = vp;
			_targetDb = targDb;
			_newObjCollection = new ObjectIdCollection();
            _assignedOwner = null;

			_entIdToLinetypeIdMap = new Dictionary<ObjectId, ObjectId>();
		}

		/// <summary>
		/// Draws the source entity and replays its ingredients into the target in one transaction.
		/// Example: ingredients Color red, Geometry A, Layer "X", Geometry B give A red on the
		/// target's current layer, and B red on layer X if the target has X, otherwise on the
		/// current layer. A failed append throws before Commit, so the transaction is disposed
		/// uncommitted.
		/// </summary>
		internal void GenerateAndAppend()
		{
			Database sourceDb = _sourceEntity.Database;

        	GiWorldDraw giWd = 
				new GiWorldDraw(sourceDb, _sourceVpCache);
			giWd.SourceEntity = _sourceEntity;
			// Traits are reset and then filled from the entity by SetAttributes, before either
			// draw call runs.
			giWd.GiDrawableTraits.Initialize();

			// Reading the DrawableTrait attributes from the entity
			_sourceEntity.SetAttributes(giWd.GiDrawableTraits);

			// Try to draw the entity in world coordinates first. If that is not
			// sufficient, draw the entity in viewport coordinates.
			if (!_sourceEntity.WorldDraw (giWd))
			{
				// WorldDraw returning false asks for viewport-dependent drawing, so a viewport
				// draw object is built on top of the world draw object.
				GiViewportDraw giVd = new GiViewportDraw(giWd);
				_sourceEntity.ViewportDraw (giVd);
			}

			// Here we use the target drawing database's current geometric properties
			// as the defaults.
            ObjectId currentLayerId = _targetDb.Clayer;
            ObjectId currentLinetypeId = _targetDb.Celtype;
            Color currentColor = _targetDb.Cecolor;
            LineWeight currentLineWeight = _targetDb.Celweight;
            ObjectId currentTextStyleId = _targetDb.Textstyle;
            PlotStyleDescriptor currentPsd = _targetDb.PlotStyleNameId;
            double currentLtScale = _targetDb.Celtscale;

			using (Transaction tr = _targetDb.TransactionManager.StartTransaction())
			{
				// First open the current table space to be appended.
				ObjectId currentSpaceId = 
					SymbolUtilityServices.GetBlockModelSpaceId(_targetDb);
				// Model space is opened for write even when an assigned owner is used; the last
				// two arguments refuse an erased record and force opening on a locked layer.
				BlockTableRecord espace = 
					tr.GetObject(currentSpaceId, OpenMode.ForWrite, false, true) 
					as BlockTableRecord;

				// Read the geometric property settings from the Geometric ingredients.
				// If the current target drawing database has these definitions, update
				// ObjectIds for these variables. Otherwise keep the target database's
				// default settings.
                foreach (ObjectIngredient oneIngredient in giWd.Ingredients)
				{
                    // Ingredients are consumed in sequence: a property affects only the geometry
                    // items after it, and stays in effect until another ingredient of the same
                    // kind replaces it.
                    if (!oneIngredient.IsGeometry)
					{
						if (oneIngredient.IsLayer)
						{
                            LayerTable layerTable = tr.GetObject(_targetDb.LayerTableId, OpenMode.ForRead)
                                as LayerTable;

							// A name missing from the target table, or one that maps to a null id,
							// leaves the current layer as it was; the linetype and text style
							// branches follow the same rule.
							if (layerTable != null && layerTable.Has(oneIngredient.LayerName))
                            {
                                ObjectId layerId = layerTable[oneIngredient.LayerName];
                                if (!layerId.IsNull)
                                {
                                    currentLayerId = layerId;
                                }
                            }
						}
						else if (oneIngredient.IsLinetype)
						{
                            LinetypeTable ltTable = tr.GetObject(_targetDb.LinetypeTableId, OpenMode.ForRead)
                                as LinetypeTable;

							if (ltTable != null && ltTable.Has(oneIngredient.LinetypeName))
                            {
                                ObjectId ltId = ltTable[oneIngredient.LinetypeName];
                                if (!ltId.IsNull)
                                {
                                    currentLinetypeId = ltId;
                                }
                            }
						}
						else if (oneIngredient.IsTextStyle)
						{
                            TextStyleTable tsTable = tr.GetObject(_targetDb.TextStyleTableId, OpenMode.ForRead)
                                as TextStyleTable;

							if (tsTable != null && tsTable.Has(oneIngredient.TextStyleName))
							{
								ObjectId tsId = tsTable[oneIngredient.TextStyleName];
								if (!tsId.IsNull)
								{
									currentTextStyleId = tsId;
								}
							}
						}
						else if (oneIngredient.IsPlotStyle) 
						{
							// Only by-id plot styles name a dictionary entry to look up; other
							// kinds carry no id and are stored as ObjectId.Null with their kind.
							if (oneIngredient.PlotStyleType == PlotStyleNameType.PlotStyleNameById)
							{
                                DBDictionary dict = tr.GetObject(_targetDb.PlotStyleNameDictionaryId, OpenMode.ForRead)
                                    as DBDictionary;

                                if (dict != null && dict.Contains(oneIngredient.PlotStyleName))
								{
									ObjectId dictRecId = dict.GetAt(oneIngredient.PlotStyleName);
									if (!dictRecId.IsNull)
									{
										currentPsd = new PlotStyleDescriptor(
											dictRecId, PlotStyleNameType.PlotStyleNameById);
									}
								}						
							}
							else
							{
								currentPsd = new PlotStyleDescriptor(
									ObjectId.Null, oneIngredient.PlotStyleType);
							}
						}
						else if (oneIngredient.IsColor)
						{
							currentColor = Color.FromEntityColor (oneIngredient.Color);
						}
						else if (oneIngredient.IsLineWeight) 
						{
							currentLineWeight = oneIngredient.LineWeight;
						}
                        else if (oneIngredient.IsLinetypeScale)
                        {
                            currentLtScale = oneIngredient.LinetypeScale;
                        }
					}
					else
					{
						// Now finally geometry is being processed.
						// Sets the current layer to the culled entity
						Entity ent = oneIngredient.Geometry as Entity;
						if (ent != null)
						{
							ent.LayerId = currentLayerId;

							// ent.LinetypeId can be set only when the
							// linetype belongs to the target drawing database
							if (currentLinetypeId.Database == _targetDb)
							{
								ent.LinetypeId = currentLinetypeId;
							}
							ent.Color = currentColor;
							ent.LineWeight = currentLineWeight;

							ent.PlotStyleNameId = currentPsd;
							ent.LinetypeScale = currentLtScale;

							// Only DBText and MText receive the current text style; other entities
							// ignore it.
							if (ent is DBText)
							{
								DBText dbText = ent as DBText;
								if (dbText != null)
								{
									dbText.TextStyleId = currentTextStyleId;
								}
							}
							else if (ent is MText)
							{
								MText mText = ent as MText;
								if (mText != null)
								{
									mText.TextStyleId = currentTextStyleId;
								}
							}

                            ObjectId newObjId;

							// Append the entity to the assigned owner or the target database model space.
                            if (_assignedOwner != null)
                            {
                                newObjId = _assignedOwner.AppendEntity(ent);
                            }
                            else
                            {
                                newObjId = espace.AppendEntity(ent);
                            }

							// An invalid id from AppendEntity aborts the whole call by throwing
							// out of the using block.
							if (!newObjId.IsValid)
							{
								Exception ex = new Exception(
									(ErrorStatus)600);
								throw ex;
							}

							// If the entity's linetype does not belong to the
							// target database, map the entity's Id to that
							// linetype id.
							if (currentLinetypeId.Database != _targetDb)
							{
								// ent.Id is valid here because the entity was appended just above;
								// Dictionary.Add throws if the same id is added twice.
								_entIdToLinetypeIdMap.Add (ent.Id, currentLinetypeId);
							}

							// Add new entity to the transaction AddNewlyCreatedDBObject
							tr.AddNewlyCreatedDBObject (ent, true);
							_newObjCollection.Add(newObjId);
						}
					}
				}
				tr.Commit();
			}
		}

		/// <summary>
		/// Returns the live collection rather than a copy; it holds ids from every call made on
		/// this instance.
		/// </summary>
		internal ObjectIdCollection NewObjectIds
		{
			get
			{
                return _newObjCollection;
			}
		}
	}
}
