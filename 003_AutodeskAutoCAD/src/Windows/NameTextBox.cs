/*
 * A text box that shows a name read-only, cut to fit MaxWidth with a trailing "...", and switches
 * to an editable box showing the full ActualText on double-click, Return or F2. Activate and
 * Deactivate flip between the two states, swap border and background, and raise EditStateChanged
 * each time. Update commits an edit by raising Renamed with the old and new text. If SameName is
 * set during that call, the box stays in edit mode; otherwise it goes back to read-only. Escape,
 * Return and loss of focus end an edit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.IO;

namespace Autodesk.AutoCAD.Windows
{
    internal class NameTextBox : TextBox
    {
        //events
        public event EditStateChangedEventHandler EditStateChanged;

        #region Attached properties
        /// <summary>
        /// Registered as attached properties in the static constructor; ActualText is the full
        /// name, while the inherited Text holds only what is displayed.
        /// </summary>
        public static readonly DependencyProperty mActualTextProperty;
        public static readonly DependencyProperty mIsEditableProperty;
        #endregion

        #region Attached properties forwarded access

        #region ActualText
        public string ActualText
        {
            get { return (string)GetValue(mActualTextProperty); }
            set { SetValue(mActualTextProperty, value); }
        }
        #endregion

        #region IsEditable
        public bool IsEditable
        {
            get { return (bool)GetValue(mIsEditableProperty); }
            set { SetValue(mIsEditableProperty, value); }
        }
        #endregion
        #endregion

        #region Operations
        /// <summary>
        /// Does nothing unless IsEditable is true. The text and background saved here are what
        /// Update compares against and what Deactivate restores.
        /// </summary>
        public void Activate()// show textbox editable (could select public and use origin actualText)
        {
            if (!IsEditable)
                return;
            mTextBeforEdit = ActualText;
            Text = ActualText;
            IsReadOnly = false;
            Focus();
            SelectAll();
            BorderThickness = new Thickness(1);
            oldBrush = Background;
            Background = Brushes.White;

            if (EditStateChanged != null)
            {
                EditStateChangedEventArgs args = new EditStateChangedEventArgs();
                args.State = EditState.ReadWrite;
                EditStateChanged(this, args);
            }
        }

        /// <summary>
        /// Restores the brush saved by Activate or OnApplyTemplate, so one of them must run first
        /// for the background to come back.
        /// </summary>
        public void Deactivate()// show text with ...
        {
            IsReadOnly = true;
            CalculateDisplayText();
            BorderThickness = new Thickness(0);
            Background = oldBrush;//restore to normal

            if (EditStateChanged != null)
            {
                EditStateChangedEventArgs args = new EditStateChangedEventArgs();
                args.State = EditState.Read;
                EditStateChanged(this, args);
            }
        }
        #endregion

        #region internal operations
        /// <summary>
        /// if the text is complete shown then text is equal to ActualText
        /// otherwise, it is truncated and '...' is shown in the end 
        /// eg: ActualText is "Workspace", it is truncated and shown as"Workpla..."
        /// </summary>
        private void CalculateDisplayText()
        {
            // Starts at full length and removes one character per pass until the prefix plus "..."
            // fits. If MaxWidth is still the WPF default of infinity, the first pass fits and the
            // text is left whole.
            int i = 0;
            Text = ActualText;
            i = Text.Length;
            while (i >= 0)
            {
                string str = Text.Substring(0, i) + "...";
                FormattedText ftext = new FormattedText
                    (str,
                    System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection,
                    new Typeface(FontFamily, FontStyle, FontWeight, FontStretch),
                    FontSize,
                    Brushes.Black);
                if (ftext.Width <= MaxWidth)
                {
                    break;
                }
                i--;
            }

            // Text is cut only when something had to be removed and at least three characters
            // survived; if nothing fits, the loop exits with i at -1 and the full text stays. For
            // example, with "Workspace" and "Works..." the first to fit (i = 5), the result is
            // "Wor...", keeping i - 2 characters.
            if (i < Text.Length && i >= 3)
            {
                Text = Text.Substring(0, i - 2);
                Text += "...";
            }
        }
        #endregion
        #region Overridden methodes.

        /// <summary>
        /// This method is called when the control's template has been changed.  
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            TextWrapping = TextWrapping.NoWrap;
            // Captures the templated background before Deactivate, which restores oldBrush.
            oldBrush = Background;
            Deactivate();//set to readOnly state
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (IsReadOnly)
            {
                Activate();
            }
            SelectAll();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!IsReadOnly)
            {
                if (e.Key == Key.Escape)
                {
                    // Replacing Text with the display form of ActualText drops whatever was typed,
                    // so Escape cancels the edit without raising Renamed.
                    CalculateDisplayText();
                    Deactivate();//switch to read-only state
                }
                else if (e.Key == Key.Return || e.Key == Key.Return)
                {
                    Update();
                }
            }
            else if (e.Key == Key.Return || e.Key == Key.F2)
            {
                Activate();
            }
            else
                base.OnKeyDown(e);// for shortcut keys

        }

        public void Update()
        {
            // Guards against re-entry, for example when a Renamed handler or Deactivate moves
            // focus and OnLostFocus calls Update again.
            if (mRenameText)
                return;
            mRenameText = true;
            if (mTextBeforEdit != Text && Renamed != null)
            {
                RenamedEventArgs args = new RenamedEventArgs();
                args.OldName = mTextBeforEdit;
                args.NewName = Text;
                Renamed(this, args);
            }
            // SameName is read after Renamed has run, so a handler can set it to keep the box
            // editable. It is then cleared, so it applies to one commit only.
            if (SameName)
            {
                if (IsReadOnly)
                    Activate();
                SelectAll();
            }
            else
                Deactivate();
            mbSameName = false;
            mRenameText = false;
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            if (!IsReadOnly)
            {
                Update();
            }

            base.OnLostFocus(e);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Recomputes the truncation whenever the full name or the available width changes.
            if (e.Property.Name == "ActualText" || e.Property.Name == "MaxWidth")
                CalculateDisplayText();
        }
        #endregion
        static NameTextBox()
        {
            // Attached properties creation
            mActualTextProperty = DependencyProperty.RegisterAttached("ActualText", typeof(string), typeof(NameTextBox));
            mIsEditableProperty = DependencyProperty.RegisterAttached("IsEditable", typeof(bool), typeof(NameTextBox));
        }
        #region Member variables
        Brush oldBrush;
        private string mTextBeforEdit;
        private bool mRenameText;
        private bool mbSameName;
        #endregion

        #region Create & Destory
        public NameTextBox()
        {
            /* PlaceHolder for the constructor */
        }

        #endregion

        #region Public Properties

        public bool SameName
        {
            get { return mbSameName; }
            set { mbSameName = value; }
        }

        #endregion

        public event RenamedEventHandler Renamed;
    }

}
