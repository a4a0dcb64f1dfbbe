/*
 * Static helpers that connect native structures with managed objects and keep a block palette and
 * its thumbnails in step. Several pointer types each get the same set of GCHandle slot operations:
 * create a slot with a null target, set it, read it, copy it, and free it while zeroing the slot.
 * Owner holders release their pointee only when their first word is nonzero. Bounds-checked copies
 * turn element counts into byte sizes before moving data. Block display lists are reconciled by
 * key, stale thumbnail tasks are pruned from the queue front, live-preview callbacks are
 * forwarded, and the managed layer has fixed start-up and teardown sequences.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Internal;

internal unsafe partial class Module1
{
    /// <summary>
    /// Reads the guard's first 8-byte word as an address and passes it to ihh only when it is
    /// nonzero, so an empty guard does nothing.
    /// </summary>
    internal static void ihe(std.px._Clear_guard* guard)
    {
      ulong first = (ulong) *(long*) guard;
      if (first != 0UL)
            ihh(first);
    }

    /// <summary>
    /// Returns the same constant on every call, whatever container is passed.
    /// </summary>
    internal static ulong ihf(std.ql* container)
    {
      return 2305843009213693951UL;
    }

    /// <summary>
    /// Same pattern as ihe for the other guard type: a nonzero first word goes to ihi, and zero
    /// does nothing.
    /// </summary>
    internal static void ihg(std.pv._Clear_guard* guard)
    {
      ulong first = (ulong) *(long*) guard;
      if (first != 0UL)
            ihi(first);
    }

  internal static void ihw()
  {
  }

    internal static void ihx(k.BlockStreamLogSysvarReactor* reactor)
    {
    }

    /// <summary>
    /// Forwards to iht. The matching uninit below forwards to ihu.
    /// </summary>
    internal static void initBlockStreamLogSysvarReactor()
    {
      iht();
    }

    internal static void uninitBlockStreamLogSysvarReactor()
    {
      ihu();
    }

    /// <summary>
    /// Releases the node through hah with a fixed size of 24 bytes. The same value is used for
    /// every node of this type.
    /// </summary>
    internal static void iip(std.sb* _Al, std.sa* _Ptr)
    {
      hah((void*) _Ptr, 24UL);
    }

    internal static ulong iit(std.op* container)
    {
      return 768614336404564650UL;
    }

    /// <summary>
    /// Copies the raw 8-byte pointer from source to target. Nothing is released or duplicated, so
    /// both slots then point at the same object.
    /// </summary>
    internal static void iiu(std.sa** target, std.sa** source)
    {
      *(long*) target = *(long*) source;
    }

  /// <summary>
  /// Pops tasks from the front of the thumbnail queue while the front task has Valid false. It
  /// stops at the first valid task or when top returns null. For example, a queue of [invalid,
  /// invalid, valid] leads to two pops and leaves the valid task on top.
  /// </summary>
  internal static void ikb()
  {
    ThumbnailGenerateTask task = ThumbnailGenerateTaskQueue.queue().top();
    while (task != null && !task.Valid)
    {
      string closing = ")";
      string blockLikePrintedString = ((ThumbnailGenerateState)task.DataHost.ThumbnailState).ToString();
      string separator1 = ":";
      string blockOutterName = task.DataHost.Name;
      string separator2 = ":";
      string blockName = task.DataHost.URL;
      // The text has the form "Task generating is unnecessary now!(URL:Name:State)", built from
      // the task's data host.
      string message = string.Concat(new string[]
      {
        string.Concat(new string[6]
        {
          string.Concat("Task generating is unnecessary now!", "("),
          blockName,
          separator2,
          blockOutterName,
          separator1,
          blockLikePrintedString
        }),
        closing
      });
      // The pop must come before the next top; otherwise top would keep returning the same invalid
      // task and the loop would never advance.
      ThumbnailGenerateTaskQueue.queue().pop();
      task = ThumbnailGenerateTaskQueue.queue().top();
    }
  }

  internal static void ikd(string msg)
  {
  }

  /// <summary>
  /// Multiplies the integer at t by lvb(0) and rounds to the nearest int. For example, 16 with a
  /// value of 1.5 gives 24.0, which is returned as 24.
  /// </summary>
  internal static unsafe int ike(int* t, CAdUiHiDpi.ke factor)
  {
    double scaled = *t * lvb(0L);
    return (int) round(scaled);
  }

  /// <summary>
  /// Same computation as ike, but scaled by lvc(0) instead.
  /// </summary>
  internal static unsafe int ikf(int* t, CAdUiHiDpi.kf factor)
  {
    double scaled = *t * lvc(0L);
    return (int) round(scaled);
  }

  /// <summary>
  /// Passes the wide-character path straight to DeleteFileW and returns its result unchanged.
  /// </summary>
  internal static unsafe int DeleteFile(char* lpFileName)
  {
    return DeleteFileW(lpFileName);
  }

  internal static void iko(std.sn* container)
  {
    ikr(container);
  }

  /// <summary>
  /// The slot's first word holds an IntPtr made by GCHandle.ToIntPtr. Rebuilding the GCHandle from
  /// it and reading Target gives the stored object. The explicit cast returns null for a null
  /// target and throws for an object of another type.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  internal static unsafe Autodesk.AutoCAD.Internal.INavisworksFileProtocol ikz(so* handle)
  {
    return (Autodesk.AutoCAD.Internal.INavisworksFileProtocol) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
  }

  /// <summary>
  /// Frees the GCHandle and then zeroes the slot, so the slot no longer holds the value of a
  /// released handle.
  /// </summary>
  [System.Security.SecurityCritical]
  [System.Diagnostics.DebuggerStepThrough]
  internal static void ila(so* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

    /// <summary>
    /// Frees the HGlobal buffer whose address is the converter's first word. There is no zero check
    /// here, unlike ilh.
    /// </summary>
    internal static void ilb(StringToAnsi* converter)
    {
      System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(*(long*) converter));
    }

  /// <summary>
  /// Frees the HGlobal buffer only when the stored address is nonzero.
  /// </summary>
  internal static void ilh(k.StringToAnsiChar* converter)
  {
    ulong buffer = (ulong) *(long*) converter;
    if (buffer != 0UL)
      System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr((long) buffer));
  }

  /// <summary>
  /// VariantClear releases whatever the variant holds and resets it to empty.
  /// </summary>
  internal static void ilo(ATL.CComVariant* variant) => VariantClear((tagVARIANT*) variant);

    /// <summary>
    /// Frees the BSTR stored in the first word. The slot itself is left holding the old value.
    /// </summary>
    internal static void ill(ATL.CComBSTR* bstr)
    {
      SysFreeString(*(long*) bstr);
    }

    /// <summary>
    /// Window-message hook that resizes the window's first child to fill it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ilz(
      AcApWPFDocWindow* window,
      HWND__* hwnd,
      uint message,
      ulong wParam,
      long lParam,
      long* lResult)
    {
      // Message 5 is the Win32 WM_SIZE message. Its lParam carries the new client width in the low
      // 16 bits and the height in the bits above.
      if (message == 5U)
      {
        // GetWindow with 5 (GW_CHILD) returns the first child window, or null when there is none.
        HWND__* child = GetWindow(hwnd, 5U);
        // For example, lParam 0x01E00280 sizes the child to 640 by 480 at position 0,0.
        if (child != null)
          SetWindowPos(child, 0L, 0, 0, (int) (lParam & (long) ushort.MaxValue), (int) (lParam >> 16), 0U);
      }
      // Returns false for every message and never writes lResult.
      return false;
    }

    /// <summary>
    /// Reads the window stored in the slot. imh below is identical.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static Autodesk.AutoCAD.Windows.WPFDocumentWindow img(ta* handle)
    {
      return (Autodesk.AutoCAD.Windows.WPFDocumentWindow) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
    }

    [System.Security.SecuritySafeCritical]
    internal static Autodesk.AutoCAD.Windows.WPFDocumentWindow imh(ta* handle)
    {
      return (Autodesk.AutoCAD.Windows.WPFDocumentWindow) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
    }

  /// <summary>
  /// Changes the target of the existing handle in place. The handle value stays the same, so the
  /// slot still needs exactly one later free through imj. Returns the same pointer so calls can be
  /// chained.
  /// </summary>
  [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static ta* imi(ta* handle, Autodesk.AutoCAD.Windows.WPFDocumentWindow value)
    {
      System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle);
      gcHandle.Target = (object) value;
      return handle;
    }

  [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static void imj(ta* handle)
    {
      ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
      *(long*) handle = 0L;
    }

  /// <summary>
  /// Allocates a new handle with a null target and stores its IntPtr in the slot. imi sets the
  /// window later and imj frees the handle.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  [System.Diagnostics.DebuggerStepThrough]
    internal static ta* imk(ta* handle)
    {
      *(long*) handle = (long) System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object) null));
      return handle;
    }

    [System.Security.SecuritySafeCritical]
    internal static Autodesk.AutoCAD.Windows.DocumentWindow iml(tb* handle)
    {
      return (Autodesk.AutoCAD.Windows.DocumentWindow) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
    }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
    internal static void imm(tb* handle)
    {
      ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
      *(long*) handle = 0L;
    }

  /// <summary>
  /// Forwards the same container address, viewed as two different types, to ink.
  /// </summary>
  internal static void ind(std.tj* container) => ink((std.tn*) container, (std.tp*) container);

  [System.Security.SecuritySafeCritical]
  internal static Autodesk.AutoCAD.Windows.DocumentWindow inf(tb* handle)
  {
    return (Autodesk.AutoCAD.Windows.DocumentWindow) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
  }

  [System.Security.SecuritySafeCritical]
  internal static Autodesk.AutoCAD.ApplicationServices.DocumentWindowCollection ing(tl* handle)
  {
    return (Autodesk.AutoCAD.ApplicationServices.DocumentWindowCollection) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void inh(tl* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

  /// <summary>
  /// Copies a slot by allocating a second, independent GCHandle to the source's target. Each slot
  /// must be freed separately, and freeing one leaves the other valid.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  internal static unsafe tb* inm(tb* target, tb* source)
  {
    long sourceHandle = *(long*) source;
    long newHandle = (long) System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc(((System.Runtime.InteropServices.GCHandle) new IntPtr(sourceHandle)).Target));
    *(long*) target = newHandle;
    return target;
  }

  /// <summary>
  /// Stores the pointer returned by inx in the container's first word.
  /// </summary>
  internal static void inv(std.tj* container)
  {
    *(long*) container = (long) inx((std.tp*) container);
  }

  internal static void iod(std.tm** target, std.tm** source)
  {
    *(long*) target = *(long*) source;
  }

  internal static void ioe(std.tm** target, std.tm** source)
  {
    *(long*) target = *(long*) source;
  }

  internal static ulong iog(std.tj* container)
  {
    return 384307168202282325UL;
  }

  /// <summary>
  /// Has an empty body and does nothing.
  /// </summary>
  internal static void delete(void* A_0, void* A_1, f.__clr_placement_new_t A_2)
  {
  }

  internal static void ioq(WritableAcDbObject* dbObject) => iop(dbObject);

  /// <summary>
  /// Each idle notification for the block stream runs one generateThumbnail call.
  /// </summary>
  internal static void OnIdleBlockStreamHandler()
  {
    generateThumbnail();
  }

    internal static void ipp(std.ub* container)
    {
      iqt((std.ul*) container);
    }

    /// <summary>
    /// Updates oldBlocks in place so it matches newBlocks by Key, keeping the existing item objects
    /// where it can. For example, old {A,B} and new {B,C} give {B,C}: A is marked invalid and
    /// removed, B is refreshed if its data differs, and C's object is appended.
    /// </summary>
    internal static void ipu(
      ObservableCollection<BlockDisplayItem> oldBlocks,
      ObservableCollection<BlockDisplayItem> newBlocks,
      BlockViewMode viewMode)
    {
      // Indexes the new items by key; for duplicate keys the first occurrence is kept.
      Dictionary<string, BlockDisplayItem> newBlocksByKey = new Dictionary<string, BlockDisplayItem>();
      foreach (BlockDisplayItem blockDisplayItem in newBlocks)
      {
        if (!newBlocksByKey.ContainsKey(blockDisplayItem.Key))
          newBlocksByKey.Add(blockDisplayItem.Key, blockDisplayItem);
      }
      // The old keys are captured before any removal, so the final loop can tell which new keys
      // were already present.
      Dictionary<string, BlockDisplayItem> oldBlocksByKey = new Dictionary<string, BlockDisplayItem>();
      foreach (BlockDisplayItem oldBlock in oldBlocks)
      {
        if (!oldBlocksByKey.ContainsKey(oldBlock.Key))
          oldBlocksByKey.Add(oldBlock.Key, oldBlock);
      }
      // Walks backwards so that RemoveAt does not shift the indexes still to be visited. IsValid
      // is cleared before the item leaves the list.
      for (int index = oldBlocks.Count - 1; index >= 0; --index)
      {
        if (!newBlocksByKey.ContainsKey(oldBlocks[index].Key))
        {
          oldBlocks[index].IsValid = false;
          oldBlocks.RemoveAt(index);
        }
      }
      foreach (BlockDisplayItem key in oldBlocks)
      {
        BlockDisplayItem blockDisplayItem;
        // Every key still in oldBlocks exists in newBlocksByKey after the removal loop, so this
        // indexer does not throw for a missing key.
        if ((blockDisplayItem = newBlocksByKey[key.Key]) != null && !key.isEqualTo(blockDisplayItem))
        {
          // Copies the new data into the existing item and resets its thumbnail, so an out-of-date
          // image is not kept.
          key.copyFrom(blockDisplayItem);
          key.resetThumbnail();
        }
      }
      // Appends the new item objects themselves, in newBlocks order, after all retained items.
      foreach (BlockDisplayItem newBlock in newBlocks)
      {
        if (!oldBlocksByKey.ContainsKey(newBlock.Key))
          oldBlocks.Add(newBlock);
      }
    }

    internal static void ipx(AcDragDropBlockIdsTracker* tracker)
    {
      iom((AcScopeGuard*) tracker);
    }

    /// <summary>
    /// Returns the first item whose tooltip flag equals bForTooltip, whose name matches blockName
    /// ignoring case, and whose image size equals width. Returns null if no item matches.
    /// </summary>
    internal static BlockDisplayItem ipz(
      AcString* blockName,
      int width,
      [MarshalAs(UnmanagedType.U1)] bool bForTooltip,
      List<Tuple<BlockDisplayItem, bool>> itemsToUpdate)
    {
      foreach (Tuple<BlockDisplayItem, bool> tuple in itemsToUpdate)
      {
        BlockDisplayItem blockDisplayItem = tuple.Item1;
        // Tooltip requests are compared against ToolTipImageSize, and others against
        // ThumbnailSize.
        int size = !bForTooltip ? blockDisplayItem.ThumbnailSize : blockDisplayItem.ToolTipImageSize;
        if (bForTooltip == tuple.Item2)
        {
          // Drawing items, and any item with SnapshotInfo, compare as an empty name, so they match
          // only an empty blockName.
          string itemName = blockDisplayItem.ItemType != ItemTypeEnum.kDrawing ? blockDisplayItem.Name : "";
          if (blockDisplayItem.SnapshotInfo != null)
            itemName = "";
          string requestedName = new string(gsv(blockName));
          if (string.Compare(itemName, requestedName, true) == 0 && size == width)
            return blockDisplayItem;
        }
      }
      return (BlockDisplayItem) null;
    }

    internal static void iqe(std.ty* container)
    {
      iqu((std.uj*) container);
    }

    /// <summary>
    /// If the holder is nonzero, runs mbo on the drag-drop data and then deletes it with a size of
    /// 112 bytes.
    /// </summary>
    internal static void iqq(std.ug* holder)
    {
      ulong address = (ulong) *(long*) holder;
      if (address == 0UL)
        return;
      AcBlockDragDropData* pBlockDD = (AcBlockDragDropData*) address;
      mbo(pBlockDD);
      delete((void*) pBlockDD, 112UL);
    }

    /// <summary>
    /// Stores the new pointer before releasing the old one, so the holder never refers to freed
    /// memory. mde(false) runs only when there was a previous object.
    /// </summary>
    internal static void iqr(std.uf* holder, Autodesk.AutoCAD.Internal.AcSetInsertingDrawingDirectlyStatus* _Ptr)
    {
      void* previous = (void*) *(long*) holder;
      *(long*) holder = (long) _Ptr;
      if (previous == null)
        return;
      mde(false);
      delete(previous, 1UL);
    }

    /// <summary>
    /// Releases the held object the same way as iqr, but leaves the holder's word unchanged.
    /// </summary>
    internal static void iqs(std.uf* holder)
    {
      ulong address = (ulong) *(long*) holder;
      if (address == 0UL)
        return;
      ulong _Val = address;
      mde(false);
      delete((void*) _Val, 1UL);
    }

    internal static void iqt(std.ul* container) => irj((std.ur*) container, (std.ut*) container);

    internal static void iqu(std.uj* container) => irl((std.uo*) container, (std.uu*) container);

    internal static void iqw(std.ue* container) => irr(container);

    internal static void iqy(std.uh* container) => irs(container);

    internal static void ira(std.ud* container) => irt(container);

    internal static void irc(std.uc* container) => iru(container);

    internal static void irq(ux* container) => isk(container);

    /// <summary>
    /// Stores isy's result in the container's first word. isn below does the same with isx.
    /// </summary>
    internal static void isj(std.ul* container) => *(long*) container = (long) isy((std.ut*) container);

    internal static void isn(std.uj* container) => *(long*) container = (long) isx((std.uu*) container);

    /// <summary>
    /// Calls irv only for a nonzero stored address.
    /// </summary>
    internal static void iso(std.vf* holder)
    {
      ulong address = (ulong) *(long*) holder;
      if (address == 0UL)
        return;
      irv(address);
    }

    internal static void isq(std.un** target, std.un** source)
    {
      *(long*) target = *(long*) source;
    }

  /// <summary>
  /// Releases the node through hah with a fixed size of 40 bytes.
  /// </summary>
  internal static void ist(std.ut* _Al, std.uq* _Ptr) => hah((void*) _Ptr, 40UL);

  internal static ulong itd(std.uj* container)
  {
    return 104811045873349725UL;
  }

    internal static ulong ith(std.uc* container)
    {
      return 88686269585142075UL;
    }

    internal static ulong itk(std.um* container)
    {
      return 2305843009213693951UL;
    }

    internal static void ito(std.un** target, std.un** source)
    {
      *(long*) target = *(long*) source;
    }

    internal static void itp(std.uq** target, std.uq** source)
    {
      *(long*) target = *(long*) source;
    }

    /// <summary>
    /// Passes the container's first word as the head to itz.
    /// </summary>
    internal static unsafe std.un* itx(std.uj* container, std.tz* value)
    {
      long head = *(long*) container;
      return itz((std.uu*) container, head, value);
    }

    internal static std.tz* iua(std.tz* _Location, std.tz* source) => iub(_Location, source);

    /// <summary>
    /// Bounds-checked move following the C runtime convention. It returns 0 on success, 22 (EINVAL)
    /// for a null pointer and 34 (ERANGE) when the destination is too small, and sets errno to
    /// match.
    /// </summary>
    internal static int iud(
      void* _Destination,
      ulong _DestinationSize,
      void* _Source,
      ulong _SourceSize)
    {
      // A zero-length copy succeeds at once, even if both pointers are null.
      if (_SourceSize == 0UL)
        return 0;
      if (_Destination == null)
      {
        *_errno() = 22;
        _invalid_parameter_noinfo();
        return 22;
      }
      if (_Source == null)
      {
        *_errno() = 22;
        _invalid_parameter_noinfo();
        return 22;
      }
      // Sizes are in bytes. For example, a 16-byte destination with a 24-byte source fails with 34
      // and copies nothing.
      if (_DestinationSize < _SourceSize)
      {
        *_errno() = 34;
        _invalid_parameter_noinfo();
        return 34;
      }
      // memmove is used so that overlapping source and destination ranges copy correctly.
      memmove(_Destination, _Source, _SourceSize);
      return 0;
    }

    /// <summary>
    /// Copies nCount object ids into a buffer holding nBufLen ids, 8 bytes per id. For example,
    /// nBufLen 10 and nCount 3 give a 80-byte destination and a 24-byte source. Counts of zero or
    /// less do nothing.
    /// </summary>
    internal static void iue(
      AcDbObjectId* pDest,
      int nBufLen,
      AcDbObjectId* pSource,
      int nCount,
      [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
    {
      if (nCount <= 0)
        return;
      if (bSameBuffer)
      {
        // When both ranges are in the same buffer, iud is used because its memmove handles
        // overlapping ranges.
        iud((void*) pDest, (ulong) nBufLen * 8UL, (void*) pSource, (ulong) nCount * 8UL);
      }
      else
      {
        iuj((void*) pDest, (ulong) nBufLen * 8UL, (void*) pSource, (ulong) nCount * 8UL);
      }
    }

    /// <summary>
    /// True only when hgf reports 0 for the two strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool hgg(AcString* left, AcString* acs)
    {
      return hgf(left, gsv(acs)) == 0;
    }

    /// <summary>
    /// Calls ium only when the holder's first word is nonzero.
    /// </summary>
    internal static void iuk(vj* holder)
    {
      if (*(long*) holder == 0L)
        return;
      ium((vk*) holder);
    }

    internal static void iuq(AcEdLivePreviewContextReactor* reactor)
    {
    }

    /// <summary>
    /// Passes the document to LivePreview and returns its status unchanged. The handlers below
    /// forward the remaining preview and recording phases the same way.
    /// </summary>
    internal static Acad.ErrorStatus iva(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      return LivePreview.OnPreviewWillStart(pDoc);
    }

    internal static void ivb(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      LivePreview.OnPreviewStarted(pDoc);
    }

    internal static void ivc(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      LivePreview.OnPreviewWillEnd(pDoc);
    }

    internal static void ivd(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      LivePreview.OnPreviewEnded(pDoc);
    }

    internal static unsafe Acad.ErrorStatus ive(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      return LivePreview.OnRecordingWillStart(pDoc);
    }

    internal static void ivf(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      LivePreview.OnRecordingStarted(pDoc);
    }

    internal static void ivg(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      LivePreview.OnRecordingWillEnd(pDoc);
    }

    internal static void ivh(AcMgdLivePreviewReactor* reactor, AcApDocument* pDoc)
    {
      LivePreview.OnRecordingEnded(pDoc);
    }

    /// <summary>
    /// Reads the preview context proxy from its slot. ivn frees that slot and zeroes it.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe Autodesk.AutoCAD.EditorInput.LivePreviewContextProxy ivm(vl* handle)
    {
      return (Autodesk.AutoCAD.EditorInput.LivePreviewContextProxy) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
    }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void ivn(vl* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

  [System.Security.SecuritySafeCritical]
  internal static LivePreviewActionBase ivo(vm* handle)
  {
    return (Autodesk.AutoCAD.EditorInput.LivePreviewActionBase) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
  }

  /// <summary>
  /// Replaces the action object in place, keeping the same handle value. ivq frees the handle.
  /// </summary>
  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
    internal static vm* ivp(vm* handle, LivePreviewActionBase value)
    {
      System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle);
      gcHandle.Target = (object) value;
      return handle;
    }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void ivq(vm* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

    /// <summary>
    /// Forwards to iwa with a default exact-arguments tag and returns the caller's result pointer,
    /// so the caller owns the storage.
    /// </summary>
    internal static unsafe std.mw* ivz(
      std.mw* result,
      AcString* _This_arg,
      AcString* name,
      bool* flag1,
      bool* flag2,
      bool* flag3,
      AcString* text,
      bool* flag4,
      bool* flag5,
      bool* flag6)
    {
      iwa(result, default(std._Exact_args_t), _This_arg, name, flag1, flag2, flag3, text, flag4, flag5, flag6);
      return result;
    }

    /// <summary>
    /// The data-value reactor callbacks here have empty bodies.
    /// </summary>
    internal static void iwh(AcDiDataValueReactor* reactor, resbuf* value)
    {
    }

    internal static void iwi(AcDiDataValueReactor* reactor, [MarshalAs(UnmanagedType.U1)] bool value)
    {
    }

    [System.Security.SecuritySafeCritical]
    internal static Autodesk.AutoCAD.Windows.Data.SysvarMonitorState iwq(nd* handle)
    {
      return (Autodesk.AutoCAD.Windows.Data.SysvarMonitorState) ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Target;
    }

    /// <summary>
    /// Same in-place target update as ivp, for the sysvar monitor state slot.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe nd* iwr(nd* handle, Autodesk.AutoCAD.Windows.Data.SysvarMonitorState value)
    {
      System.Runtime.InteropServices.GCHandle gcHandle = (System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle);
      gcHandle.Target = (object) value;
      return handle;
    }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void iws(nd* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

  /// <summary>
  /// Creates the slot with a null target. iwr sets the state later and iws frees the handle.
  /// </summary>
  [System.Security.SecuritySafeCritical]
  [System.Diagnostics.DebuggerStepThrough]
  internal static nd* iwt(nd* handle)
  {
    *(long*) handle = (long) System.Runtime.InteropServices.GCHandle.ToIntPtr(System.Runtime.InteropServices.GCHandle.Alloc((object) null));
    return handle;
  }

  internal static void ixb(wc* container) => ixc(container);

    /// <summary>
    /// Same as iue but for uint elements, at 4 bytes each. For example, nBufLen 8 and nCount 5 give
    /// a 32-byte destination and a 20-byte source.
    /// </summary>
    internal static unsafe void ixe(
      uint* pDest,
      int nBufLen,
      uint* pSource,
      int nCount,
      [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
    {
      if (nCount <= 0)
        return;
      if (bSameBuffer)
      {
        ixf((void*) pDest, (ulong) nBufLen * 4UL, (void*) pSource, (ulong) nCount * 4UL);
      }
      else
      {
        ixg((void*) pDest, (ulong) nBufLen * 4UL, (void*) pSource, (ulong) nCount * 4UL);
      }
    }

    /// <summary>
    /// Same checks and return codes as iud.
    /// </summary>
    internal static int ixf(
      void* _Destination,
      ulong _DestinationSize,
      void* _Source,
      ulong _SourceSize)
    {
      if (_SourceSize == 0UL)
        return 0;
      if (_Destination == null)
      {
        *_errno() = 22;
        _invalid_parameter_noinfo();
        return 22;
      }
      if (_Source == null)
      {
        *_errno() = 22;
        _invalid_parameter_noinfo();
        return 22;
      }
      if (_DestinationSize < _SourceSize)
      {
        *_errno() = 34;
        _invalid_parameter_noinfo();
        return 34;
      }
      memmove(_Destination, _Source, _SourceSize);
      return 0;
    }

    /// <summary>
    /// Caches this module's handle in hThisDll.
    /// </summary>
    internal static void ixh()
    {
      hThisDll = GetMyModuleHandle();
    }

    /// <summary>
    /// The managed layer starts in a fixed order: Application first, then LivePreview, idf, mkg and
    /// resource prefix registration, and finally AcWindows.dll is loaded through the extension
    /// loader.
    /// </summary>
    internal static void ManagedInit()
    {
      Autodesk.AutoCAD.ApplicationServices.Application.Initialize();
      LivePreview.Initialize();
      idf();
      mkg();
      Autodesk.AutoCAD.Windows.ResWebRequest.RegisterResPrefix();
      Autodesk.AutoCAD.Runtime.ExtensionLoader.Load("AcWindows.dll");
    }

    /// <summary>
    /// Teardown runs mkj, then GC.Collect and then GC.WaitForPendingFinalizers. This makes pending
    /// finalizers run before idk, LivePreview and Application are shut down.
    /// </summary>
    internal static void ManagedTerm()
    {
      mkj();
      GC.Collect();
      GC.WaitForPendingFinalizers();
      idk();
      LivePreview.Uninitialize();
      Autodesk.AutoCAD.ApplicationServices.Application.CleanUp();
      Autodesk.AutoCAD.Windows.PaletteSet.CleanUp();
    }

    /// <summary>
    /// The opaque packet is treated as the tab extension manager that Application.addTabs fills.
    /// </summary>
    internal static void ManagedInitDialog(void* pkt)
    {
      Autodesk.AutoCAD.ApplicationServices.Application.addTabs((CAdUiTabExtensionManager*) pkt);
    }

    /// <summary>
    /// Does nothing until UIBindings has been created.
    /// </summary>
    internal static void OnIdleHandler()
    {
      if (Autodesk.AutoCAD.ApplicationServices.Application.UIBindings == null)
        return;
      Autodesk.AutoCAD.ApplicationServices.Application.UIBindings.Notify();
    }

    /// <summary>
    /// Inserts through iyk and returns the caller-supplied result pointer.
    /// </summary>
    internal static unsafe std.wp* ixq(std.wj* container, std.wp* result, std.wm* _Val)
    {
      iyk((std.wn*) container, result, _Val);
      return result;
    }

    internal static std.wk* ixw(std.wk* iterator)
    {
      iza((std.wh*) iterator);
      return iterator;
    }

    /// <summary>
    /// Returns the address 32 bytes past the node the iterator points at.
    /// </summary>
    internal static std.wu* ixx(std.wk* iterator)
    {
      return (std.wu*) (*(long*) iterator + 32L);
    }

    /// <summary>
    /// Two iterators are equal when their first words, the node pointers, are identical.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ixy(std.wv* left, std.wv* _Right)
    {
      return *(long*) left == *(long*) _Right;
    }

    internal static unsafe std.wk* ixz(std.wn* container, std.wk* result, ATL.bg* _Keyval)
    {
      *(long*) result = (long) iyl(container, _Keyval);
      return result;
    }

    /// <summary>
    /// Sets the result to the container's first word.
    /// </summary>
    internal static std.wk* iyb(std.wn* container, std.wk* result)
    {
      *(long*) result = *(long*) container;
      return result;
    }

  internal static void iyd(std.wn* container) => iym((std.wx*) container, (std.wy*) container);

  internal static void iyg(std.wl* container) => iyq(container);

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal static std.wo* iyh(std.wo* value)
    {
      return value;
    }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void iyr(wr* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

  [System.Diagnostics.DebuggerStepThrough]
  [System.Security.SecurityCritical]
  internal static void iys(wt* handle)
  {
    ((System.Runtime.InteropServices.GCHandle) new IntPtr(*(long*) handle)).Free();
    *(long*) handle = 0L;
  }

  /// <summary>
  /// Calls iyq only for a nonzero stored address.
  /// </summary>
  internal static void iyz(std.xc* holder)
  {
    ulong address = (ulong) *(long*) holder;
    if (address == 0UL)
      return;
    iyq(address);
  }

    /// <summary>
    /// Pointer version of iue: 8 bytes per element, the overlap-safe path through jab when
    /// bSameBuffer is set, and jac otherwise.
    /// </summary>
    internal static void izd(
      void** pDest,
      int nBufLen,
      void** pSource,
      int nCount,
      [MarshalAs(UnmanagedType.U1)] bool bSameBuffer)
    {
      if (nCount <= 0)
        return;
      if (bSameBuffer)
      {
        jab((void*) pDest, (ulong) nBufLen * 8UL, (void*) pSource, (ulong) nCount * 8UL);
      }
      else
      {
        jac((void*) pDest, (ulong) nBufLen * 8UL, (void*) pSource, (ulong) nCount * 8UL);
      }
    }

  internal static ulong izn(std.wl* container)
  {
    return 2305843009213693951UL;
  }

  internal static void izp(std.ww** target, std.ww** source)
  {
    *(long*) target = *(long*) source;
  }

  internal static ulong izr(std.wn* container)
  {
    return 384307168202282325UL;
  }

  /// <summary>
  /// The linker reactor callbacks here have empty bodies.
  /// </summary>
  internal static void izu(AcRxDLinkerReactor* reactor, char* moduleName)
  {
  }

  internal static void izv(AcRxDLinkerReactor* reactor, char* moduleName)
  {
  }

  internal static void izw(AcRxDLinkerReactor* reactor, char* moduleName)
  {
  }

  internal static void izx(AcRxDLinkerReactor* reactor, char* moduleName)
  {
  }

  /// <summary>
  /// Returns false for every factory.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  internal static unsafe bool izz(AcMgObjectFactoryBase* factory) => false;
}
