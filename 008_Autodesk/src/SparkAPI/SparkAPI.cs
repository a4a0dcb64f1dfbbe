/*
 * Plain data holders for a three-part version number with three URL strings, plus a wrapper that
 * nests one such version under a single property; every property simply gets or sets a private
 * field, with no checks.
 */
namespace SparkAPI
{
    class SparkVersion
    {
        private int m_majorVersion;
        private int m_minorVersion;
        private int m_minorMinorVersion;
        private string m_url;
        private string m_windowsInstallerUrl;
        private string m_macOsInstallerUrl;
        /// <summary>
        /// Any int value, negative included, is stored as given; nothing here compares or orders
        /// versions.
        /// </summary>
        public int major { get { return m_majorVersion; } set { m_majorVersion = value; } }
        public int minor { get { return m_minorVersion; } set { m_minorVersion = value; } }
        public int minorMinor { get { return m_minorMinorVersion; } set { m_minorMinorVersion = value; } }
        public string url { get { return m_url; } set { m_url = value; } }
        public string windows_installer_url { get { return m_windowsInstallerUrl; } set { m_windowsInstallerUrl = value; } }
        public string mac_os_installer_url { get { return m_macOsInstallerUrl; } set { m_macOsInstallerUrl = value; } }

        public SparkVersion() { }
    }

    class PrintStudioVersion
    {
        private SparkVersion m_printStudioVersion;
        /// <summary>
        /// Remains null until assigned, because the constructor leaves the field unset.
        /// </summary>
        public SparkVersion print_studio { get { return m_printStudioVersion; } set { m_printStudioVersion = value; } }

        public PrintStudioVersion() { }
    }

}
