/*
 * Defines two mutable value holders for tool palette data. ImageInfo pairs an image size with a
 * resource name and a resource file. TargetProductInfo pairs a product name and a locale id with a
 * minimum and a maximum version. Each field is internal, so code in the same assembly can read or
 * write it directly, while outside callers go through the matching property; both paths touch the
 * same field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AutoCAD.Windows.ToolPalette
{
  /// <summary>
  /// Summary description for ImageInfo.
  /// </summary>
  public sealed class ImageInfo
  {
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal System.Drawing.Size m_size;
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal string m_resourceName;
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal string m_resourceFile;

    /// <summary>
    /// Stores the arguments as given, with no null or range checks.
    /// </summary>
    public ImageInfo(Size size, string resourceName, string resourceFile )
    {
      m_size = size;
      m_resourceName = resourceName;
      m_resourceFile = resourceFile;
    }
    /// <summary>
    /// Leaves m_size as the default empty Size (0 by 0) and both resource strings null until the
    /// setters run.
    /// </summary>
    public ImageInfo()
    {
    }

    public Size Size
    {
      get 
      { 
		    return m_size;
	    }
	    set
      {
		    m_size = value;
	    }
 
    }

    public string ResourceName
    {
      get 
      { 
		    return m_resourceName;
	    }
	    set
      {
		    m_resourceName = value;
	    }
 
    }

    public string ResourceFile
    {
      get 
      { 
		    return m_resourceFile;
	    }
	    set
      {
		    m_resourceFile = value;
	    }
 
    }
  }

  /// <summary>
  /// Summary description for TargetProductInfo.
  /// </summary>
  public sealed class TargetProductInfo
  {
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal string m_productName;
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal string m_localeId;
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal System.Version m_minVersion;
    [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
    internal System.Version m_maxVersion;

    /// <summary>
    /// Stores the arguments unchecked; nothing here compares minimumVersion with maximumVersion, so
    /// a minimum above the maximum is kept as given.
    /// </summary>
    public TargetProductInfo(String productName, String localeId, Version minimumVersion, Version maximumVersion )
    {
      m_productName   = productName;
      m_localeId = localeId;
      m_minVersion       = minimumVersion;
      m_maxVersion       = maximumVersion;
    }
    /// <summary>
    /// Leaves all four fields null until they are set.
    /// </summary>
    public TargetProductInfo()
    {
    }

    public String ProductName
    {
      get { return m_productName; }
      set { m_productName = value; }
    }

    public String LocaleId
    {
      get { return m_localeId; }
      set { m_localeId = value; }
    }

    public Version MinimumVersion
    {
      get { return m_minVersion; }
      set { m_minVersion = value; }
    }

    public Version MaximumVersion
    {
      get { return m_maxVersion; }
      set { m_maxVersion = value; }
    }
  }
}
