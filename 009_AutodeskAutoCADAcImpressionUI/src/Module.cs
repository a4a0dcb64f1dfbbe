/*
 * Loads two WPF resource dictionaries from the assembly's XAML, one for resources and one for the
 * generic theme, on first access. Each property caches its dictionary in a static field and
 * returns the same instance afterwards.
 */
using System;
using Autodesk;
using System.Windows;

namespace Autodesk.AutoCAD.AcImpressionUI
{
  class Module
  {
    internal static ResourceDictionary Resources { 
      get {
        if (mResourceDictionary == null)
        {
          Uri resourceLocater = new Uri("/AcImpressionUi;component/Resources.xaml", UriKind.Relative);
          // The cast throws InvalidCastException if the loaded component's root is not a
          // ResourceDictionary.
          mResourceDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
        }
        return mResourceDictionary;
      }
    }

    internal static ResourceDictionary Generic
    {
      get
      {
        if (mGenericDictionary == null)
        {
          Uri resourceLocater = new Uri("/AcImpressionUi;component/themes/generic.xaml", UriKind.Relative);
          mGenericDictionary = (ResourceDictionary)Application.LoadComponent(resourceLocater);
        }
        return mGenericDictionary;
      }
    }

  #region Data Members

    static ResourceDictionary mResourceDictionary = null;
    static ResourceDictionary mGenericDictionary = null;

  #endregion
  }
}
