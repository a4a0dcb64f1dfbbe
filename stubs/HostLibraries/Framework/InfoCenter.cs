// Stand-in for the host's InfoCenter library (namespace Autodesk.Internal.InfoCenter): the InfoCenter
// toolbar, its palette manager (balloons, query/launch/help events), the product profile a product's
// connector supplies and the event arguments. The stand-in host has no frame window: the toolbar
// holds its state, and a balloon is shown on the command line.
using System;

namespace Autodesk.Internal.InfoCenter
{
    /// <summary>What a product tells the InfoCenter about itself.</summary>
    public interface ICommunicationCenterConnector
    {
        ProductProfile GetProductProfile();
        event EventHandler<EventArgs> CurrentProfileChanged;
    }

    /// <summary>The product's identity: name and version string, registry paths, locale, serial number.</summary>
    public class ProductProfile
    {
        public string ProductName { get; set; }
        public string ProductNameVersion { get; set; }
        public string ProductPath { get; set; }
        public string ProductMsiGuid { get; set; }
        public string ProductHKCUPath { get; set; }
        public string ProductHKLMPath { get; set; }
        public string UserDataFilePath { get; set; }
        public string Locale { get; set; }
        public string SerialNumber { get; set; }
    }

    public class InfoToolbarItemClickedEventArgs : EventArgs
    {
        public InfoToolbarItemClickedEventArgs(string queryText, int paletteIndex, bool temporaryRollout)
        {
            QueryText = queryText;
            PaletteIndex = paletteIndex;
            TemporaryRollout = temporaryRollout;
        }

        public string QueryText { get; }
        public int PaletteIndex { get; }
        public bool TemporaryRollout { get; }
    }

    /// <summary>An InfoCenter link that was opened.</summary>
    public class IcLaunchEventArgs : EventArgs
    {
        public string mIcType, mGroup, mCategory, mTitle, mUrl;
    }

    /// <summary>Help asked for from the InfoCenter: a topic of a help file, or an address.</summary>
    public class HelpEventArgs : EventArgs
    {
        public bool IsChmFile { get; set; }
        public string ChmFilename { get; set; }
        public string Topic { get; set; }
        public string Uri { get; set; }
    }

    /// <summary>The InfoCenter toolbar on the frame window.</summary>
    public class InfoToolbar
    {
        public event EventHandler<EventArgs> ToolbarFocusChanged;
        public event EventHandler<InfoToolbarItemClickedEventArgs> InfoToolbarButtonClicked;

        private bool m_keepFocus;

        /// <summary>Whether the toolbar keeps the focus (a rollout or its search box is open).</summary>
        public bool KeepFocus
        {
            get => m_keepFocus;
            set
            {
                if (m_keepFocus == value)
                    return;
                m_keepFocus = value;
                ToolbarFocusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Follows the frame window after it moved; the toolbar's place is kept by its host window.</summary>
        public void Moved() => Refresh();

        /// <summary>Lays the toolbar out again to fit its host; the stand-in's toolbar has no window to lay out.</summary>
        public void Refresh() { }
    }

    /// <summary>The InfoCenter's palettes: balloons and the events of queries, opened links and help.</summary>
    public class PaletteMgr : IDisposable
    {
        private readonly ICommunicationCenterConnector m_connector;

        internal PaletteMgr(ICommunicationCenterConnector connector)
        {
            m_connector = connector;
            if (connector != null)
                connector.CurrentProfileChanged += OnProfileChanged;
        }

        public event EventHandler<InfoToolbarItemClickedEventArgs> ICQuery;
        public event EventHandler<IcLaunchEventArgs> IcLaunch;
        public event EventHandler<HelpEventArgs> HelpClicked;

        public bool Initialized { get; private set; }

        /// <summary>The profile of the product the InfoCenter serves, read again when the profile changes.</summary>
        internal ProductProfile Profile { get; private set; }

        public void Initialize()
        {
            Profile = m_connector?.GetProductProfile();
            Initialized = true;
        }

        private void OnProfileChanged(object sender, EventArgs e)
        {
            if (Initialized)
                Profile = m_connector.GetProductProfile();
        }

        /// <summary>Shows a balloon: on the stand-in host, its title and text on the command line.</summary>
        public void ShowBalloon(string messageId, string appName, string title, object content)
        {
            string text = content as string;
            StandIn.HostCore.WriteLine(string.IsNullOrEmpty(text) ? $"[{appName}] {title}" : $"[{appName}] {title}: {text}");
        }

        /// <summary>Shows the balloon settings dialog; the stand-in host keeps no balloon settings to show.</summary>
        public void ShowExchangeBalloonSettingDialog() { }

        public void Dispose()
        {
            if (m_connector != null)
                m_connector.CurrentProfileChanged -= OnProfileChanged;
        }
    }
}
