/*
 * Caches rendered block preview images per drawing so they can be reused. Data sits in a two-level
 * map: a file-name key leads to a map from block name to a list of entries, each told apart by
 * width, height and background color. The constructor attaches handlers to every open drawing's
 * database and to document creation, and later drawings get an empty map and the same handlers.
 * When a block table record is modified, erased or unappended, every entry for that block name is
 * dropped, and a destroyed database loses its whole map. Lookups and additions with no file name
 * fall back to ikg().
 */
namespace Autodesk.AutoCAD.Internal;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using static Module1;

public partial class DbBlockImageCache
{
  public class AcGsColorRef
  {
    public int m_red;

    public int m_green;

    public int m_blue;

    public int m_filler;

    /// <summary>
    /// Equal only when all four channels match, m_filler included: (255,0,0,0) and (255,0,0,1)
    /// differ.
    /// </summary>
    public bool op_Equality(AcGsColorRef c2)
    {
      return m_blue == c2.m_blue && m_green == c2.m_green && m_red == c2.m_red && m_filler == c2.m_filler;
    }

    public AcGsColorRef()
    {
      m_red = 0;
      m_green = 0;
      m_blue = 0;
      m_filler = 0;
    }
  }

  public enum ImageCacheType
  {
    kNormal,
    kNAPlaceHolder
  }

  /// <summary>
  /// Lookup and insert key: mFileName picks the drawing (empty means the ikg() fallback),
  /// mBlockName picks the block, and width, height and background color pick one entry in that
  /// block's list.
  /// </summary>
  public class BlockImageCacheKey
  {
    public string? mFileName;

    public string? mBlockName;

    public int mWidth;

    public int mHeight;

    public AcGsColorRef? mBackgroundColor;

    public BlockImageCacheKey()
    {
      mWidth = 0;
      mHeight = 0;
    }
  }

  public class BlockImageCacheStruct
  {
    public int mWidth;

    public int mHeight;

    public AcGsColorRef? mGsColor;

    public ImageSource? mImageSource;

    public string? mPreviewImagePath;

    /// <summary>
    /// Copied from the caller's struct by addToCache; lookups never compare it.
    /// </summary>
    public ImageCacheType mImageCacheType;

    public BlockImageCacheStruct()
    {
      mWidth = 0;
      mHeight = 0;
      mGsColor = null;
      mImageSource = null;
      mPreviewImagePath = null;
      mImageCacheType = ImageCacheType.kNormal;
    }
  }

  /// <summary>
  /// Values are declared as object, but every write in this class stores a Dictionary from block
  /// name to entry list; the is-checks below skip any other value.
  /// </summary>
  private Dictionary<string, object>? mDbBlockImageCache;

  public DbBlockImageCache()
  {
    mDbBlockImageCache = new Dictionary<string, object>();
    addDbReactors();
  }

  public void OnDocumentCreated(object? sender, DocumentCollectionEventArgs? e)
  {
    if (e != null && !((DisposableWrapper)(object)e.Document == (DisposableWrapper)null))
    {
      Database database = e.Document.Database;
      if ((DisposableWrapper)(object)database == (DisposableWrapper)null)
      {
        GC.KeepAlive(this);
        return;
      }
      string? fileName = DbToFileName(database);
      Dictionary<string, List<BlockImageCacheStruct>?> value = new Dictionary<string, List<BlockImageCacheStruct>?>();
      // Overwrites any map already held under this key, so a reopened file starts with no cached
      // images.
      mDbBlockImageCache[fileName] = value;
      database.DatabaseToBeDestroyed += OnDatabaseToBeDestroyed;
      database.ObjectModified += OnObjectModified;
      database.ObjectErased += OnObjectErased;
      database.ObjectUnappended += OnObjectUnAppended;
      GC.KeepAlive(this);
    }
    else
    {
      GC.KeepAlive(this);
    }
  }

  public void OnDatabaseToBeDestroyed(object? sender, EventArgs e)
  {
    Database database = sender as Database;
    if ((DisposableWrapper)(object)database == (DisposableWrapper)null)
    {
      GC.KeepAlive(this);
      return;
    }
    string fileName = DbToFileName(database);
    mDbBlockImageCache.Remove(fileName);
    GC.KeepAlive(this);
  }

  public void OnObjectModified(object? sender, ObjectEventArgs? e)
  {
    // Modifications clear the cache only when mak() returns true; erase and unappend always do.
    if (mak() == false)
    {
      GC.KeepAlive(this);
      return;
    }
    resetBlockBitmapCache(e.DBObject);
    GC.KeepAlive(this);
  }

  public void OnObjectErased(object? sender, ObjectErasedEventArgs? e)
  {
    resetBlockBitmapCache(e.DBObject);
    GC.KeepAlive(this);
  }

  public void OnObjectUnAppended(object? sender, ObjectEventArgs? e)
  {
    resetBlockBitmapCache(e.DBObject);
    GC.KeepAlive(this);
  }

