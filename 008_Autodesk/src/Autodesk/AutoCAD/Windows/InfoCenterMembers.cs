namespace Autodesk.AutoCAD.Windows
{
  public partial class InfoCenter
  {
    /// <summary>
    /// The subscription learning service isn't part of this program: it has no client to
    /// describe.
    /// </summary>
    public string SubAwareClientInfo
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// Nothing is launched: the subscription learning service isn't part of this program.
    /// </summary>
    public void LaunchSubAwareModule(short resReqId, string courseId, string moduleId)
    {
    }
  }
}
