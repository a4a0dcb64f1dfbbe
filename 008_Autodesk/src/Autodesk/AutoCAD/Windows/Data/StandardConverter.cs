/*
 * Lets a binding override the conversion type in each direction. Convert uses TargetType and
 * ConvertBack uses SourceType when they are set, and otherwise the type WPF requests. Both then
 * call a three-argument Convert overload, and the culture is dropped.
 */
namespace Autodesk.AutoCAD.Windows.Data
{
  using System;
  using System.Globalization;
  using System.Windows.Data;

  public partial class StandardConverter : IValueConverter
  {
    private Type m_sourceType;
    private Type m_targetType;

    public virtual object Convert(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      Type conversionType;
      // For example, with TargetType set to typeof(string), an int source is converted to string
      // even when WPF asks for object.
      if ((object) this.m_targetType == null)
        conversionType = targetType;
      else
        conversionType = this.m_targetType;
      return this.Convert(value, conversionType, parameter);
    }

    public Type SourceType
    {
      get => this.m_sourceType;
      set => this.m_sourceType = value;
    }

    public Type TargetType
    {
      get => this.m_targetType;
      set => this.m_targetType = value;
    }

    public virtual object ConvertBack(
      object value,
      Type targetType,
      object parameter,
      CultureInfo culture)
    {
      Type conversionType;
      if ((object) this.m_sourceType == null)
        conversionType = targetType;
      else
        conversionType = this.m_sourceType;
      return this.Convert(value, conversionType, parameter);
    }
  }
}
