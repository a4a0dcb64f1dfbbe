/*
 * A numeric up/down control whose template must supply parts named "buttonSpinUp",
 * "buttonSpinDown" and "textBox". Value is coerced into the range Minimum to Maximum whenever it
 * is set. The repeat buttons add or subtract Increment, and pressing Return in the text box parses
 * its contents into Value. The Text property is pushed into the inner text box, and the box
 * reverts to Text when it loses focus. Nothing here writes Value back into Text, so the caller
 * keeps the two in step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.AutoCAD.Windows
{
    internal class Spinner : Control
    {
        public static DependencyProperty MaximumProperty;
        public static DependencyProperty MinimumProperty;
        public static DependencyProperty IncrementProperty;
        public static DependencyProperty ValueProperty;
        public static DependencyProperty TextProperty;
        public static DependencyProperty ImageProperty;
        private TextBox mTextBox;
        private RepeatButton mUpButton;
        private RepeatButton mDownButton;
        static Spinner()
        {
            #region Dependancy Property Implementations

            DefaultStyleKeyProperty.OverrideMetadata(typeof(Spinner), new FrameworkPropertyMetadata(typeof(Spinner)));

            // Minimum and Maximum both default to 0, so until they are set every assigned Value is
            // coerced to 0.
            MaximumProperty = DependencyProperty.Register(
                                                         "Maximum"  /* property name */
                                                         , typeof(double) /* property type */
                                                         , typeof(Spinner) /* property owner type */
                                                         , new PropertyMetadata(0.0d));

            MinimumProperty = DependencyProperty.Register(
                                                         "Minimum"  /* property name */
                                                         , typeof(double) /* property type */
                                                         , typeof(Spinner) /* property owner type */
                                                         , new PropertyMetadata(0.0d));
            // Only the coerce callback is attached, so changing Minimum or Maximum later does not
            // pull an existing Value back into range.
            ValueProperty = DependencyProperty.Register(
                                                           "Value"  /* property name */
                                                             , typeof(double) /* property type */
                                                             , typeof(Spinner) /* property owner type */
                                                             , new PropertyMetadata(0.0d, null, OnCoerceValue));

            IncrementProperty = DependencyProperty.Register(
                                                         "Increment"  /* property name */
                                                         , typeof(double) /* property type */
                                                         , typeof(Spinner) /* property owner type */
                                                         , new PropertyMetadata(0.0d));

            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Spinner), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure
                | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnTextChanged)));

            // Not used in this class; it exists for the control template to bind to.
            ImageProperty = DependencyProperty.Register("Image", typeof(ImageSource), typeof(Spinner),   new PropertyMetadata(null));

            #endregion
        }
        private static void OnTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Spinner spinner = sender as Spinner;
            if (spinner == null)
                return;

            string text = e.NewValue as string;

            if (text != null)
            {
                // SetText ignores the call before the template is applied, and OnApplyTemplate
                // does not copy Text across, so a Text set earlier appears only after the next
                // Text change or loss of focus.
                spinner.SetText(text);
            }

        }

        private static object OnCoerceValue(DependencyObject sender, object value)
        {
            Spinner spinner = sender as Spinner;
            if (spinner == null || value == null)
                return null;

            // Coerce value to make sure it is between minimum and maximum.

            if ((double)value >= spinner.Maximum)
            {
                return spinner.Maximum;
            }
            else if ((double)value <= spinner.Minimum)
            {
                return spinner.Minimum;
            }
            return value;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            mUpButton = Template.FindName("buttonSpinUp", this) as RepeatButton;

            if (mUpButton != null)
            {
                mUpButton.Click += OnUpButtonClicked;
                // Square buttons half the control height, so a 24-unit-high spinner gets 12 by 12
                // buttons. If Height is not set, it is NaN, and NaN widths and heights fall back
                // to automatic sizing.
                mUpButton.Width = mUpButton.Height = Height / 2;
            }

            mDownButton = Template.FindName("buttonSpinDown", this) as RepeatButton;

            if (mDownButton != null)
            {
                mDownButton.Click += OnDownButtonClicked;
                mDownButton.Width = mDownButton.Height = Height / 2;
            }

            mTextBox = Template.FindName("textBox", this) as TextBox;

            if (mTextBox != null)
            {
                // Text Box Event Handlers
                mTextBox.PreviewKeyDown += OnPreviewKeyDown;
                mTextBox.LostFocus += OnLostFocus;
            }
        }

        public void SetText(string text)
        {
            if (mTextBox == null)
                return;
            mTextBox.Text = text;
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Increment
        {
            get { return (double)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        #region Event Handlers

        private void OnUpButtonClicked(Object sender, RoutedEventArgs e)
        {
            Value += Increment;
        }

        private void OnDownButtonClicked(Object sender, RoutedEventArgs e)
        {
            Value -= Increment;
        }

        private void OnPreviewKeyDown(Object sender, KeyEventArgs e)
        {
            double value;
            // Parsing uses the current culture. Text that fails to parse leaves Value unchanged,
            // and the key is not marked handled.
            if (e.Key == Key.Return && double.TryParse(mTextBox.Text, out value))
                Value = value;
        }

        private void OnLostFocus(Object sender, RoutedEventArgs e)
        {
            // Discards anything typed into the inner box, including a number already committed
            // with Return, and shows the Text property again.
            mTextBox.Text = Text;
        }
        #endregion
    }
}
