/*
 * Supplies the items of ribbon quick views, level by level, rebuilding a fresh list on each
 * GetListBoxData call. The document view lists the open drawings at level 0, each item carrying
 * its Document in CustomData. At any other level it lists the layouts of the drawing chosen. The
 * layout view always lists the active drawing's layouts. Refresh, removal and FreeData all work on
 * the lists last built, which are the same objects handed to callers.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// Supplies the items of a quick view, level by level.
    /// </summary>
    internal abstract class QuickViewDataManager
    {
        /// <summary>
        /// iPrevLevelItem is the index of the item chosen on the level above.
        /// </summary>
        public abstract List<QuickViewData> GetListBoxData(int iLevel, int iPrevLevelItem);

        /// <summary>
        /// Work left for an idle moment.
        /// </summary>
        public virtual void OnIdle()
        {
        }

        /// <summary>
        /// Lets go of the items made.
        /// </summary>
        public virtual void FreeData()
        {
        }
    }

    /// <summary>
    /// The open drawings (level 0: name, preview, save and close buttons) and the layouts of the
    /// drawing chosen (level 1).
    /// </summary>
    internal class DocumentsQuickViewDataManager : QuickViewDataManager
    {
        private readonly DocumentsQuickViewManager mManager;
        private List<QuickViewData> mDocumentDataList = new List<QuickViewData>();
        private List<QuickViewData> mLayoutDataList = new List<QuickViewData>();

        public DocumentsQuickViewDataManager(DocumentsQuickViewManager manager)
        {
            mManager = manager;
        }

        /// <summary>
        /// Hands out the live list. The next GetListBoxData replaces it, so a reference kept from
        /// earlier goes stale.
        /// </summary>
        public List<QuickViewData> LayoutDataList
        {
            get { return mLayoutDataList; }
        }

        public override List<QuickViewData> GetListBoxData(int iLevel, int iPrevLevelItem)
        {
            if (iLevel == 0)
            {
                // A new list, so a list returned earlier is left untouched by this rebuild.
                mDocumentDataList = new List<QuickViewData>();
                Document active = Application.DocumentManager.MdiActiveDocument;
                // Each index is the drawing's position in the document manager's enumeration: the
                // second drawing gets (0, 1).
                int i = 0;
                foreach (Document doc in Application.DocumentManager)
                {
                    QuickViewData data = new QuickViewData(0, i++);
                    data.ImageName = QuickViewManagerUtility.GetFileNameWithoutExtension(doc.Name);
                    // RemoveDocument finds items through this Document.
                    data.CustomData = doc;
                    // Lets the item open level 1, its layouts.
                    data.HasChild = true;
                    // Compared by reference; with no active document, every item is inactive.
                    data.Active = doc == active;
                    data.IsImageNameEditable = false;
                    data.Image = QuickViewManagerUtility.GetDefaultImage(DefaultImageType.eModel);
                    data.LeftButtonToolTip = ResxResource.GetString("TT_QVD_TN_SAVE");
                    data.RightButtonToolTip = ResxResource.GetString("TT_QVD_TN_CLOSE");
                    mDocumentDataList.Add(data);
                }
                return mDocumentDataList;
            }

            // Any level other than 0 is taken as the layout level.
            mLayoutDataList = new List<QuickViewData>();
            // The index is the position from level 0. With no document found, the list stays
            // empty.
            Document document = QuickViewManagerUtility.GetDocument(iPrevLevelItem);
            if (document != null)
                QuickViewManagerUtility.AddQVDataForLayoutImages(mLayoutDataList, document, 1);
            return mLayoutDataList;
        }

        /// <summary>
        /// Takes the layouts' pictures anew; false while the drawing is busy, so it is tried again.
        /// </summary>
        public bool RefreshLayoutData()
        {
            // With no layouts, or no drawing in the first item, there is nothing to redo.
            // Returning true means no retry.
            if (mLayoutDataList.Count == 0)
                return true;
            Document doc = mLayoutDataList[0].CustomData as Document;
            if (doc == null)
                return true;
            // A busy editor returns false so the caller tries again later. A drawing with no
            // editor goes ahead.
            if (doc.Editor != null && !doc.Editor.IsQuiescent)
                return false;
            QuickViewManagerUtility.UpdateQVDataForLayoutImages(mLayoutDataList, doc, false);
            return true;
        }

        /// <summary>
        /// Forgets the items of a drawing that is closed.
        /// </summary>
        public void RemoveDocument(string fileName)
        {
            // Matches names case-insensitively and removes every item with that name.
            mDocumentDataList.RemoveAll(d => d.CustomData is Document doc && string.Equals(doc.Name, fileName, StringComparison.OrdinalIgnoreCase));
            // Clears the layouts too when they belong to the closed drawing.
            if (mLayoutDataList.Count > 0 && mLayoutDataList[0].CustomData is Document layoutDoc && string.Equals(layoutDoc.Name, fileName, StringComparison.OrdinalIgnoreCase))
                mLayoutDataList.Clear();
        }

        public override void FreeData()
        {
            // Clears in place, so the lists last returned to callers empty as well.
            mDocumentDataList.Clear();
            mLayoutDataList.Clear();
        }
    }

    /// <summary>
    /// The layouts of the current drawing (level 0).
    /// </summary>
    internal class LayoutsQuickViewDataManager : QuickViewDataManager
    {
        private readonly LayoutsQuickViewManager mManager;
        private List<QuickViewData> mLayoutDataList = new List<QuickViewData>();

        public LayoutsQuickViewDataManager(LayoutsQuickViewManager manager)
        {
            mManager = manager;
        }

        public List<QuickViewData> LayoutDataList
        {
            get { return mLayoutDataList; }
        }

        public override List<QuickViewData> GetListBoxData(int iLevel, int iPrevLevelItem)
        {
            // Ignores both arguments: the active drawing's layouts are always level 0.
            mLayoutDataList = new List<QuickViewData>();
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc != null)
                QuickViewManagerUtility.AddQVDataForLayoutImages(mLayoutDataList, doc, 0);
            return mLayoutDataList;
        }

        /// <summary>
        /// Takes the layouts' pictures anew (all of them with bRegenAll).
        /// </summary>
        public void RefreshLayoutData(bool bRegenAll)
        {
            // Uses the active drawing now, which may differ from the one the list was built for.
            Document doc = Application.DocumentManager.MdiActiveDocument;
            if (doc != null && mLayoutDataList.Count > 0)
                QuickViewManagerUtility.UpdateQVDataForLayoutImages(mLayoutDataList, doc, bRegenAll);
        }

        public override void FreeData()
        {
            mLayoutDataList.Clear();
        }
    }
}
