using System;

public partial class BlockLibraryList
{
    /// <summary>
    /// Drops the native list that the items come from.
    /// </summary>
    unsafe private void releaseResources()
    {
        StandIn.Native.Release(new IntPtr(m_pBlockLibraryList));
        m_pBlockLibraryList = null;
    }
}

/// <summary>
/// A block library in the list.
/// </summary>
public class BlockLibrary
{
}
