/*
 * Suppresses missing XML comment warnings and defines numbered block snapshot serialization states
 * and block view modes.
 */
#pragma warning disable 1591

namespace Autodesk.AutoCAD.Internal
{
  public enum BlockSnapshotSerializeState
  {
    kInMemory = 0,
    kSerializable = 1,
    kSerializing = 2,
    kSerialized = 3,
    kDeleted = 4
  }

  public enum BlockViewMode
  {
    kExtraLargeIcon = 0,
    /// <summary>
    /// Values continue implicitly, so kLargeIcon through kList are 1 to 5.
    /// </summary>
    kLargeIcon,
    kMediumIcon,
    kSmallIcon,
    kDetails,
    kList
  }

}
