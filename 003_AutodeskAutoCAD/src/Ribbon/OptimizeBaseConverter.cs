/*
 * Debounces write-backs from a bound control so that only the last value in a quick burst is
 * applied. When IsOptimizationEnabled is set, ConvertBack stores the value, its binding arguments
 * and the active document, then starts a 250 ms WinForms timer. When the timer ticks, Apply runs
 * once with the stored state. While the timer runs, Convert returns DoNothing, so old source
 * values do not overwrite the control. With optimization off, a pending timer is stopped and
 * OnConvertBack runs at once.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Autodesk.AutoCAD.ApplicationServices;

namespace Autodesk.AutoCAD.Ribbon
{
    class OptimizeBaseConverter : DependencyObject, IValueConverter
    {
        /// <summary>
        /// These fields hold the single pending write-back between BackUpAndHoldOn and the timer
        /// tick; a newer value overwrites them rather than being queued.
        /// </summary>
        private object _value;
        private Type _targetType;
        private object _parameter;
        private CultureInfo _culture;
        private System.Windows.Forms.Timer _holdOnTimer;
        private Document _document;

        public static readonly DependencyProperty IsOptimizationEnabledProperty =
            DependencyProperty.Register("IsOptimizationEnabled", typeof(bool), typeof(OptimizeBaseConverter), new FrameworkPropertyMetadata(false));

        private static void TargetPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            OptimizeBaseConverter converter = d as OptimizeBaseConverter;
            if (converter != null)
                converter.OnTargetPropertyChanged(e);
        }

        public OptimizeBaseConverter()
        {
            // A WinForms timer raises Tick on the thread that created it, so Apply runs on the
            // same thread as the binding.
            _holdOnTimer = new System.Windows.Forms.Timer();
            _holdOnTimer.Interval = 250;
            _holdOnTimer.Tick += new EventHandler(holdOnTimer_Tick);
        }

        private void holdOnTimer_Tick(object sender, EventArgs e)
        {
            _holdOnTimer.Stop();
            Apply(_value, _targetType, _parameter, _culture, _document);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (_holdOnTimer.Enabled)
                return Binding.DoNothing;

            return OnConvertTo(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (IsOptimizationEnabled)
            {
                BackUpAndHoldOn(value, targetType, parameter, culture);
                return DependencyProperty.UnsetValue;
            }

            if (_holdOnTimer.Enabled)
                _holdOnTimer.Stop();

            return OnConvertBack(value, targetType, parameter, culture);
        }

        private void BackUpAndHoldOn(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A repeat of the pending value, compared by reference, is ignored while the timer
            // runs; any other value replaces the stored state. For example, values 1, 2 and 3
            // inside the window leave only 3 to be applied.
            if (!_holdOnTimer.Enabled || _value != value)
            {
                _value = value;
                _targetType = targetType;
                _parameter = parameter;
                _culture = culture;
                // The active document is captured now, so Apply gets the document that was current
                // at the edit even if another becomes active before the tick.
                _document = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                _holdOnTimer.Start();
            }
        }

        protected virtual object OnConvertTo(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        protected virtual object OnConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        protected virtual void Apply(object value, Type targetType, object parameter, CultureInfo culture, Document document)
        {
        }

        public bool IsOptimizationEnabled
        {
            get { return (bool)GetValue(IsOptimizationEnabledProperty); }
            set { SetValue(IsOptimizationEnabledProperty, value); }
        }

        /// <summary>
        /// Stopping the timer drops the pending Apply; the stored value is kept but is not applied.
        /// </summary>
        private void OnTargetPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            _holdOnTimer.Stop();
        }
    }
}
