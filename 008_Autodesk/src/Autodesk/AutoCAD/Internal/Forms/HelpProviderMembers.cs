using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Autodesk.AutoCAD.Internal.Forms
{
  public partial class HelpProvider
  {
    /// <summary>
    /// The rich tooltip's panel: slot 0 for the control's own text or element, then a separator
    /// and the help content.
    /// </summary>
    private void InitWthStackPanel()
    {
      this.mWthTextBlock = new TextBlock() { TextWrapping = TextWrapping.Wrap };
      this.mWthSeparator = new Rectangle() { Height = 1.0, Fill = Brushes.Gray, Margin = new Thickness(0.0, 4.0, 0.0, 4.0) };
      this.mWthStackPanel = new StackPanel();
      this.mWthStackPanel.Children.Add(this.mWthTextBlock);
      this.mWthStackPanel.Children.Add(this.mWthSeparator);
      if ((object) this.mWthContent is UIElement content)
        this.mWthStackPanel.Children.Add(content);
    }
  }
}
