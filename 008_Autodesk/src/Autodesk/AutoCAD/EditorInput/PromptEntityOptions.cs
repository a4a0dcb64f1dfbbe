namespace Autodesk.AutoCAD.EditorInput
{
  using System;
  using System.Collections;
  using System.Runtime.InteropServices;
  using Autodesk.AutoCAD.DatabaseServices;
  using Autodesk.AutoCAD.Runtime;

  /// <summary>
  ///   options for an entity selection prompt
  /// </summary>

  public sealed partial class PromptEntityOptions : PromptEditorOptions
  {
    /// <summary>
    /// Starts false, so objects on locked layers are not selectable unless a caller opts in.
    /// </summary>
    private bool m_allowObjectOnLockedLayer = false;
    private String m_rejectMessage;
    private ArrayList m_allowedClasses;

    /// <summary>
    ///   construct new Entity selection prompt options
    /// </summary>
    /// <param name="messageAndKeywords">prompt message and keywords</param>
    /// <param name="globalKeywords">global keywords</param>

    public PromptEntityOptions(String messageAndKeywords, String globalKeywords) :
      base(messageAndKeywords, globalKeywords)
    {
    }

    /// <summary>
    ///   construct new Entity selection prompt options
    /// </summary>
    /// <param name="message">prompt messag</param>

    public PromptEntityOptions(String message) :
      base(message)
    {
    }

    /// <summary>
    ///   allow no entity selection
    /// </summary>

    public new bool AllowNone
    {
      // U1 marshals the bool as a single byte for native callers; every bool accessor in these
      // files uses it.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return base.AllowNone;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        base.AllowNone = value;
      }
    }

    /// <summary>
    ///   allow objects on locked layers to be selected
    /// </summary>

    public bool AllowObjectOnLockedLayer
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return m_allowObjectOnLockedLayer;
      }

      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        // Throws once the options are read-only, so a prompt already in progress cannot be
        // changed.
        throwIfReadOnly();
        m_allowObjectOnLockedLayer = value;
      }
    }

    /// <summary>
    ///   message to display if the selected object does not match
    ///   the allowed classes
    /// </summary>
    /// <param name="message">message to display</param>

    public void SetRejectMessage(String message)
    {
      throwIfReadOnly();
      m_rejectMessage = message;
    }

    /// <summary>
    ///   add a class to the set of allowed classes
    /// </summary>
    /// <param name="type">
    ///   Type object describing the allowed class
    /// </param>
    /// <param name="exactMatch">
    ///   if true, user selection must be of exactly this class; 
    ///   if false, it may be a subclass
    /// </param>

    unsafe public void AddAllowedClass(Type type, [MarshalAs(UnmanagedType.U1)] bool exactMatch)
    {
      throwIfReadOnly();
      // A reject message is required before any class filter, so a filtered-out pick always has
      // text to show.
      if (null == m_rejectMessage)
      {
        throw new InvalidOperationException("Use SetRejectMessage first.");
      }

      int i;
      AllowedClass allowedClass;
      // Classes are compared by their native RXClass pointer rather than by the managed Type.
      Autodesk.AutoCAD.Runtime.RXClass rxClass = RXObject.GetClass(type);

      AcRxClass* nativeRxClass =
        (AcRxClass*)rxClass.UnmanagedObject.ToPointer();

      // The list is created lazily; while it is null, no class filter has been added.
      if (null == m_allowedClasses)
      {
        m_allowedClasses = new ArrayList();
      }

      int count = m_allowedClasses.Count;
      for (i = 0; i < count; i++)
      {
        allowedClass = (AllowedClass)m_allowedClasses[i];
        // If the class is already present, only its exact-match flag is updated, so the list holds
        // no duplicates.
        if ((IntPtr)nativeRxClass
            == allowedClass.ClassToMatch.UnmanagedObject)
        {
          allowedClass.ExactMatch = exactMatch;
          break;
        }
      }

      // Reaching the end of the loop without a break means the class is new, so it is appended.
      if (i >= count)
      {
        AllowedClass newClassToAdd =
          new AllowedClass(rxClass, exactMatch);
        m_allowedClasses.Add(newClassToAdd);
      }
    }

    /// <summary>
    ///   remove a class from the set of allowed classes
    /// </summary>
    /// <param name="type">
    ///   Type object describing the allowed class
    /// </param>

    unsafe public void RemoveAllowedClass(Type type)
    {
      throwIfReadOnly();
      // With no list yet there is nothing to remove, so the call does nothing.
      if (null != m_allowedClasses)
      {
        int i;

        AcRxClass* nativeRxClass =
          (AcRxClass*)(RXObject.GetClass(type).UnmanagedObject.ToPointer());

        int count = m_allowedClasses.Count;
        for (i = 0; i < count; i++)
        {
          if ((IntPtr)nativeRxClass
              == ((AllowedClass)m_allowedClasses[i]).ClassToMatch.UnmanagedObject)
          {
            break;
          }
        }

        // A class that is not in the list is ignored rather than reported as an error.
        if (i < count)
        {
          m_allowedClasses.RemoveAt(i);
        }
      }
    }
  }
}