  public bool getCachedBlockBitmap(BlockImageCacheKey? queryKey, ref BlockImageCacheStruct? result)
  {
    string text = queryKey.mFileName;
    if (string.IsNullOrEmpty(text))
    {
      text = ikg();
    }
    // Drawings open before construction get no map until addToCache creates one, so lookups on
    // them miss until then.
    if (!mDbBlockImageCache.ContainsKey(text))
    {
      GC.KeepAlive(this);
      return false;
    }
    if (mDbBlockImageCache[text] is Dictionary<string, List<BlockImageCacheStruct>?> dictionary)
    {
      AcGsColorRef acGsColorRef = queryKey.mBackgroundColor;
      string blockName = queryKey.mBlockName;
      if (!dictionary.ContainsKey(blockName))
      {
        GC.KeepAlive(this);
        return false;
      }
      List<BlockImageCacheStruct>.Enumerator enumerator = dictionary[blockName].GetEnumerator();
      if (enumerator.MoveNext())
      {
        while (true)
        {
          BlockImageCacheStruct current = enumerator.Current;
          // The first entry whose size and background color all match wins; addToCache appends
          // without checking, so a later duplicate is never returned.
          if (current.mWidth == queryKey.mWidth && current.mHeight == queryKey.mHeight && current.mGsColor.op_Equality(acGsColorRef))
          {
            result = current;
            GC.KeepAlive(this);
            return true;
          }
          if (!enumerator.MoveNext())
          {
            break;
          }
        }
      }
    }
    return false;
  }

  public void addToCache(BlockImageCacheKey? key, BlockImageCacheStruct? cache)
  {
    string text = key.mFileName;
    if (string.IsNullOrEmpty(text))
    {
      text = ikg();
    }
    if (!mDbBlockImageCache.ContainsKey(text))
    {
      // Creates the drawing's map on first insert, covering drawings that OnDocumentCreated never
      // saw.
      mDbBlockImageCache[text] = new Dictionary<string, List<BlockImageCacheStruct>?>();
    }
    if (mDbBlockImageCache[text] is Dictionary<string, List<BlockImageCacheStruct>?> dictionary)
    {
      AcGsColorRef backgroundColor = key.mBackgroundColor;
      string blockName = key.mBlockName;
      if (!dictionary.ContainsKey(blockName))
      {
        dictionary[blockName] = new List<BlockImageCacheStruct>();
      }
      // Size and color come from the key, not from cache; only the image, preview path and type
      // are taken from cache, and the entry is appended even if an equal one exists.
      dictionary[blockName].Add(new BlockImageCacheStruct
      {
        mGsColor = backgroundColor,
        mWidth = key.mWidth,
        mHeight = key.mHeight,
        mImageSource = cache.mImageSource,
        mPreviewImagePath = cache.mPreviewImagePath,
        mImageCacheType = cache.mImageCacheType
      });
    }
    GC.KeepAlive(this);
  }

  public void addDbReactors()
  {
    DocumentCollection documentManager = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
    IEnumerator enumerator = documentManager.GetEnumerator();
    if (enumerator.MoveNext())
    {
      do
      {
        Document document = enumerator.Current as Document;
        if (!((DisposableWrapper)(object)document == (DisposableWrapper)null))
        {
          Database database = document.Database;
          database.DatabaseToBeDestroyed += OnDatabaseToBeDestroyed;
          database.ObjectModified += OnObjectModified;
          database.ObjectErased += OnObjectErased;
          database.ObjectUnappended += OnObjectUnAppended;
        }
      }
      while (enumerator.MoveNext());
    }
    // Lets drawings opened after construction get a map and handlers through OnDocumentCreated.
    documentManager.DocumentCreated += OnDocumentCreated;
    GC.KeepAlive(this);
  }

  private void resetBlockBitmapCache(DBObject? dbObj)
  {
    // Only block table records matter; other objects, or records without a database, leave the
    // cache untouched.
    BlockTableRecord? blockTableRecord = dbObj as BlockTableRecord;
    if ((DisposableWrapper)(object)blockTableRecord == (DisposableWrapper)null)
    {
      GC.KeepAlive(this);
    }
    else if ((DisposableWrapper)(object)((DBObject)blockTableRecord).Database == (DisposableWrapper)null)
    {
      GC.KeepAlive(this);
    }
    else
    {
      string fileName = DbToFileName(((DBObject)blockTableRecord).Database);
      Dictionary<string, object> obj = mDbBlockImageCache;
      if (!obj.ContainsKey(fileName))
      {
        GC.KeepAlive(this);
        return;
      }
      if (!(mDbBlockImageCache[fileName] is Dictionary<string, List<BlockImageCacheStruct>?> dictionary))
      {
        GC.KeepAlive(this);
        return;
      }
      // Removes by block name, so all sizes and colors cached for that block go at once.
      dictionary.Remove(((SymbolTableRecord)blockTableRecord).Name);
      GC.KeepAlive(this);
    }
  }
}
