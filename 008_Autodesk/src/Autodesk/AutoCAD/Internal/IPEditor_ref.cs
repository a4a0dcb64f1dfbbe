/*
 * Declares command codes, formatting masks, layout choices and callback kinds for an in-place text
 * editor, along with its title-bar, theme, testing and UI-update handler delegates. The character,
 * paragraph and table masks are combined with bitwise OR and tested with AND. The other enums are
 * plain sequential codes whose values depend on member order. Several sequential enums end in a
 * Num member equal to the count of the members before it, so loops can stop at it.
 */
using System;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.Runtime.Cpp;
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Internal
{
    /// <summary>
    /// Both handlers take no arguments, so a subscriber must read the new title or theme state from
    /// elsewhere.
    /// </summary>
    public delegate void UpdateTitleBarEventHandler();
    public delegate void ThemeChangedEventHandler();

    /// <summary>
    /// Members have implicit values from 0 (IPEUnknownCmd) to 46 (IPESetLayerCmd); the blank lines
    /// do not affect numbering, and inserting a member shifts every value after it.
    /// </summary>
    public enum IPECommands
    {
        IPEUnknownCmd,
        IPESuspendEditorCmd,
        IPEReinstateEditorCmd,
        IPEUndoCmd,
        IPERedoCmd,
        IPEStackCmd,
        IPECloseCmd,
        IPEToggleRulerCmd,
        IPEContextMenuCmd,
        IPESetStyleCmd,
        IPESetFontCmd,
        IPEToggleAnnotativeCmd,
        IPESetTextHeightCmd,
        IPESetColorCmd,
        IPEToggleBoldCmd,
        IPEToggleItalicCmd,
        IPEToggleUnderlineCmd,
        IPEToggleOverlineCmd,
        IPESetObliqueAngleCmd,
        IPESetTrackingFactorCmd,
        IPESetWidthScaleCmd,

        IPEColumnsMenuCmd,
        IPEAttachmentMenuCmd,
        IPELineSpacingMenuCmd,
        IPENumberingMenuCmd,
        IPESymbolMenuCmd,
        IPEParagraphDialogCmd,
        IPEFieldDialogCmd,
        IPESetParagraphAlignmentCmd,
        IPEChangeCaseCmd,
        IPEReplaceContentsCmd,
        IPEInsertMTextCmd,

        IPEToggleDimPrimaryCmd,
        IPEToggleDimAlternateCmd,
        IPEToggleDimUnderlineCmd,
        IPEToggleDimParenthesesCmd,
        IPETweakDimensionCmd,
        IPESetCustomStringCmd,
        IPEInsertCustomStringCmd,
        IPERemoveCustomStringCmd,

        IPEHandleColumnsCmd,
        IPEHandleJustificationCmd,
        IPEHandleLineSpacingCmd,
        IPEHandleSymbolCmd,
        IPEHandleNumberingCmd,
        IPEHandleOptionsCmd,
        IPESetLayerCmd
    }

    public delegate void IPETestingHandler(object sender, IPETestingEventArgs e);

    public delegate void UpdateUIEventHandler(object sender, IPEUpdateUIEventArgs e);

    /// <summary>
    /// Each member is a distinct bit, so several can be held at once; for example BoldFlag |
    /// ItalicFlag = 0x0003, and (flags &amp; ColorFlag) != 0 tests a single one.
    /// </summary>
    public enum IPECharFlags
    {
        // Flags only! Not for enumeration!
        BoldFlag = 0x0001,
        ItalicFlag = 0x0002,
        UnderlineFlag = 0x0004,
        OverlineFlag = 0x0008,
        FontFlag = 0x0010,
        HeightFlag = 0x0020,
        ColorFlag = 0x0040,
        LanguageFlag = 0x0080,
        ObliqueAngleFlag = 0x0100,
        WidthScaleFlag = 0x0200,
        TrackingFactorFlag =0x0400,
        FlowAlignFlag = 0x0800
    }

    /// <summary>
    /// Single-bit masks like IPECharFlags: LeftIndentFlag | LineSpacingFlag = 0x0022.
    /// </summary>
    public enum IPEParagraphFlags
    {
        FirstIndentFlag = 0x0001,
        LeftIndentFlag = 0x0002,
        RightIndentFlag = 0x0004,
        SpaceBeforeFlag = 0x0008,
        SpaceAfterFlag = 0x0010,
        LineSpacingFlag = 0x0020,
        AlignmentFlag = 0x0040,
        NumberingFlag = 0x0080
    }

    public enum IPEParagraphAlignmentType
    {
        AlignmentDefault,
        AlignmentLeft,
        AlignmentCenter,
        AlignmentRight,
        AlignmentJustify,
        AlignmentDistribute,
        /// <summary>
        /// Default through Distribute take 0 to 5, so NumAlignmentTypes is 6, the count of real
        /// alignments, not an alignment itself.
        /// </summary>
        NumAlignmentTypes
    }

    public enum IPELineSpacingStyle
    {
        LineSpacingDefault,
        LineSpacingExactly,
        LineSpacingAtLeast,
        LineSpacingMultiple,
        /// <summary>
        /// Equals 4, the number of spacing styles listed before it.
        /// </summary>
        NumLineSpacingStyles
    }

    public enum IPECharFlowType
    {
        /// <summary>
        /// Set to 0 explicitly; FlowCenter and FlowTop follow as 1 and 2.
        /// </summary>
        FlowBase = 0,
        FlowCenter,
        FlowTop,
    }

    public enum IPENumberingType
    {
        NumberingOff,
        NumberingBullet,
        NumberingNumber,
        NumberingLetterLower,
        NumberingLetterUpper,
        /// <summary>
        /// Equals 5, the number of numbering kinds before it.
        /// </summary>
        NumberingNumTypes
    }

    /// <summary>
    /// Single-bit masks; values jump from 0x0020 to 0x0100, so 0x0040 and 0x0080 carry no member
    /// here.
    /// </summary>
    public enum IPETableFlags
    {
        TableSubsequentCellFlag = 0x0001,
        StartInOpaqueBackground = 0x0002,
        TableGoRightFlag = 0x0004,
        TableGoLeftFlag = 0x0008,
        TableGoBelowFlag = 0x0010,
        TableGoAboveFlag = 0x0020,
        TableFlipFlag = 0x0100,
        DisableAutoStackFlag = 0x0200,
        SelectAllFlag = 0x0400,
        CursorAtEndFlag = 0x0800,
        kForceNoUIWhenScript = 0x1000
    }

    public enum IPEExitType
    {
        // Not flags - enumeration!
        ExitQuit,
        /// <summary>
        /// ExitSave and the four ExitSaveAndGo members take 1 to 5, so value != ExitQuit picks out
        /// every save variant.
        /// </summary>
        ExitSave,
        ExitSaveAndGoRight,
        ExitSaveAndGoLeft,
        ExitSaveAndGoBelow,
        ExitSaveAndGoAbove
    }

    public enum IPEColumnCommandType
    {
        IPENoColumnsCommand,
        IPEStaticColumnsCommand,
        IPEDynamicColumnsCommand,
        IPEMoreStaticColumnsCommand,
        IPEInsertColumnBreakCommand,
        IPEColumnSettingsCommand
    }

    public enum IPELineSpacingCommandType
    {
        IPEMultiLineSpaceCommand,
        IPEMoreLineSpaceCommand,
        IPEClearLineSpaceCommand
    }

    public enum IPENumberingCommandType
    {
        IPENumberingOffCommand,
        IPENumberingBulletCommand,
        IPENumberingLetterLowCaseCommand,
        IPENumberingLetterUpperCaseCommand,
        IPENumberingNumberedCommand,
        IPENumberingRestartCommand,
        IPENumberingContinueCommand,
        IPENumberingAutoListCommand,
        IPENumberingTabOnlyDelimiterCommand,
        IPENumberingEnabledCommand
    }

    public enum IPESymbolCommandType
    {
        IPEStandardSymbolCommand,
        IPECustomSymbolCommand
    }

    /// <summary>
    /// 33 members numbered 0 to 32 in listed order; the trailing comma after the last member adds
    /// nothing.
    /// </summary>
    public enum IPEOptionsCommandType
    {
        IPEInsertFieldCommand,
        IPEEditFieldCommand,
        IPEUpdateFieldCommand,
        IPEConvertFieldCommand,
        IPEImportTextCommand,
        IPEConvertCustomCommand,
        IPEStackCommand,
        IPEUnstackCommand,
        IPEStackPropertyCommand,
        IPEOpaqueBackgroundCommand,
        IPEParagraphCommand,
        IPEFindReplaceCommand,
        IPEUpperCaseCommand,
        IPELowerCaseCommand,
        IPEAutoCAPSCommand,
        IPECombineParagraphsCommand,
        IPERemoveCharaterFormattingCommand,
        IPERemoveParagraphFormattingCommand,
        IPERemoveAllFormattingCommand,
        IPEBackgroundMaskCommand,
        IPEWYSIWYGCommand,
        IPEShowToolbarCommand,
        IPEShowOptionsCommand,
        IPEShowRulerCommand,
        IPEShowRibbonCommand,
        IPECheckSpellingCommand,
        IPECheckSpellingSettingsCommand,
        IPEDictionariesCommand,
        IPETextHeightlightColorCommand,
        IPENewFeaturesCommand,
        IPEHelpCommand,
        IPEParagraphAlignCommand,
        IPECharaterSetCommand,
    }

    public enum IPEControlIconType
    {
        IPEBoldButtonIcon,
        IPEItalicButtonIcon,
        IPEOverlineButtonIcon,
        IPEUnderlineButtonIcon,
        IPEObliqueAngleSpinnerIcon
    }

    /// <summary>
    /// Create and remove kinds come in pairs: UI at 2 and 3, toolbar at 4 and 5.
    /// </summary>
    public enum IPECallbackType
    {
        IPECallbackUpdateUI,
        IPECallbackEnableUI,
        IPECallbackCreateUI,
        IPECallbackRemoveUI,
        IPECallbackCreateToolbar,
        IPECallbackRemoveToolbar
    }
}
