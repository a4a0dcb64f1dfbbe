/*
 * Runs the command-line form of an underlay attach on the active document. A typed file name is
 * checked on disk. When any type is allowed, image and drawing files go to their own attach
 * routines, and other types switch the host, descriptor and sheet word to DWF, PDF or, for
 * anything else, DGN. The file's sheets are then read and one is chosen by AskSheet. Its
 * definition is added, and a new reference is placed with a jig for insertion point, scale and
 * rotation and appended to the current space in one transaction. The chosen scale and rotation are
 * kept in static fields for later attaches.
 */
using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Internal;
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Autodesk.AutoCAD.Underlay
{
    public sealed partial class Commands
    {
        /// <summary>
        /// The command-line attach (-DWFATTACH, -DGNATTACH, -PDFATTACH, -ATTACH): asks for the file,
        /// then for an underlay the sheet (sheetWord names it: sheet or model; ? lists them), the
        /// insertion point, scale and rotation, and adds the underlay to the current space within
        /// the caller's transaction. With anyType the file's extension picks image attach, xref
        /// attach or the underlay kind. True when something was attached.
        /// </summary>
        private static bool AttachCmdLine(UnderlayHost host, string sheetWord, UnderlayFileDescriptor desc, bool anyType)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = doc.Editor;

            PromptStringOptions fileOptions = new PromptStringOptions("\n" + (anyType
                ? LocalResources.GetString("IDS_GETATTACHALLFILECMDLINEPROMPT")
                : string.Format(LocalResources.GetString("IDS_GETFILECMDLINEPROMPT"), desc.DisplayName)));
            // AllowSpaces lets a path containing spaces be given as a single answer.
            fileOptions.AllowSpaces = true;
            PromptResult fileResult = ed.GetString(fileOptions);
            if (fileResult.Status != PromptStatus.OK || string.IsNullOrEmpty(fileResult.StringResult))
                return false;
            // Whitespace is trimmed first, then every leading and trailing double quote, so a
            // quoted path becomes a plain one.
            string file = fileResult.StringResult.Trim().Trim('"');
            if (!File.Exists(file))
            {
                ed.WriteMessage("\nCannot find the file \"" + file + "\".");
                return false;
            }

            if (anyType)
            {
                // Image and drawing files return right after their own attach call and never use
                // the underlay steps below.
                switch (ValidateFileType.GetFileTypeFromFileName(file))
                {
                    case ValidateFileType.FileType.ekImage:
                        if (!AttachUtil.CheckImageFile(file))
                        {
                            ed.WriteMessage("\n" + ValidateFileType.GetCmdNameFromType(ValidateFileType.FileType.ekImage) + LocalResources.GetString("IDS_ERR_INVALIDFILE"));
                            return false;
                        }
                        AttachUtil.ImageAttach(file);
                        return true;
                    case ValidateFileType.FileType.ekDwg:
                        if (!AttachUtil.CheckDwgFile(file))
                        {
                            ed.WriteMessage("\n" + ValidateFileType.GetCmdNameFromType(ValidateFileType.FileType.ekDwg) + LocalResources.GetString("IDS_ERR_INVALIDFILE"));
                            return false;
                        }
                        AttachUtil.XAttach(new[] { file });
                        return true;
                    case ValidateFileType.FileType.ekDwf:
                        host = UnderlayHost.DwfHost;
                        desc = m_DwfFileDesc;
                        sheetWord = LocalResources.GetString("IDS_SHEET");
                        break;
                    case ValidateFileType.FileType.ekPdf:
                        host = UnderlayHost.PdfHost;
                        desc = m_PdfFileDesc;
                        sheetWord = LocalResources.GetString("IDS_SHEET");
                        break;
                    // Any type not matched above, including an unrecognized extension, is treated
                    // as DGN, with the word for a model instead of a sheet.
                    default:
                        host = UnderlayHost.DgnDocHost;
                        desc = m_DgnFileDesc;
                        sheetWord = LocalResources.GetString("IDS_MODEL");
                        break;
                }
            }

            using (UnderlaySheets sheets = AttachUnderlayDialog.GetSheets(file, host, desc, false, true))
            {
                // A null sheet list ends the command with nothing added.
                if (sheets == null)
                    return false;
                int index = AskSheet(ed, sheets, sheetWord);
                if (index < 0)
                    return false;

                Database db = doc.Database;
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    // Returning before Commit disposes this transaction uncommitted, so on any
                    // cancel below, the changes made through it are rolled back.
                    UnderlayAttachDlgParameters param = sheets.AddDefinition(index, desc.DefinitionType, trans);
                    DBDictionary namedObjs = (DBDictionary)trans.GetObject(db.NamedObjectsDictionaryId, OpenMode.ForRead);
                    // The definitions dictionary of this kind is found in the named objects
                    // dictionary by its key, and the new definition is found in it by param.Key.
                    DBDictionary defDict = (DBDictionary)trans.GetObject(namedObjs.GetAt(UnderlayDefinition.GetDictionaryKey(desc.DefinitionType)), OpenMode.ForRead);
                    // Activator needs a parameterless constructor on ReferenceType; the new
                    // reference is not in the database until AppendEntity below.
                    UnderlayReference pRef = (UnderlayReference)Activator.CreateInstance(desc.ReferenceType);
                    pRef.DefinitionId = defDict.GetAt(param.Key);

                    // The scale starts at the sheet-to-drawing units factor, and the rotation
                    // starts at the one kept from the previous attach.
                    UnderlayAttachJig jig = new UnderlayAttachJig(pRef, new Scale3d(UnitsFactor(db, param.SheetUnits)), m_defaultRotation, param.PageNumber);
                    jig.UnitsConversionFactor = UnitsFactor(db, param.SheetUnits);

                    PromptResult result;
                    jig.PromptType = PromptTypeOptions.InsertionPoint;
                    // An empty answer at the insertion point is refused with a message and asked
                    // again; any other non-OK status abandons the attach.
                    while ((result = ed.Drag(jig)).Status == PromptStatus.None)
                        ed.WriteMessage("\n" + LocalResources.GetString("ERR_MUSTSPECIFYINSERTION"));
                    if (result.Status != PromptStatus.OK)
                        return false;
                    jig.PromptType = PromptTypeOptions.ScaleFactor;
                    // A keyword at the scale prompt resets the default scale and the conversion
                    // factor to the units factor, then asks again.
                    while ((result = ed.Drag(jig)).Status == PromptStatus.Keyword)
                        jig.DefaultScale = new Scale3d(jig.UnitsConversionFactor = UnitsFactor(db, param.SheetUnits));
                    if (result.Status != PromptStatus.OK)
                        return false;
                    jig.PromptType = PromptTypeOptions.RotationFactor;
                    // Rotation is asked once, and any non-OK answer abandons the attach.
                    if (ed.Drag(jig).Status != PromptStatus.OK)
                        return false;

                    pRef.Position = jig.InsertionPoint;
                    pRef.ScaleFactors = jig.ScaleFactor;
                    pRef.Rotation = jig.RotationFactor;
                    // The cross product of the UCS X and Y axes is the UCS Z axis, so the underlay
                    // lies in the plane of the current UCS.
                    pRef.Normal = db.Ucsxdir.CrossProduct(db.Ucsydir);
                    // These static fields outlive the command; the rotation seeds the jig of the
                    // next command-line attach.
                    m_defaultScale = jig.ScaleFactor;
                    m_defaultRotation = jig.RotationFactor;

                    // CurrentSpaceId is the block of whichever space is active, model or paper.
                    BlockTableRecord space = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                    space.AppendEntity(pRef);
                    // Registering the new reference with the transaction is what makes the commit
                    // keep it.
                    trans.AddNewlyCreatedDBObject(pRef, true);
                    trans.Commit();
                }
            }
            return true;
        }

        /// <summary>
        /// Sheet units to the drawing's insertion units: 1 where either is undefined.
        /// </summary>
        private static double UnitsFactor(Database db, UnitsValue sheetUnits)
        {
            // When either unit is undefined the factor is 1, so the sheet is inserted unscaled.
            if (db.Insunits == UnitsValue.Undefined || sheetUnits == UnitsValue.Undefined)
                return 1.0;
            // A sheet in inches placed in a drawing in millimeters gets 25.4, so one sheet inch
            // spans 25.4 drawing units.
            return UnitsConverter.GetConversionFactor(sheetUnits, db.Insunits);
        }

        /// <summary>
        /// The sheet by name or number, the first one by default; ? lists the names. -1 on cancel.
        /// </summary>
        private static int AskSheet(Editor ed, UnderlaySheets sheets, string sheetWord)
        {
            for (;;)
            {
                // The loop ends only on a known name or a cancel; ? and unknown names come back
                // here.
                PromptStringOptions options = new PromptStringOptions("\nEnter name of " + sheetWord + " or [?]");
                options.AllowSpaces = true;
                // At least one sheet is needed, because item 0 supplies the default, and Enter
                // picks that first sheet.
                options.DefaultValue = sheets.GetItem(0).Name;
                options.UseDefaultValue = true;
                PromptResult result = ed.GetString(options);
                if (result.Status != PromptStatus.OK)
                    return -1;
                // An empty answer also falls back to the first sheet; other answers are trimmed
                // before lookup.
                string name = string.IsNullOrEmpty(result.StringResult) ? sheets.GetItem(0).Name : result.StringResult.Trim();
                if (name == "?")
                {
                    for (int i = 0; i < sheets.Count; i++)
                        ed.WriteMessage("\n" + sheets.GetItem(i).Name);
                    // After the list is printed, the question is asked again.
                    continue;
                }
                // Lookup is by name; an unknown name prints a message and loops.
                int index = sheets.IndexOf(name);
                if (index >= 0)
                    return index;
                ed.WriteMessage("\nNo " + sheetWord + " \"" + name + "\" in the file.");
            }
        }
    }
}
