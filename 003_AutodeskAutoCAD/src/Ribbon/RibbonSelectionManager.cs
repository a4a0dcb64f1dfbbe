/*
 * Ends the ribbon's continuing selection whenever a command in any watched document finishes or is
 * cancelled. Initialize subscribes to every open document and to document creation and
 * destruction, so new documents join and closing ones leave. Uninitialize undoes all of it. The
 * mDocuments list records which documents carry the handlers, so each document is subscribed only
 * once.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// The ribbon's selection mode (RIBBONSELECTMODE: whether the objects picked before a ribbon
    /// command stay picked after it). A ribbon command keeps the selection going
    /// (Selection.IsContinuing); when a command of any document ends, it no longer does.
    /// </summary>
    internal class RibbonSelectionManager
    {
        private readonly RibbonPaletteSet mPaletteSet;
        private readonly List<Document> mDocuments = new List<Document>();

        internal RibbonSelectionManager(RibbonPaletteSet paletteSet)
        {
            mPaletteSet = paletteSet;
        }

        /// <summary>
        /// True when the selection stays after a ribbon command (RIBBONSELECTMODE not 0).
        /// </summary>
        internal static bool GetRibbonSelectMode()
        {
            object value = Application.GetSystemVariable("RIBBONSELECTMODE");
            // A null value counts as 0; for example, a value of 1 gives true and 0 gives false.
            return value != null && Convert.ToInt32(value) != 0;
        }

        internal void Initialize()
        {
            foreach (Document doc in Application.DocumentManager)
                Watch(doc);
            Application.DocumentManager.DocumentCreated += DocumentManager_DocumentCreated;
            Application.DocumentManager.DocumentToBeDestroyed += DocumentManager_DocumentToBeDestroyed;
        }

        internal void Uninitialize()
        {
            Application.DocumentManager.DocumentCreated -= DocumentManager_DocumentCreated;
            Application.DocumentManager.DocumentToBeDestroyed -= DocumentManager_DocumentToBeDestroyed;
            // A copy is walked because Unwatch removes from mDocuments, and changing the list
            // while enumerating it would throw.
            foreach (Document doc in mDocuments.ToArray())
                Unwatch(doc);
        }

        private void Watch(Document doc)
        {
            // Skips documents already watched, so a document seen both in Initialize and in
            // DocumentCreated gets one set of handlers.
            if (doc == null || mDocuments.Contains(doc))
                return;
            doc.CommandEnded += Document_CommandEnded;
            // A cancelled command ends the continuing selection the same way as a finished one.
            doc.CommandCancelled += Document_CommandEnded;
            mDocuments.Add(doc);
        }

        private void Unwatch(Document doc)
        {
            doc.CommandEnded -= Document_CommandEnded;
            doc.CommandCancelled -= Document_CommandEnded;
            mDocuments.Remove(doc);
        }

        private void DocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            Watch(e.Document);
        }

        private void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
        {
            if (e.Document != null && mDocuments.Contains(e.Document))
                Unwatch(e.Document);
        }

        private void Document_CommandEnded(object sender, CommandEventArgs e)
        {
            // Acts on the one shared selection, whichever document raised the event.
            Application.UIBindings.Collections.Selection.IsContinuing = false;
        }
    }
}
