/*
 * Hosts a SliderControl inside a template built in code and ties it to the CurrentValue and
 * CurrentValueText dependency properties through two-way bindings. The slider is found by name
 * once the template is applied. Coercion of CurrentValue then uses the slider's track range: an
 * out-of-range value keeps the old one, and the slider is reset to it later on the dispatcher. The
 * static callbacks forward to the instance behind the DependencyObject and ignore other object
 * types.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Autodesk.Windows;

partial class CustomSliderControl : UserControl
{
    public static DependencyProperty CurrentValueProperty;

    public static DependencyProperty CurrentValueTextProperty;

    private SliderControl m_pSliderControl = null;

    private unsafe CAcImpSliderControl* m_pNative = null;

    private bool m_bIsSettingValueText = false;

    /// <summary>
    /// The slider is named mSliderControl so that OnApplyTemplate can find it. Both bindings search
    /// up the tree for a CustomSliderControl, so its properties drive the slider's Value and first
    /// text box.
    /// </summary>
    public CustomSliderControl()
    {
        FrameworkElementFactory factory = new FrameworkElementFactory(typeof(StackPanel));

        FrameworkElementFactory factory1 = new FrameworkElementFactory(typeof(SliderControl), "mSliderControl");

        Binding binding = new Binding("CurrentValue");
        binding.Mode = BindingMode.TwoWay;
        binding.RelativeSource = new RelativeSource();
        binding.RelativeSource.AncestorType = typeof(CustomSliderControl);
        factory1.SetValue(RangeBase.ValueProperty, binding);

        Binding binding1 = new Binding("CurrentValueText");
        binding1.Mode = BindingMode.TwoWay;
        binding1.RelativeSource = new RelativeSource();
        binding1.RelativeSource.AncestorType = typeof(CustomSliderControl);
        factory1.SetValue(SliderControl.TextBox1TextProperty, binding1);

        factory1.SetValue(SliderControl.TextBox1VisibilityProperty, Visibility.Visible);
        factory1.SetValue(MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
        factory1.SetValue(Slider.IsSnapToTickEnabledProperty, true);
        factory1.SetValue(Slider.TickPlacementProperty, TickPlacement.None);

        factory.AppendChild(factory1);

        ControlTemplate template = new ControlTemplate();
        template.VisualTree = factory;

        Template = template;
    }

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // as yields null when the named element is missing or of another type, and coercion then
        // skips the range check.
        m_pSliderControl = Template.FindName("mSliderControl", this) as SliderControl;
    }

    public unsafe void SetNativeObject(CAcImpSliderControl* pNative)
    {
        m_pNative = pNative;
    }

    public SliderControl SliderControl { get => m_pSliderControl; }

    public static void OnCurrentValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        CustomSliderControl statusBarRibbonSlider = obj as CustomSliderControl;
        if (statusBarRibbonSlider != null)
            statusBarRibbonSlider.OnCurrentValueChanged();
    }

    private object OnCoerceCurrentValue(object value)
    {
        double num = (double)value;
        // Range check needs the template applied first; before OnApplyTemplate the slider field is
        // null and the value passes unchecked.
        if (m_pSliderControl != null && (num < m_pSliderControl.TrackMinimum || num > m_pSliderControl.TrackMaximum))
        {
            // Example: with a track of 0 to 100, CurrentValue 40 and an incoming 150, coercion
            // returns 40. A queued OnSetCurrentValue then puts the slider's Value back to 40 after
            // the current change finishes.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new OneArgDelegate(OnSetCurrentValue), CurrentValue);
            GC.KeepAlive(this);
            return CurrentValue;
        }
        return value;
    }

    public unsafe static object OnCoerceCurrentValue(DependencyObject obj, object value)
    {
        CustomSliderControl statusBarRibbonSlider = obj as CustomSliderControl;
        if (statusBarRibbonSlider == null)
            return value;
        return statusBarRibbonSlider.OnCoerceCurrentValue(value);
    }

    public static void OnCurrentValueTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
    {
        CustomSliderControl statusBarRibbonSlider = obj as CustomSliderControl;
        if (statusBarRibbonSlider != null)
            statusBarRibbonSlider.OnCurrentValueTextChanged();
    }

    public double CurrentValue
    {
        get => (double)GetValue(CurrentValueProperty);
        set => SetValue(CurrentValueProperty, value);
    }

    public string CurrentValueText
    {
        // as string turns any stored value that is not a string into null.
        get => GetValue(CurrentValueTextProperty) as string;
        set => SetValue(CurrentValueTextProperty, value);
    }

    private void OnSetCurrentValue(double value)
    {
        if (m_pSliderControl != null)
            m_pSliderControl.Value = value;
        GC.KeepAlive(this);
    }
}
