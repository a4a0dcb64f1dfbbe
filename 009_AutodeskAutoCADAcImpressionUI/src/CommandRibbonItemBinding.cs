/*
 * Disables one ribbon item while any command runs in the active document and re-enables it when
 * that command ends, fails or is cancelled. The constructor subscribes to document activation and
 * wires the current document at once. Each activation moves the four command subscriptions from
 * the previously wired document to the new one, so an instance listens to one document at a time.
 */
using Autodesk.Windows;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    class CommandRibbonItemBinding
    {
        #region Constructors

        public CommandRibbonItemBinding()
        {
            Application.DocumentManager.DocumentActivated += DocumentManagerDocumentActivated;
            WireCommandEvents(AcadUtility.ActiveDocument);
        }

        #endregion

        #region Properties

        public RibbonItem RibbonItem
        {
            get
            {
                return this.mRibbonItem;
            }
            set
            {
                this.mRibbonItem = value;
            }
        }

        /// <summary>
        /// Each access constructs a new instance that subscribes to DocumentActivated, and that
        /// subscription holds a reference to the instance.
        /// </summary>
        public static CommandRibbonItemBinding Binding
        {
            get
            {
                return new CommandRibbonItemBinding();
            }
        }

        #endregion

        #region Events

        private void DocumentManagerDocumentActivated(object sender, DocumentCollectionEventArgs e)
        {
            WireCommandEvents(e.Document);
        }

        #region Document Command Wiring

        private void WireCommandEvents(Document doc)
        {
            if (doc != null)
            {
                // Skipping a document that is already wired avoids subscribing the same handlers
                // twice.
                if (doc != mWiredEventsDocument)
                {
                    // The old document is unwired first so commands in inactive documents no
                    // longer toggle the item.
                    if (mWiredEventsDocument != null)
                        UnWireCommandEvents(mWiredEventsDocument); // unwire the old document

                    // Wire the new document
                    mWiredEventsDocument = doc;
                    doc.CommandCancelled += CommandCancelled;
                    doc.CommandEnded += CommandEnded;
                    doc.CommandFailed += CommandFailed;
                    doc.CommandWillStart += CommandWillStart;
                }
            }
        }

        private void UnWireCommandEvents(Document doc)
        {
            if (doc != null)
            {
                if (doc == mWiredEventsDocument)
                {
                    // Unwire the old document
                    mWiredEventsDocument = null;
                    doc.CommandCancelled -= CommandCancelled;
                    doc.CommandEnded -= CommandEnded;
                    doc.CommandFailed -= CommandFailed;
                    doc.CommandWillStart -= CommandWillStart;
                }
            }
        }

        #endregion

        #region Command Done Handling

        /// <summary>
        /// The item is disabled for any command that starts, not only its own.
        /// </summary>
        private void CommandWillStart(object sender, CommandEventArgs e)
        {
            if (mRibbonItem != null)
                mRibbonItem.IsEnabled = false;
        }

        /// <summary>
        /// Failure, cancellation and normal end all re-enable the item, so it does not stay
        /// disabled after any of them.
        /// </summary>
        void CommandFailed(object sender, CommandEventArgs e)
        {
            if (mRibbonItem != null)
                mRibbonItem.IsEnabled = true;
        }

        void CommandCancelled(object sender, CommandEventArgs e)
        {
            if (mRibbonItem != null)
                mRibbonItem.IsEnabled = true;
        }

        void CommandEnded(object sender, CommandEventArgs e)
        {
            if (mRibbonItem != null)
                mRibbonItem.IsEnabled = true;
        }

        #endregion

        #endregion

        #region Data Members

        /// <summary>
        /// The document whose command events are currently subscribed; it is null until the first
        /// document is wired.
        /// </summary>
        private Document mWiredEventsDocument;
        private RibbonItem mRibbonItem;

        #endregion
    }
}
