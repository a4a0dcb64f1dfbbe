/*
 * Shared base for the floated, docked and to-be-docked event arguments: it stores the window given
 * to its internal constructor and exposes it read-only.
 */
using System;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.ApplicationServices{
    public class DocumentWindowFloatedOrDockedEventArgs : EventArgs{
        private DocumentWindow m_docWindow;
        internal DocumentWindowFloatedOrDockedEventArgs(DocumentWindow docWindow){
            this.m_docWindow = docWindow;
        }
        public DocumentWindow DocumentWindow{
            get{
                return m_docWindow;
            }
        }
    }
}
