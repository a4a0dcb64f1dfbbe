using System;
using System.IO;

namespace Autodesk.AutoCAD.Underlay
{
    /// <summary>
    /// The kinds of file that the attach commands take: their file dialog filters (in the order of
    /// the ATTACH dialog's filter list), dialog names, display and command names, and extensions.
    /// </summary>
    public static class ValidateFileType
    {
        /// <summary>
        /// A type's value is the index of its filter in the ATTACH dialog's filter list.
        /// </summary>
        public enum FileType
        {
            ekImage = 0,
            ekDwf,
            ekDgn,
            ekAllDgn,
            ekPdf,
            ekDwg,
            ekAll,
            ekUnknow
        }

        private static readonly string[] s_imageExts = { ".bmp", ".dib", ".rle", ".gif", ".jpg", ".jpeg", ".jpe", ".jfif", ".png", ".tif", ".tiff" };
        private static readonly string[] s_dwfExts = { ".dwf", ".dwfx" };

        public static string GetImageFilterString()
        {
            string patterns = "*" + string.Join(";*", s_imageExts);
            return "All image files (" + patterns + ")|" + patterns;
        }

        public static string GetFileExtFilterFromType(FileType type)
        {
            switch (type)
            {
                case FileType.ekImage: return GetImageFilterString();
                case FileType.ekDwf: return LocalResources.GetString("IDS_DWF_FILEOPEN_EXT_FLTR");
                case FileType.ekDgn: return LocalResources.GetString("IDS_DGN_FILEOPEN_EXT_FLTR");
                case FileType.ekAllDgn: return LocalResources.GetString("IDS_ALLDGN_FILEOPEN_EXT_FLTR");
                case FileType.ekPdf: return LocalResources.GetString("IDS_PDF_FILEOPEN_EXT_FLTR");
                case FileType.ekDwg: return LocalResources.GetString("IDS_DWG_FILEOPEN_EXT_FLTR");
                default: return LocalResources.GetString("IDS_ALL_FILEOPEN_EXT_FLTR");
            }
        }

        public static int FilterIndexOfType(FileType type)
        {
            return type < FileType.ekUnknow ? (int)type : (int)FileType.ekAll;
        }

        public static FileType TypeOfFilterIndex(int index)
        {
            return index >= 0 && index < (int)FileType.ekUnknow ? (FileType)index : FileType.ekUnknow;
        }

        /// <summary>
        /// The name under which a file dialog keeps its folder and filter; DGN and all-DGN share one.
        /// </summary>
        public static string GetDialogName(FileType type)
        {
            switch (type)
            {
                case FileType.ekImage: return "ImageAttachFileDialog";
                case FileType.ekDwf: return "DwfAttachFileDialog";
                case FileType.ekDgn:
                case FileType.ekAllDgn: return "DgnAttachFileDialog";
                case FileType.ekPdf: return "PdfAttachFileDialog";
                case FileType.ekDwg: return "XrefAttachFileDialog";
                default: return "AttachFileDialog";
            }
        }

        public static string GetSingleFileDialogName()
        {
            return "UnderlaySelectFileDialog";
        }

        public static string GetDisplayNameFromType(FileType type)
        {
            switch (type)
            {
                case FileType.ekImage: return "Image";
                case FileType.ekDwf: return "DWF";
                case FileType.ekDgn:
                case FileType.ekAllDgn: return "DGN";
                case FileType.ekPdf: return "PDF";
                case FileType.ekDwg: return "DWG";
                default: return "";
            }
        }

        public static string GetCmdNameFromType(FileType type)
        {
            switch (type)
            {
                case FileType.ekImage: return "IMAGEATTACH";
                case FileType.ekDwf: return "DWFATTACH";
                case FileType.ekDgn:
                case FileType.ekAllDgn: return "DGNATTACH";
                case FileType.ekPdf: return "PDFATTACH";
                case FileType.ekDwg: return "XATTACH";
                default: return "ATTACH";
            }
        }

        /// <summary>
        /// The type that a file's extension names; ekUnknow for any other extension.
        /// </summary>
        public static FileType GetFileTypeFromFileName(string fileName)
        {
            string ext = Path.GetExtension(fileName ?? "").ToLowerInvariant();
            if (Array.IndexOf(s_imageExts, ext) >= 0)
                return FileType.ekImage;
            if (Array.IndexOf(s_dwfExts, ext) >= 0)
                return FileType.ekDwf;
            switch (ext)
            {
                case ".dgn": return FileType.ekDgn;
                case ".pdf": return FileType.ekPdf;
                case ".dwg": return FileType.ekDwg;
                default: return FileType.ekUnknow;
            }
        }

        /// <summary>
        /// Whether the file's extension fits the type; all-DGN, all files and unknown take any.
        /// </summary>
        public static bool CheckFileExtType(string fileName, FileType type)
        {
            if (type == FileType.ekAllDgn || type == FileType.ekAll || type == FileType.ekUnknow)
                return true;
            return GetFileTypeFromFileName(fileName) == type;
        }
    }
}
