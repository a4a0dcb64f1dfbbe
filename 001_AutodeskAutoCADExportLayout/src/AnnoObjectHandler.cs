using System;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.ExportLayout.Wrappers;

namespace Autodesk.AutoCAD.ExportLayout
{
    internal sealed class AnnoObjectHandler
    {
        #region Methods for Dealing with Annotative Scale Objects

        public static void SetCurrentAnnotationScale(ObjectId viewportId, Database newDB,
                                                        bool forceCannoscale)
        {
            using (Transaction t = viewportId.Database.TransactionManager.StartTransaction())
            {
                Viewport vp = t.GetObject(viewportId, OpenMode.ForRead, false) as Viewport;
                DebugUtil.Assert(vp != null, "Expected a viewport!");

                string annoScale = vp.AnnotationScale.Name;

                // Only the scale name is passed on, because the viewport's scale object belongs to
                // the source database and the new database must use its own scale of that name.
                SetCurrentAnnotationScale(annoScale, newDB, forceCannoscale);
            }
        }

        /// <summary>
        /// Makes the named annotation scale current. If it is missing, only
        /// the '1:1' scale is created and added.
        /// </summary>
        public static void SetCurrentAnnotationScale(string scaleName, Database db,
                                                        bool forceCannoscale)
        {
            ObjectContextCollection annoScaleColl = GetAnnoScaleCollection(db);
            if (!DebugUtil.Verify(annoScaleColl != null, "Error obtaining anno scale collection."))
            {
                return;
            }

            ObjectContext context = annoScaleColl.GetContext(scaleName);
            AnnotationScale annoScale = context as AnnotationScale;
            if (!DebugUtil.Verify(annoScale != null, "Setting current annotation scale failed."))
            {
                // Only the '1:1' scale may be created when missing; any other unknown scale name
                // leaves the current scale unchanged.
                if (scaleName != "1:1")
                {
                    return;
                }

                annoScale = new AnnotationScale();
                annoScale.Name = scaleName;
                // PaperUnits and DrawingUnits of 1 make the created scale a 1:1 ratio, matching
                // its name.
                annoScale.PaperUnits = 1;
                annoScale.DrawingUnits = 1;
                annoScaleColl.AddContext(annoScale);
            }
            else if (!DebugUtil.Verify(annoScale.UniqueIdentifier != IntPtr.Zero,
                "Anno scale not db-resident?"))
            {
                return;
            }

            // Since the current context is a managed object that is bound to unmanaged code,
            // we need to make sure that the object that it's referencing (pointer to an unmanaged object)
            // is not un-referenced when the managed object is deleted. Setting AutoDelete to false
            // will ensure that
            Runtime.Interop.SetAutoDelete(annoScaleColl.CurrentContext, false);
            annoScaleColl.CurrentContext = annoScale;

            if (forceCannoscale)
            {
                //We need to set the cannoscale of the new database since
                //entities being cloned could auto-modify this during the cloning process.
                db.Cannoscale = annoScale;
            }
        }

        public static void AddCustomScales(Database sourceDB, Database newDB)
        {
            ObjectContextCollection annoScaleColl = GetAnnoScaleCollection(newDB);
            ObjectContext context = null;

            ObjectContextCollection sourceAnnoScaleColl = GetAnnoScaleCollection(sourceDB);
            // Only scales whose name is missing from the new database are copied, so existing
            // scales, including the current one, are never duplicated or replaced.
            foreach (ObjectContext annoScale in sourceAnnoScaleColl)
            {
                context = annoScaleColl.GetContext(annoScale.Name);
                if (context == null)
                {
                    // Entries in this collection are annotation scales, so this cast throws if
                    // another context type is ever stored here.
                    AnnotationScale sourceAnnoScale = (AnnotationScale)annoScale;

                    // Need to make sure that we don't add another current scale
                    AnnotationScale annoScaleExt = new AnnotationScale();
                    annoScaleExt.Name = sourceAnnoScale.Name;
                    annoScaleExt.PaperUnits = sourceAnnoScale.PaperUnits;
                    annoScaleExt.DrawingUnits = sourceAnnoScale.DrawingUnits;

                    annoScaleColl.AddContext(annoScaleExt);
                }
            }
        }



