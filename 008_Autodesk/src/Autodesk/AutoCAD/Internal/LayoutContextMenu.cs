/*
 * Holds the choices for a layout tab context menu. Disable and Remove record a request code for
 * each given Command in a shared dictionary, and a handler that takes a Command and returns bool
 * is stored next to it. Both fields are internal and readonly for other code in the assembly to
 * read.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal
{
    public class LayoutContextMenu
    {
        public enum Command
        {
            NONE = 0,
            POPUP_NEW = 0x8062,
            /// <summary>
            /// Members without a value count on from POPUP_NEW, so POPUP_FROM_TEMPLATE is 0x8063
            /// and POPUP_PAGE_SETUP is 0x8068.
            /// </summary>
            POPUP_FROM_TEMPLATE,
            POPUP_DELETE,
            POPUP_RENAME,
            POPUP_MOVE,
            POPUP_SELECT_ALL,
            POPUP_PAGE_SETUP,
            POPUP_PLOT = 0x807C,
            POPUP_PUBLISH = 0x8080,
            POPUP_ACTIVATE_MODEL = 20,
            POPUP_ACTIVATE_LAST = 19,
            IMPORT_AS_SHEET = 0x8455,
            POPUP_EXPORT_TO_MODEL = 0x8082,
            POPUP_HIDE_TABS = 0x8081,
            POPUP_DOCK_ABOVE_STATUSBAR = 0xA1D2,
            POPUP_DOCK_INLINE_STATUSBAR = 0xBE86
        }

        public LayoutContextMenu(Func<Command, bool> handler)
        {
            mDictionary = new Dictionary<Command, int>();
            mHandler = handler;
            // Each new menu starts with POPUP_HIDE_TABS marked as removed.
            Remove(Command.POPUP_HIDE_TABS);
        }

        public void Disable(params Command[] command)
        {
            // A later call replaces an earlier entry, so a command passed to both methods keeps
            // the code from the last call. An empty argument list changes nothing.
            for (int i = 0; i < command.Length; ++i)
                mDictionary[command[i]] = (int)LayoutContextMenuRequestCode.eDisable;
        }

        public void Remove(params Command[] command)
        {
            for (int i = 0; i < command.Length; ++i)
                mDictionary[command[i]] = (int)LayoutContextMenuRequestCode.eRemove;
        }

        internal readonly Dictionary<Command, int> mDictionary;
        internal readonly Func<Command, bool> mHandler;
    }
}
