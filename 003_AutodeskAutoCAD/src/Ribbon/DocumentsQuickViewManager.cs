/*
 * Drives the quick-view popup that lists open drawings and, one level down, their layouts. A
 * lazily created singleton builds a QuickViewDocumentsControl each time the popup is invoked. The
 * control's preview size comes from QVDRAWINGPREVIEWSIZE and its pin state from QVDRAWINGPIN. When
 * the frame closes, the preview size is written back, the extra document handlers are unhooked and
 * the singleton is cleared. User actions arrive through PerformQVCommand and the PerformTask
 * event; both drop input while the control is busy and disable the frame before acting.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Autodesk.AutoCAD.Ribbon
{
  class DocumentsQuickViewManager : QuickViewManager
  {
    /// <summary>
    /// Null until GetInstance runs, and set back to null in QuickViewFrame_Closed, so the next
    /// GetInstance builds a fresh manager.
    /// </summary>
    static DocumentsQuickViewManager mSelf;
    bool mGettingListBoxData = false;
    /// <summary>
    /// Set when the display moves to a deeper level. It is cleared on idle only when
    /// RefreshLayoutData returns true, so a failed refresh is retried on the next idle pass.
    /// </summary>
    bool mUpdateLayoutData = false;

    public bool GettingListBoxData
    {
      get { return mGettingListBoxData; }
      set { mGettingListBoxData = value; }
    }

    public bool UpdateLayoutData
    {
      get { return mUpdateLayoutData; }
      set { mUpdateLayoutData = value; }
    }

    /// <summary>
    /// The constructor hooks document events, so each instance created after a close registers them
    /// again.
    /// </summary>
    public static DocumentsQuickViewManager GetInstance()
    {
      if (mSelf == null)
      {
        mSelf = new DocumentsQuickViewManager();
      }
      return mSelf;
    }

    public override void InvokeQVCtrl()
    {
      base.InvokeQVCtrl();
      // If the base call left no frame, no control is built or shown.
      if (mQVFrame == null)
        return;

      //int is compatible with both 64 and 32 bit builds, cast current value to short based on docs
      int wheelValue = (short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("QVDRAWINGPREVIEWSIZE");
      // The control pulls its rows through the data manager's GetListBoxData and sends menu
      // commands back to PerformQVCommand.
      QuickViewDocumentsControl docsControl = new Autodesk.AutoCAD.Windows.QuickViewDocumentsControl(mQVDataMgr.GetListBoxData, PerformQVCommand, wheelValue);
      docsControl.PerformTask += new QuickViewControl.PerformTaskEventHandler(QuickViewDocumentsControl_PerformTask);
      docsControl.DisplayChanged += new QuickViewControl.DisplayChangedEventHandler(QuickViewDocumentsControl_DisplayChanged);
      mQVFrame.Content = docsControl;
      mQVFrame.Title = Autodesk.AutoCAD.Windows.ResxResource.GetString("QV_DocumentsTitle");
      mQVFrame.Show();
      // Runs after Content is assigned because UpdatePopupStyle reads the control from
      // mQVFrame.Content.
      UpdatePopupStyle();

      // Logged after UpdatePopupStyle, so the state reflects QVDRAWINGPIN rather than the
      // control's default.
      QuickViewManagerUtility.CIPQVLayoutOpenedStateLog(docsControl.IsPinned ? "PINNED" : "UNPINNED");
    }

    private void QuickViewDocumentsControl_DisplayChanged(object sender, QuickViewControl.DisplayChangedEventArgs e)
    {
      // Only a move deeper, for example from level 0 (documents) to level 1 (layouts), marks
      // layout data stale. Moving back up leaves the flag unchanged.
      if (e.CurrentLevel > e.PreviousLevel)
        UpdateLayoutData = true;
    }

    public void PerformQVCommand(QuickViewDocumentsControl.QVCommand command, int iLevel, int iLevelItem)
    {
      QuickViewControl ctrl = (QuickViewControl)mQVFrame.Content;
      // A busy control drops the command. Null content is not treated as busy and goes on to the
      // switch.
      if (ctrl != null && !ctrl.Idle)
        return;

      // No branch of this method re-enables the frame. Unknown commands return with it still
      // disabled.
      EnableQVFrame(false);
      switch (command)
      {
      case QuickViewDocumentsControl.QVCommand.WindowsArrangeIcons:
        Autodesk.AutoCAD.ApplicationServices.Application.DocumentWindowCollection.ArrangeIcons();        
        break;
      case QuickViewDocumentsControl.QVCommand.WindowsTileVertically:
        Autodesk.AutoCAD.ApplicationServices.Application.DocumentWindowCollection.TileVertically();        
        break;
      case QuickViewDocumentsControl.QVCommand.WindowsTileHorizontally:
        Autodesk.AutoCAD.ApplicationServices.Application.DocumentWindowCollection.TileHorizontally();        
        break;
      case QuickViewDocumentsControl.QVCommand.WindowsCascade:
        Autodesk.AutoCAD.ApplicationServices.Application.DocumentWindowCollection.Cascade();        
        break;
      case QuickViewDocumentsControl.QVCommand.CopyFileAsALink:
        // iLevelItem is the clicked item's index, passed straight to the utility for the
        // item-specific commands.
        QuickViewManagerUtility.CopyFileAsALink(iLevelItem);        
        break;
      case QuickViewDocumentsControl.QVCommand.CloseAll:
        QuickViewManagerUtility.CloseAllDocuments();        
        break;
      case QuickViewDocumentsControl.QVCommand.CloseOtherFiles:
        QuickViewManagerUtility.CloseOtherFiles(iLevelItem);        
        break;
      case QuickViewDocumentsControl.QVCommand.SaveAll:
        QuickViewManagerUtility.SaveAllDocuments();        
        break;
      case QuickViewDocumentsControl.QVCommand.CloseFile:
        QuickViewManagerUtility.CloseDocument(iLevelItem);        
        break;
      default:
        return;
      }
    }

    void QuickViewDocumentsControl_PerformTask(object sender, QuickViewControl.PerformTaskEventArgs e)
    {
      if (e == null)
        return;

      QuickViewControl ctrl = (QuickViewControl)mQVFrame.Content;
      if (ctrl != null && !ctrl.Idle)
        return;

      EnableQVFrame(false);
      // Level 0 holds documents and level 1 holds layouts. Any other level returns with the frame
      // left disabled.
      switch (e.Level)
      {
      case 0:
        DocumentTask(e);
        break;
      case 1:
        LayoutTask(e);
        break;
      default:
        return;
      }
    }
    
    void UpdatePopupStyle()
    {
      QuickViewControl ctrl = (QuickViewControl)mQVFrame.Content;
      if (ctrl == null)
        return;

      // A QVDRAWINGPIN value of 1 means pinned, and any other value means unpinned. Both the
      // control and the pin button are set from that value.
      bool target = ((short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("QVDRAWINGPIN") == 1);
      ctrl.IsPinned = target;
      UpdateQVPinButtonState(target);
    }

    protected override void QuickViewFrame_MouseLeave(object sender, MouseEventArgs e)
    {
      // The cast assumes the content is a QuickViewDocumentsControl. Base mouse-leave handling is
      // skipped while the control reports that it has invoked external UI.
      if (mQVFrame != null && mQVFrame.Content != null && !((Autodesk.AutoCAD.Windows.QuickViewDocumentsControl)mQVFrame.Content).InvokedExternalUI)
        base.QuickViewFrame_MouseLeave(sender, e);
    }

    /// <summary>
    /// The empty override means the base class's closing logic never runs for this manager.
    /// </summary>
    protected override void QuickViewFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
    }

    protected override void QuickViewFrame_Closed(object sender, EventArgs e)
    {
      try
      {
        if (mQVFrame != null)
        {
          Autodesk.AutoCAD.Windows.QuickViewControl doc = (Autodesk.AutoCAD.Windows.QuickViewControl)mQVFrame.Content;
          if (doc != null)
          {
            // Saves the wheel-adjusted preview size so the next InvokeQVCtrl restores it. AutoCAD
            // runtime errors here are swallowed so that closing still completes.
            Autodesk.AutoCAD.ApplicationServices.Application.SetSystemVariable("QVDRAWINGPREVIEWSIZE", doc.nMouseWheel);
          }
        }
      }
      catch (Autodesk.AutoCAD.Runtime.Exception)
      {
      }

      // Unhooking and clearing mSelf come after the base close, so a later GetInstance starts from
      // a new instance with fresh handlers.
      base.QuickViewFrame_Closed(sender, e);
      RemoveAdditionalAcadEventHandlers();
      mSelf = null;
    }
    
    protected override void AcadApplication_SystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
    {
      base.AcadApplication_SystemVariableChanged(sender, e);

      // *SDI is checked on every system variable change, not only changes to *SDI itself. When it
      // reads 1, the popup closes and nothing else is handled.
      short sdi = (short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("*SDI");
      if (sdi == 1)
      {
        CloseQVCtrl();
        return;
      }

      if (e.Changed && string.CompareOrdinal(e.Name, "QVDRAWINGPIN") == 0 && mQVFrame != null && mQVFrame.Content != null)
      {
        QuickViewDocumentsControl ctrl = (QuickViewDocumentsControl)mQVFrame.Content;
        bool target = ((short)Autodesk.AutoCAD.ApplicationServices.Application.GetSystemVariable("QVDRAWINGPIN") == 1);
        // Comparing against the current state keeps a write that changes nothing from re-running
        // the pin button update or moving focus.
        if (target != ctrl.IsPinned)
        {
          ctrl.IsPinned = target;
          UpdateQVPinButtonState(target);

          //Set focus back to view when unpinned by user command
          if (!target && mWih != null)
          {
            SetFocus(mWih.Handle);
          }
        }
      }
    }

    protected override void AcadApplication_Idle(object sender, EventArgs e)
    {
      // The cast assumes Content is set whenever the frame exists. Idle work, including the layout
      // refresh, is deferred while an animation runs.
      if (mQVFrame != null && ((QuickViewControl)mQVFrame.Content).AnimationON)
        return;

      base.AcadApplication_Idle(sender, e);
      if (mUpdateLayoutData && mQVDataMgr != null)
      {
        if (((DocumentsQuickViewDataManager)mQVDataMgr).RefreshLayoutData())
          mUpdateLayoutData = false;
      }
    }

    #region DocCollectionEvent handling

    protected override void DocCollection_DocumentDestroyed(object sender, DocumentDestroyedEventArgs e)
    {
      // The closed drawing is removed from the data manager before the base handler runs, and then
      // the list is flagged for rebuild.
      if (mQVDataMgr != null)
      {
        ((DocumentsQuickViewDataManager)mQVDataMgr).RemoveDocument(e.FileName);
      }
      
      base.DocCollection_DocumentDestroyed(sender, e);

      //Update the listbox
      mUpdateData = true;
      mUpdateMargin = true;     
    }

    /// <summary>
    /// Private, so GetInstance is the only way to create the manager. The data manager receives a
    /// back-reference to this instance.
    /// </summary>
    DocumentsQuickViewManager() : base(2)
    {
      mQVDataMgr = new DocumentsQuickViewDataManager(this);
      AddAdditionalAcadEventHandlers();
    }

    private void AddAdditionalAcadEventHandlers()
    {
      DocumentCollection dc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
      dc.DocumentCreated += new DocumentCollectionEventHandler(DocCollection_DocumentCreated);
      dc.DocumentActivated += new DocumentCollectionEventHandler(DocCollection_DocumentActivated);
    }

    private void RemoveAdditionalAcadEventHandlers()
    {
      DocumentCollection dc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
      dc.DocumentCreated -= DocCollection_DocumentCreated;
      dc.DocumentActivated -= DocCollection_DocumentActivated;
    }

    /// <summary>
    /// Subscribed and unsubscribed in pairs but does nothing, so activation causes no refresh from
    /// this class.
    /// </summary>
    void DocCollection_DocumentActivated(object sender, DocumentCollectionEventArgs e)
    {
    }
      
    void DocCollection_DocumentCreated(object sender, DocumentCollectionEventArgs e)
    {
      //Update the listbox
      mUpdateData = true;
      mUpdateMargin = true;
    }  
    #endregion DocCollectionEvent handling

    #region Left Docs button handlers

    void DocumentTask(QuickViewControl.PerformTaskEventArgs e)
    {
      if (e == null)
        return;

      // For documents, the left icon saves, the right icon closes and the thumbnail activates.
      // Only the thumbnail re-enables the frame; the other actions leave it disabled.
      switch (e.TaskSource)
      {
      case QuickViewControl.TaskSource.LeftIcon:
        QuickViewManagerUtility.SaveDocument(e.Index);
        break;
      case QuickViewControl.TaskSource.RightIcon:
        QuickViewManagerUtility.CloseDocument(e.Index);
        break;
      case QuickViewControl.TaskSource.Thumbnail:
        QuickViewManagerUtility.ActivateDocument(e.Index); EnableQVFrame(true);
        break;
      default:
        break;
      }
    }

    void LayoutTask(QuickViewControl.PerformTaskEventArgs e)
    {
      if (mQVDataMgr == null || e == null)
        return;

      // e.Index indexes this layout list, which must match the rows the control displayed at level
      // 1.
      List<QuickViewData> QVDataList = ((DocumentsQuickViewDataManager)mQVDataMgr).LayoutDataList;
      switch (e.TaskSource)
      {
      case QuickViewControl.TaskSource.LeftIcon:
        // The layout is activated before Plot so that the plot targets the clicked layout.
        // Publish, on the right icon, takes no index.
        QuickViewManagerUtility.ActivateLayout(QVDataList, e.Index);
        QuickViewManagerUtility.Plot();
        break;
      case QuickViewControl.TaskSource.RightIcon:
        QuickViewManagerUtility.Publish();
        break;
      case QuickViewControl.TaskSource.Thumbnail:
        QuickViewManagerUtility.ActivateLayout(QVDataList, e.Index);EnableQVFrame(true);
        break;
      case QuickViewControl.TaskSource.TextLabel:
        QuickViewControl.RenameTaskEventArgs renameEvent = null;
        // A rename happens only when the args carry old and new names. It passes the window handle
        // from mWih, which this branch does not null-check.
        if (e is QuickViewControl.RenameTaskEventArgs)
        {
          renameEvent = e as QuickViewControl.RenameTaskEventArgs;
          QuickViewControl ctrl = (QuickViewControl)mQVFrame.Content;
          if (ctrl != null)
          {
            QuickViewManagerUtility.RenameLayout(mWih.Handle, QVDataList, e.Index, renameEvent.OldName, renameEvent.NewName);
          }
        }
        break;
      default:
        break;
      }
    }
    #endregion Left Docs button handlers
  }
}
