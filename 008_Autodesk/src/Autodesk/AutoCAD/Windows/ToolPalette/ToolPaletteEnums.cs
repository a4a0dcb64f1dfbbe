using System;

namespace Autodesk.AutoCAD.Windows.ToolPalette {
    /// <summary>
    /// How a catalog item behaves in the palettes. The values are native bits, passed through.
    /// </summary>
    [Flags]
    public enum ItemOptionFlags {
        None = 0,
        Hidden = 1,
        NoRename = 2,
        NoDelete = 4,
    }

    [Flags]
    public enum ImageOptionFlags {
        None = 0,
        Shared = 1,
    }

    /// <summary>
    /// The format an image is kept and saved in.
    /// </summary>
    public enum ImageType {
        Unknown = 0,
        Bitmap = 1,
        Png = 2,
    }

    /// <summary>
    /// LoadImages (1) is what the parameterless loads pass.
    /// </summary>
    [Flags]
    public enum LoadFlags {
        None = 0,
        LoadImages = 1,
    }

    /// <summary>
    /// SaveImages (1) is what the parameterless saves pass.
    /// </summary>
    [Flags]
    public enum SaveFlags {
        None = 0,
        SaveImages = 1,
    }

    public enum ToolType {
        Unknown = 0,
        Command = 1,
        Flyout = 2,
    }
}
