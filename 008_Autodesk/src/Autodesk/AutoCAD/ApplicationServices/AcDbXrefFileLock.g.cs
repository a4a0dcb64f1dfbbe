namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    ///A mechanism to manage file locking and unlocking and to coordinate file
    ///reloads.
    ///
    ///Description:
    ///
    ///In a networking implementation, a user normally gets locks on a file when
    ///the file is written to, and loses locks when the file is closed. To work
    ///in a useful manner with Xrefs and Reference Editing, the lock state must
    ///be protected beyond the lifetime of the file's usefulness to a particular
    ///host.  This allows references in the file, even those written before a
    ///Network Lock System existed, to be locked and unlocked in a semantic
    ///manner.  Thus the designer's work is protected throughout the session
    ///both in terms of his work being visible to others and from their work
    ///messing up his session.  FileLocking with XREFs is thus a cooperative
    ///system between multiple hosts working on the same file.
    ///
    ///This is accomplished by holding a lock on the file until no other session
    ///has that file referenced.  If a lock is requested when the file is
    ///already locked, the original lock is handed off to the requester.
    ///
    ///The coordination of File Locking and XREFs is as follows (some terms are
    ///defined as we go along):
    ///
    ///(1) When the designer starts up, AutoCAD scans down all Xrefs in the
    ///drawing.  For each of the primary Xrefs found IMMEDIATELY below the root
    ///file (which is the "drawing"), AutoCAD attempts to lock the file.  If the
    ///lock status is UNLOCKABLE or UNLOCKED, the file is loaded with its page
    ///cache handling set to HOLD as its state.  Xrefs are written with page
    ///caching on by default, so this means it remains locked until the session
    ///is broken.
    ///
    ///If the lock is LOCKED, the Xref is not loaded and the user is notified of
    ///the problem.
    ///
    ///Xref files below the primary level do not lock their file at startup.
    ///This does NOT mean they are not locked - they are held as floating locks
    ///which do get reclaimed as needed.  Instead, when an XREF at a level
    ///beneath the primary level is loaded, it calls for a lock also.
    ///</summary>
    [Autodesk.AutoCAD.Runtime.Wrapper("AcEdXrefFileLock")]
    public sealed partial class XrefFileLock : Autodesk.AutoCAD.Runtime.DisposableWrapper
    {
        #region Methods
        private unsafe global::AcEdXrefFileLock* GetImpObj()
        {
            return (global::AcEdXrefFileLock*)(this.UnmanagedObject.ToPointer());
        }

        protected sealed override unsafe void DeleteUnmanagedObject()
        {
            ReleaseFile();

            global::AcEdXrefFileLock* impObj = GetImpObj();
            if( impObj != (void*)0 )
            {
                XrefFileLock_xref_destroyed(impObj);
                delete ( impObj );
            }
        }

        /// <summary>
        ///<para>
        ///This function releases the lock on the file.
        ///</para>
        ///<para>
        ///It uses the information from the GetData() in
        ///order to locate the file to lock and determine if a lock is held. It is
        ///valid to applications other than the extended Xref/FileLock system to call
        ///this member function when that file lock no longer needed.
        ///</para>
        ///</summary>
        public void ReleaseFile()
        {
            ReleaseFile(false, true);
        }

        /// <summary>
        ///<para>
        ///This is a static helper function which will reload any files in
        ///the list of Blocks. It uses internal member functions to handle
        ///network locking semantics.  Any XREF whose information is in the
        ///Blocks at the time of reloading will  be added to the list (to
        ///handle nested Xrefs).
        ///</para>
        ///</summary>
        /// <param name="blocks">
        ///List of blocks we should also reload.
        ///</param>
        public static void ReloadFile(Autodesk.AutoCAD.DatabaseServices.ObjectIdCollection blocks)
        {
            ReloadFile(blocks, -1);
        }

        /// <summary>
        ///<para>
        ///Reloads the file held by this lock.
        ///</para>
        ///</summary>
        public void ReloadFile()
        {
            ReloadFile(-1);
        }
        #endregion
    }
}
