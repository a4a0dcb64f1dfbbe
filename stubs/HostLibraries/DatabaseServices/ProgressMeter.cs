// Stand-in for the host's progress meter (part 001's export shows one): it counts the steps of a
// long operation; the console host has no status bar, so starting shows the description on the
// command line and the count is kept.
namespace Autodesk.AutoCAD.Runtime
{
    public class ProgressMeter : System.IDisposable
    {
        private int m_limit = 100, m_position;
        private bool m_running;

        public ProgressMeter() { }

        public int Position => m_position;
        public int Limit => m_limit;

        public void SetLimit(int max) => m_limit = System.Math.Max(1, max);

        public void Start() => Start("");

        public void Start(string displayString)
        {
            m_position = 0;
            m_running = true;
            if (!string.IsNullOrEmpty(displayString)) StandIn.HostCore.WriteLine(displayString);
        }

        public void MeterProgress() { if (m_running && m_position < m_limit) m_position++; }

        public void Stop() => m_running = false;

        public void Dispose() => Stop();
    }
}