        /// <summary>
        /// Annotative block references keep their annotative state here, and only their attributes
        /// are changed; any other annotative entity is switched off.
        /// </summary>
        public static void MakeNonAnnotative(Entity clonedEnt, double sourceVpCustomScale)
        {
            if (clonedEnt == null)
            {
                return;
            }

            if (clonedEnt is BlockReference)
            {
                BlockReference br = clonedEnt as BlockReference;
                // The reference keeps its own annotative state; only its annotative attributes
                // are flattened.
                if (br != null)
                {
                    // Iterate through attributes to find annotative ones...
                    if (br.AttributeCollection.Count > 0)
                    {
                        using (Transaction tr = br.Database.TransactionManager.StartTransaction())
                        {
                            AttributeCollection attCol = br.AttributeCollection;
                            foreach (ObjectId id in attCol)
                            {
                                AttributeReference ar = tr.GetObject(id, OpenMode.ForWrite, false, true)
                                    as AttributeReference;
                                if (ar == null)
                                {
                                    continue;
                                }

                                if (IsObjectAnnotative(ar))
                                {
                                    //NOTE: If an AttributeReference is annotative, we hide it
                                    //when it has no context for the cannoscale and make it non-annotative.
                                    if (!ar.HasContext(ar.Database.Cannoscale))
                                    {
                                        ar.Invisible = true;
                                    }
                                    ar.Annotative = AnnotativeStates.False;
                                }
                            }
                            tr.Commit();
                        }
                    }
                }
                // Block references return early, so the leader rescaling below never applies to
                // them.
                return;
            }
            else if (IsObjectAnnotative(clonedEnt))
            {
                clonedEnt.Annotative = AnnotativeStates.False;
            }

            if (clonedEnt is Leader)
            {
                Leader ldr = clonedEnt as Leader;
                if (ldr == null)
                {
                    return;
                }

                // A custom scale of zero means no viewport scale is known, so Dimscale is left
                // unchanged; the absolute value keeps a negative scale from flipping the sign of
                // Dimscale.
                if (sourceVpCustomScale != 0.0)
                {
                    ldr.Dimscale *= Math.Abs(sourceVpCustomScale);
                }
            }
        }


        /// <summary>
        /// Is the object annotative?
        /// </summary>
        /// <param name="obj">supplied object</param>
        /// <returns>true if the object is annotative</returns>
        public static bool IsObjectAnnotative(DBObject obj)
        {
            return (obj != null) && (obj.Annotative == AnnotativeStates.True);
        }



        /// <summary>
        /// We need to make sure the current annotation scale is set to 1:1 here.
        /// </summary>
        public static void ResetAnnoDB(Database newDB)
        {
            //Now set the annotation scale to 1:1.
            string annotationScale = "1:1";
            SetCurrentAnnotationScale(annotationScale, newDB, true);
        }

        /// <summary>
        /// Debug and trace written to this method reveal that the
        /// issue with '1:1' not being set as the current annotation scale
        /// is remedied once we make this call.
        /// NOTE: Duplicate key and not-implemented errors are ignored here.
        /// </summary>
        public static void ResetAnnoScaleDependentProps(Entity ent)
        {
            try
            {
                if (IsObjectAnnotative(ent))
                {
                    //Need to see if this is internally ID'd as a BlockRefenence
                    BlockReference br = ent as BlockReference;
                    if (br != null)
                    {
                        // Block references get the 1:1 context before the reset so that scale
                        // dependent properties can be taken from it.
                        AddOneToOneAnnotationScale(ent);

                    }
                    ent.ResetScaleDependentProperties();

                    // Attribute references are reset separately because resetting the block
                    // reference does not reach them.
                    if (br != null && br.AttributeCollection.Count > 0)
                    {
                        using (Transaction t = br.Database.TransactionManager.StartTransaction())
                        {
                            AttributeCollection attCol = br.AttributeCollection;
                            foreach (ObjectId id in attCol)
                            {
                                AttributeReference ar = t.GetObject(id, OpenMode.ForWrite, false, true)
                                    as AttributeReference;
                                if (ar == null)
                                {
                                    continue;
                                }

                                ar.ResetScaleDependentProperties();
                            }
                            t.Commit();
                        }
                    }
                }
            }
            catch (Autodesk.AutoCAD.Runtime.Exception ex)
            {
                // Only DuplicateKey and NotImplementedYet are swallowed; any other AutoCAD error
                // is rethrown, and other exception types are never caught.
                if (ex.ErrorStatus != ErrorStatus.DuplicateKey &&
                    ex.ErrorStatus != ErrorStatus.NotImplementedYet)
                {
                    throw ex;
                }
            }
        }

        internal static void AddOneToOneAnnotationScale(Entity ent)
        {
            if ((ent == null) || (ent.Database == null))
            {
                return;
            }
            ObjectContextCollection annoScaleColl =
                               AnnoObjectHandler.GetAnnoScaleCollection(ent.Database);
            if (!DebugUtil.Verify(annoScaleColl != null, "Error obtaining anno scale collection."))
            {
                return;
            }
            ObjectContext context = annoScaleColl.GetContext("1:1");
            if (!DebugUtil.Verify(context != null, "Unable to get 1:1 object context."))
            {
                return;
            }
            // Adding a context the entity already has would fail, so it is checked first.
            if (!ent.HasContext(context))
            {
                ent.AddContext(context);
            }
        }
        #endregion

        #region Helper Methods

        internal static ObjectContextCollection GetAnnoScaleCollection(Database db)
        {
            ObjectContextManager contextMgr = db.ObjectContextManager;
            // ACDB_ANNOTATIONSCALES is the context collection holding the database's annotation
            // scales.
            return contextMgr.GetContextCollection("ACDB_ANNOTATIONSCALES");
        }

        #endregion
    }
}
