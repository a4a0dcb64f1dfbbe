/*
 * Supplies localized display text for two enums, plus a set of commands that act on the in-place
 * text editor. Each of the two EnumConverter subclasses turns an enum's integer value into a
 * string loaded by resource id for any culture except the invariant one. It parses text back by
 * converting every enum value the same way and comparing case-insensitively, and the invariant
 * culture falls through to the base EnumConverter. Most commands fetch the current in-place text
 * editor and pass it to one Module1 routine, doing nothing when no editor is active. The
 * line-spacing and column commands instead send fixed or parameter-derived numbers to a shared
 * Module1 handler.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.AutoCAD.Windows.Data
{
  public class IPENumberingTypeEnumConverter : System.ComponentModel.EnumConverter
  {
    public IPENumberingTypeEnumConverter (System.Type type) : base (type) {
    }
    public override bool CanConvertFrom (System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType) {
      if (sourceType == typeof (string))
        return true;
      return base.CanConvertFrom (context, sourceType);
    }
    public override object ConvertFrom (System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
      var text1 = value as string;
      // Only non-null strings outside the invariant culture take the localized search; other
      // input, and text that matches no display string, goes to base.ConvertFrom.
      if (text1 != null && culture != CultureInfo.InvariantCulture) {
        var array1 = Enum.GetValues (this.EnumType);
        int index1 = 0;
        if (index1 < array1.Length)
          do {
            var value1 = array1.GetValue (index1);
            // Each candidate's text comes from this class's own ConvertTo, so parsing accepts
            // exactly the strings ConvertTo produces, compared ignoring case under the given
            // culture; a value that ConvertTo maps to null can never match non-null text.
            if (string.Compare (this.ConvertTo (context, culture, value1, typeof (string)) as string, text1, true, culture) == 0) {
              var ret = array1.GetValue (index1);
              GC.KeepAlive (this);
              return ret;
            }
            index1 += 1;
          } while (index1 < array1.Length);
      }
      return base.ConvertFrom (context, culture, value);
    }
    public override object ConvertTo (System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
      // The enum value is read as its integer; for example, value 3 selects id 5991 and returns
      // UnmanagedResourceString(5991).
      if (destinationType == typeof (string) && culture != CultureInfo.InvariantCulture) {
        int num1 = 0;
        int num2 = Convert.ToInt32 (value);
        switch (num2) {
          case 0: num1 = 5987;
            break;
          case 1: num1 = 5988;
            break;
          case 2: num1 = 5989;
            break;
          case 3: num1 = 5991;
            break;
          case 4: num1 = 5992;
            break;
        }
        // A value with no case leaves num1 at 0 and yields null rather than a string.
        string text1 = null;
        if (num1 != 0)
          text1 = InplaceTextEditor.UnmanagedResourceString (num1);
        return text1;
      }
      return base.ConvertTo (context, culture, value, destinationType);
    }
  }
  public class LineSpacingTypesEnumConverter : System.ComponentModel.EnumConverter
  {
    public LineSpacingTypesEnumConverter (System.Type type) : base (type) {
    }
    public override bool CanConvertFrom (System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType) {
      if (sourceType == typeof (string))
        return true;
      return base.CanConvertFrom (context, sourceType);
    }
    public override object ConvertFrom (System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
      var text1 = value as string;
      // The same localized search as in IPENumberingTypeEnumConverter.ConvertFrom, run over this
      // converter's EnumType.
      if (text1 != null && culture != CultureInfo.InvariantCulture) {
        var array1 = Enum.GetValues (this.EnumType);
        int index1 = 0;
        if (index1 < array1.Length)
          do {
            var value1 = array1.GetValue (index1);
            if (string.Compare (this.ConvertTo (context, culture, value1, typeof (string)) as string, text1, true, culture) == 0) {
              var ret = array1.GetValue (index1);
              GC.KeepAlive (this);
              return ret;
            }
            index1 += 1;
          } while (index1 < array1.Length);
      }
      return base.ConvertFrom (context, culture, value);
    }
    public override object ConvertTo (System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType) {
      if (destinationType == typeof (string) && culture != CultureInfo.InvariantCulture) {
        int num1 = 0;
        int num2 = Convert.ToInt32 (value);
        // Only 1, 2 and 3 have ids, so 0 or any other value returns null; for example, value 2
        // loads id 2589.
        switch (num2) {
          case 1: num1 = 2590;
            break;
          case 2: num1 = 2589;
            break;
          case 3: num1 = 2591;
            break;
        }
        string text1 = null;
        if (num1 != 0)
          text1 = InplaceTextEditor.UnmanagedResourceString (num1);
        return text1;
      }
      return base.ConvertTo (context, culture, value, destinationType);
    }
  }
  public class FindReplaceCommand : IPECommandBase
  {
    public FindReplaceCommand () : base (false) {
    }
    unsafe public override void Execute (object parameter) {
      // A null result means no editor is active, and the command then does nothing; the commands
      // below that fetch an editor follow the same pattern.
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      if (ied != null) Module1.fin__FindReplace__StartFindReplace (ied);
      // Keeps the command object reachable until the native call has returned.
      GC.KeepAlive (this);
    }
  }
  public class ImportCommand : IPECommandBase
  {
    public ImportCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fin__TXTEXT__Import (ie);
      GC.KeepAlive (this);
    }
  }
  public class ParagraphDialogCommand : IPECommandBase
  {
    public ParagraphDialogCommand () : base (false) {
    }
    unsafe public override void Execute (object parameter) {
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      if (ied != null) Module1.fin__TXTEXT__RunParagraphDialog (ied);
      GC.KeepAlive (this);
    }
  }
  public class FieldDialogCommand : IPECommandBase
  {
    public FieldDialogCommand () : base (false) {
    }
    unsafe public override void Execute (object parameter) {
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      if (ied != null) Module1.fin__TXTEXT__RunFieldDialog (ied);
      GC.KeepAlive (this);
    }
  }
  public class CloseCommand : IPECommandBase
  {
    public CloseCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fnclose (ie);
      GC.KeepAlive (this);
    }
  }
  public class LineSpacingMultiplesCommand : IPECommandBase
  {
    public LineSpacingMultiplesCommand () {
    }
    public override void Execute (object parameter) {
      // Convert.ToInt32 throws if the extracted parameter value cannot be read as an integer; the
      // result is passed as the second argument, with 0 as the first.
      int num1 = Convert.ToInt32 (InplaceTextEditor.GetParameterValue (parameter));
      Module1.handleLineSpaceMenuCommand (0, num1);
      GC.KeepAlive (this);
    }
  }
  public class ClearLineSpaceCommand : IPECommandBase
  {
    public ClearLineSpaceCommand () : base (false) {
    }
    public override void Execute (object parameter) {
      // Passes 2 with a zero second argument; MoreLineSpaceCommand below passes 1, and neither
      // reads the parameter.
      Module1.handleLineSpaceMenuCommand (2, 0);
      GC.KeepAlive (this);
    }
  }
  public class MoreLineSpaceCommand : IPECommandBase
  {
    public MoreLineSpaceCommand () : base (false) {
    }
    public override void Execute (object parameter) {
      Module1.handleLineSpaceMenuCommand (1, 0);
      GC.KeepAlive (this);
    }
  }
  public class DefinedSymbolsCommand : IPECommandBase
  {
    public DefinedSymbolsCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fin__TXTEXT__ShowSymbolMenu (ie);
      GC.KeepAlive (this);
    }
  }
  public class AttachmentPointCommand : IPECommandBase
  {
    public AttachmentPointCommand () {
    }
    unsafe public override void Execute (object parameter) {
      // The parameter is converted before the editor is looked up, so a parameter that cannot be
      // converted throws even when no editor is active.
      int num1 = Convert.ToInt32 (InplaceTextEditor.GetParameterValue (parameter));
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      if (ied != null) {
        // The attachment change sits inside a begin/end change pair, which itself sits inside an
        // undo action of type kAttachmentPointChanged; the End calls close in reverse order of the
        // Begin calls, so the nesting stays balanced.
        Module1.fnBeginUndoAction (ied, AcEdInplaceTextEditor.TextUndoType.kAttachmentPointChanged);
        Module1.fnBeginChange (ied);
        Module1.fnChangeTextAttachment ((AcDbTextEditor*)ied, (AcDbMText.AttachmentPoint)num1);
        Module1.fnEndChange ((AcDbTextEditor*)ied);
        Module1.fnEndUndoAction (ied);
      }
      GC.KeepAlive (this);
    }
  }
  public class NumberingCommand : IPECommandBase
  {
    public NumberingCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fnnumbering (ie);
      GC.KeepAlive (this);
    }
  }
  public class ParagraphAlignmentOpionsCommand : IPECommandBase
  {
    public ParagraphAlignmentOpionsCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      // The parameter is ignored; only the current editor is passed on.
      if (ied != null) Module1.fin__TXTEXT__ShowParagraphAlignmentMenu (ied);
      GC.KeepAlive (this);
    }
  }
  public class CharacterSetCommand : IPECommandBase
  {
    public CharacterSetCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      if (ied != null) Module1.fin__TXTEXT__ShowCharacterSetMenu (ied);
      GC.KeepAlive (this);
    }
  }
  public class OptionsCommand : IPECommandBase
  {
    public OptionsCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ied = Module1.acedGetCurrentInplaceTextEditor ();
      if (ied != null) Module1.fin__TXTEXT__ShowOptionsMenu (ied);
      GC.KeepAlive (this);
    }
  }
  public class BackgroundMaskCommand : IPECommandBase
  {
    public BackgroundMaskCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fnmask (ie);
      GC.KeepAlive (this);
    }
  }
  public class ColumnsSettingsDialogCommand : IPECommandBase
  {
    public ColumnsSettingsDialogCommand () : base (false) {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      // Always passes kNoColumns as the column type argument, whatever the parameter holds.
      if (ie != null) Module1.fncolumns (ie, AcEdInplaceTextEditor.TextColumnType.kNoColumns);
      GC.KeepAlive (this);
    }
  }
  public class UppercaseCommand : IPECommandBase
  {
    public UppercaseCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fnuppercase (ie);
      GC.KeepAlive (this);
    }
  }
  public class LowercaseCommand : IPECommandBase
  {
    public LowercaseCommand () {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) Module1.fnlowercase (ie);
      GC.KeepAlive (this);
    }
  }
  public class RedoCommand : IPECommandBase
  {
    public RedoCommand () : base (false) {
    }
    unsafe public override void Execute (object parameter) {

      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) {
        // Redo runs only when fnCanRedo reports true, so an empty redo history makes the command a
        // no-op.
        if (Module1.fnCanRedo(ie))
          Module1.fnRedoChange (ie);
      }
      GC.KeepAlive (this);
    }
  }
  public class UndoCommand : IPECommandBase
  {
    public UndoCommand () : base (false) {
    }
    unsafe public override void Execute (object parameter) {
      var ie = Module1.acedGetCurrentInplaceTextEditor ();
      if (ie != null) {
        // Checked the same way as redo: fnUndoChange is called only when fnCanUndo returns true.
        if (Module1.fnCanUndo(ie))
          Module1.fnUndoChange (ie);
      }
      GC.KeepAlive (this);
    }
  }
  public class StaticColumnsCommand : IPECommandBase
  {
    static int GetStaticColumnsParameter (int staticColumnsParameter) {
      // Applies the same 206 offset that the default branch of Execute subtracts inline; for
      // example, 208 gives 2.
      return staticColumnsParameter - 206;
    }
    public StaticColumnsCommand () {
    }
    public override void Execute (object parameter) {
      int num1 = Convert.ToInt32 (InplaceTextEditor.GetParameterValue (parameter));
      // Parameter values 200 to 205 each map to a fixed pair of handleColumnsMenus arguments; for
      // example, 202 sends (2, 1).
      switch (num1) {
        case 200:
          Module1.handleColumnsMenus (0, 0);
          break;
        case 201:
          Module1.handleColumnsMenus (2, 0);
          break;
        case 202:
          Module1.handleColumnsMenus (2, 1);
          break;
        case 203:
          Module1.handleColumnsMenus (4, 0);
          break;
        case 204:
          Module1.handleColumnsMenus (5, 0);
          break;
        case 205:
          Module1.handleColumnsMenus (3, 0);
          break;
        default:
          // Values from 206 upward are offset to start at 0 and passed with 1 as the first
          // argument. The uint cast turns a negative difference into a large number, so only 206
          // to 210 pass the check. For example, 208 sends (1, 2), while 199 gives -7 and nothing
          // is called.
          int num2 = num1 - 206;
          if ((uint)num2 <= 4)
            Module1.handleColumnsMenus (1, num2);
          break;
      }
      GC.KeepAlive (this);
    }
  }
}
