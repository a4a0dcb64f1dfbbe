using System.Drawing;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// An item of a CommonComboBox: the text and the image it shows.
    /// </summary>
    public interface ICommonComboBoxItem
    {
        Image Image { get; }

        string Text { get; }
    }
}
