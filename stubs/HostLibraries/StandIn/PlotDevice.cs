// Stand-in for the host's plot device and its folders: the plotter configurations (*.pc3) and the
// plot-style tables (*.ctb, *.stb) are the files of two folders beside the program (settings that a
// caller may point elsewhere), and the one device behind every configuration records each page it
// is given and writes it as a plain text file, one file per sheet.
using System;
using System.Collections.Generic;
using System.IO;

namespace StandIn
{
    /// <summary>A page the device was given: the file it wrote and that file's lines.</summary>
    public sealed class PlottedPage
    {
        public string FileName;
        public List<string> Lines = new List<string>();
    }

    public static class PlotDevice
    {
        public static string PlottersFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plotters");
        public static string PlotStylesFolder = Path.Combine(PlottersFolder, "Plot Styles");

        /// <summary>Where the pages of a plot that is not plotted to a file are spooled.</summary>
        public static string SpoolFolder = Path.Combine(Path.GetTempPath(), "Plot spool");

        public static List<PlottedPage> Pages { get; } = new List<PlottedPage>();

        public static void Plot(PlottedPage page)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(page.FileName));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(page.FileName, page.Lines);
            Pages.Add(page);
        }
    }
}
