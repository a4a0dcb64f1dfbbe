namespace Autodesk.AutoCAD.Windows
{
    public static partial class WindowExtension
    {
        /// <summary>
        /// The window's icon as its native window has it; null when it has none.
        /// </summary>
        public static unsafe System.Drawing.Icon GetIcon(this Window window)
        {
            return GetWnd(window)->GetIcon();
        }

        public static void SetIcon(this Window window, System.Drawing.Icon value)
        {
            window.Icon = value;
        }
    }
}
