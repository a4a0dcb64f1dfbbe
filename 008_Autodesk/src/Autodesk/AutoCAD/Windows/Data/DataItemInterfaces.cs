using System;

namespace Autodesk.AutoCAD.Windows.Data
{
    /// <summary>
    /// Marks a part of an object that a data item can stand for in place of the whole object.
    /// </summary>
    public interface ISubObject
    {
    }

    /// <summary>
    /// A data item that DataItemFactoryMethod makes for a sub-entity.
    /// </summary>
    public abstract class DataItem
    {
    }

    public class SelectionConstraintsChangedEventArgs : EventArgs
    {
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Tells what changed when a watched variable changes.
    /// </summary>
    public class VariableChangedEventArgs : EventArgs
    {
    }
}
