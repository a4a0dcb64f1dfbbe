/*
 * Maps identifier strings starting with ACCIP_ to the event names they stand for; unknown input
 * yields an empty string. A single shared CipUtils is obtained through Instance(), and callers
 * then pass keys to getMacroString, which checks the input against each known key in turn and
 * returns the paired name. The class keeps no state apart from the cached instance, so lookups can
 * be made in any order and any number of times.
 */
namespace Autodesk.AutoCAD.Internal
{
    public partial class CipUtils
    {
        /// <summary>
        /// Builds the object on the first call and hands back that same object on every later call;
        /// because the constructor is private, this is the only way to get one.
        /// </summary>
        public static Autodesk.AutoCAD.Internal.CipUtils Instance()
        {
            // The cached field starts out null, so only the first call reaches the constructor.
            if (null == m_sInstance)
            {
                m_sInstance = new Autodesk.AutoCAD.Internal.CipUtils();
            }
            return m_sInstance;
        }

        /// <summary>
        /// Compares the key against each known name from top to bottom and returns the paired
        /// result for the first match. There are 56 entries, so a key that matches none of them
        /// costs 56 comparisons before the empty string comes back. CompareTo is case-sensitive and
        /// uses the current culture, so "accip_waypoint_customization" matches nothing. A null
        /// macro throws NullReferenceException at the first comparison rather than returning "".
        /// </summary>
        public string getMacroString(string macro)
        {
            // The SHOWMOTION keys map into a shared "COMMON.ACAM_SM_" namespace rather than the
            // prefix-letter style used by most of the later keys; for example,
            // ACCIP_STATE_SHOWMOTION_OPENED gives "COMMON.ACAM_SM_OPENED_STATE".
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_SHOWMOTION_CLICKED"))
            {
                return "COMMON.ACAM_SM_CLICKED";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_SHOWMOTION_TARGET_SHOT"))
            {
                return "COMMON.ACAM_SM_TARGET_SHOT";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_SHOWMOTION_CLICKED"))
            {
                return "COMMON.ACAM_SM_CLICKED_STATE";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_SHOWMOTION_PART"))
            {
                return "COMMON.ACAM_SM_PART";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_SHOWMOTION_MODE"))
            {
                return "COMMON.ACAM_SM_MODE";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_SHOWMOTION_OPENED"))
            {
                return "COMMON.ACAM_SM_OPENED_STATE";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_SHOWMOTION_OPENED"))
            {
                return "COMMON.ACAM_SM_OPENED";
            }
            // From here on, most keys keep a one-letter kind prefix: WAYPOINT becomes "W", STATE
            // becomes "S" and ATTRIBUTE becomes "A", so ACCIP_STATE_QUICKVIEW_SCROLL gives
            // "SQuickViewScroll".
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_QUICKVIEW_DRAWING_OPENED"))
            {
                return "WQuickViewDrawingOpened";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_QUICKVIEW_LAYOUT_OPENED"))
            {
                return "WQuickViewLayoutOpened";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_QUICKVIEW_CLICKED"))
            {
                return "WQuickViewClicked";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_QUICKVIEW_SCROLL"))
            {
                return "WQuickViewScroll";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_QUICKVIEW_DRAWING_OPENED"))
            {
                return "SQuickViewDrawingOpened";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_QUICKVIEW_LAYOUT_OPENED"))
            {
                return "SQuickViewLayoutOpened";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_QUICKVIEW_CLICKED"))
            {
                return "SQuickViewClicked";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_QUICKVIEW_SCROLL"))
            {
                return "SQuickViewScroll";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_QUICKVIEW_OPENED_MODE"))
            {
                return "AQuickViewOpenedMode";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_QUICKVIEW_CLICKED"))
            {
                return "AQuickViewClickedItem";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_QUICKVIEW_OPENED_WINDOW_STATE"))
            {
                return "AQuickViewOpenedWindowState";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_QUICKVIEW_SCROLL_MODE"))
            {
                return "AQuickViewScrollMode";
            }
            // Collaboration and mobile-push keys follow the same W/S pattern.
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_COLLABORATION_SESSION"))
            {
                return "WCollaborationSession";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_FILE_PUSHED_TO_MOBILE"))
            {
                return "WFilePushedToMobile";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_COLLABORATION_SESSION"))
            {
                return "SCollaborationSession";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_FILE_PUSHED_TO_MOBILE"))
            {
                return "SFilePushedToMobile";
            }
            // This attribute breaks the pattern: its result, "AUserID", does not repeat the key's
            // own words.
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_SYNC_USERNAME"))
            {
                return "AUserID";
            }
            // SEAMLESS keys come in two families, delivery target panel and highlight, each with a
            // waypoint, a state and one or two attributes.
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_SEAMLESS_DELIVERY"))
            {
                return "WSeamlessDelivery";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_SEAMLESS_DELIVERY_TARGETPANEL"))
            {
                return "SSeamlessDeliveryTargetPanel";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_SEAMLESS_DELIVERY_TARGETPANEL_NAME"))
            {
                return "ASeamlessDeliveryTargetPanelName";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_SEAMLESS_DELIVERY_TARGETPANEL_STATE"))
            {
                return "ASeamlessDeliveryTargetPanelState";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_SEAMLESS_HIGHLIGHT"))
            {
                return "WSeamlessHighlight";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_SEAMLESS_HIGHLIGHT"))
            {
                return "SSeamlessHighlight";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_SEAMLESS_HIGHLIGHT_STATE"))
            {
                return "ASeamlessHighlightState";
            }
            // Customization and CUI restore keys.
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_CUSTOMIZATION"))
            {
                return "WCustomization";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_CUSTOMIZATION_NEWUI"))
            {
                return "SCustomizationNewUI";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_NEWUI_NAME"))
            {
                return "ACustomizationNewUIName";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_NEWUI_STATE"))
            {
                return "ACustomizationNewUIState";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_CUI_RESTORE"))
            {
                return "WCUIEditorRestoreBackup";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_CUI_RESTORE"))
            {
                return "SCUIEditorRestoreBackup";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUI_RESTORE"))
            {
                return "ACUIEditorRestoreBackup";
            }
            // Awareness notification keys.
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_AWARENESS_NOTIFICATION_LOAD"))
            {
                return "WAwarenessNotificationLoad";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_AWARENESS_NOTIFICATION_USER_ACTION"))
            {
                return "WAwarenessNotificationUserAction";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_AWARENESS_NOTIFICATION_USER_ACTION"))
            {
                return "SAwarenessNotificationUserAction";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_AWARENESS_LINK"))
            {
                return "AAwarenessLink";
            }
            // Macro create and macro edit keys each have a waypoint, a state and several
            // attributes; only the edit family has the INSIGHTS_MACRO_ID attribute.
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_CUSTOMIZATION_MACRO_CREATE"))
            {
                return "WCustomizationCreateMacro";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_CUSTOMIZATION_MACRO_CREATE"))
            {
                return "SCustomizationCreateMacro";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_CREATE_MENUGROUP_NAME"))
            {
                return "ACustomizationCreateMacroMenuGroupName";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_CREATE_ID"))
            {
                return "ACustomizationCreateMacroId";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_CREATE_COMMAND"))
            {
                return "ACustomizationCreateMacroCommand";
            }
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_CUSTOMIZATION_MACRO_EDIT"))
            {
                return "WCustomizationEditMacro";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_CUSTOMIZATION_MACRO_EDIT"))
            {
                return "SCustomizationEditMacro";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_EDIT_MENUGROUP_NAME"))
            {
                return "ACustomizationEditMacroMenuGroupName";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_EDIT_ID"))
            {
                return "ACustomizationEditMacroId";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_EDIT_COMMAND"))
            {
                return "ACustomizationEditMacroCommand";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_CUSTOMIZATION_MACRO_EDIT_INSIGHTS_MACRO_ID"))
            {
                return "ACustomizationEditMacroInsightsMacroId";
            }
            // The last three keys return dotted names with spelled-out "WayPoint.", "State." and
            // "Attribute." prefixes instead of a single letter, and both the waypoint and the
            // state key return names that end in "WActionMacroLoaded".
            if (0 == macro.CompareTo("ACCIP_WAYPOINT_ACTIONMACROLOADED"))
            {
                return "WayPoint.WActionMacroLoaded";
            }
            if (0 == macro.CompareTo("ACCIP_STATE_ACTIONMACROLOADED"))
            {
                return "State.WActionMacroLoaded";
            }
            if (0 == macro.CompareTo("ACCIP_ATTRIBUTE_FILENAME"))
            {
                return "Attribute.FileName";
            }
            // An empty string signals an unknown key, so callers need to test for "" rather than
            // null.
            return "";
        }

        /// <summary>
        /// Private so that instances can only come from Instance().
        /// </summary>
        private CipUtils()
        {
        }

        /// <summary>
        /// Holds the shared instance; it stays null until Instance() first runs.
        /// </summary>
        private static Autodesk.AutoCAD.Internal.CipUtils m_sInstance = null;
    }
}
