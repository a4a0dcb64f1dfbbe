/*
 * Captures registry values in memory instead of writing them to the registry, and packs the files
 * those values point to into the product's zip archive. An entry is first registered in the data
 * file's node list. Each value is then recorded as a named pair by WriteDestinationValue, and
 * CopyFiles zips the referenced files and lists them on that pair. GetFiles later extracts those
 * files again and drops any that fail. The remaining members read back from the stored pairs and
 * the node list, so captured entries can also serve as a source.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Security.AccessControl;
using Autodesk.AutoCAD.Customization;
using System.Collections.Generic;


namespace Autodesk.AutoCAD.CustomMigrator
{
#region class MachineRegEntry
  /// <summary>
  /// Registry node whose values are held in memory rather than written to HKCU.
  /// </summary>
  public class MachineRegEntry : RegEntry
  {
    /// <summary>
    /// One pair per captured value name, each carrying the list of files that value references.
    /// </summary>
    private RegValuePairCollection _values;

    internal RegValuePairCollection Values
    {
      get 
      {
        return this._values;
      }
    }
    
    public MachineRegEntry():base()
    {
      _values = new RegValuePairCollection();
    }

    public MachineRegEntry(string nodeName, ProductInfo prodInfo): base(nodeName, prodInfo)
    {
      _values = new RegValuePairCollection();
    }

    /// <summary>
    /// No registry key is created: the entry only joins the data file's node list, which
    /// GetSrcSubKeyNames later scans, and it always reports success.
    /// </summary>
    internal override bool CreateDestinationEntry()
    {      
      _prodInfo.dataFile.RegNodes.Add(this);
      return true;
    }

    internal override void DeleteDestinationEntry()
    {
    }

    /// <summary>
    /// The source counts as valid only when the node, with the WOW segment stripped, opens under
    /// HKCU; the key is closed at once because only its existence matters.
    /// </summary>
    internal override bool ValidateSource()
    {
      RegistryKey curUserKey = Registry.CurrentUser;

      RegistryKey key = curUserKey.OpenSubKey(Migrator.StripWOWFromCURegKey(NodeName));
      if (key == null)
      {
          return false;
      }
      key.Close();
      return true;
    }

    /// <summary>
    /// Returns false, adding nothing, when NodeName is null or the current value type is not
    /// string, DWORD or binary. A SystemException is swallowed and leaves the result true.
    /// </summary>
    internal override bool WriteDestinationValue(ProfileMigrator profileMigrator, RegWalker.RegEntryAction action)
    {
      if (NodeName == null)
        return false;

      bool bRet = true;
      //If we hit some key we can't write to we just skip it.
      try
      {
          switch (CurrentValType)
          {

              case RegEntry.ValType.String:
                  _values.Add(new RegValuePair(currentValueName, StringVal));
                  break;
              case RegEntry.ValType.DWord:
                  _values.Add(new RegValuePair(currentValueName, DWordVal));
                  break;
              case RegEntry.ValType.Binary:
                  _values.Add(new RegValuePair(currentValueName, ArrayVal));
                  break;
              default:
                  bRet = false;
                  break;
          }
      }
      catch (System.SystemException e)
      {
          string.Format("User does not have proper permission to write to this key. But they should because it is in HKCU. Name:{0} Msg:{1}", currentValueName, e.Message);
      }
      return bRet;
    }

    internal override System.Collections.Specialized.StringCollection GetFiles(string profileName)
    {
      System.Collections.Specialized.StringCollection files = new System.Collections.Specialized.StringCollection();
      //Note: the Migrator may reset the currentValueName to account for backwards compatibility - so we need
      //      to get a copy from the value obtained and use that instead
      RegValuePair val = _values.FindWithName(currentValueName);

      StringCollection badREFFiles = new StringCollection();
      foreach (string filePath in val.Files)
      {
          String filename = ProfileMigrator.RemovePathRoot(filePath);
          try
          {
              // A zero result counts as success, but the file is returned only if it then exists
              // on disk; a nonzero result or an exception marks the path as bad.
              if (_prodInfo.zipInt.unzipFile(filename, _prodInfo.m_zipExtractDir, 1) == 0)
              {
                  string destFile = _prodInfo.m_zipExtractDir + "\\" + filename;
                  if (File.Exists(destFile))
                  {
                      files.Add(destFile);
                  }
              }
              else 
              {
                  badREFFiles.Add(filePath);
              }
          }
          catch(Exception)
          {
              badREFFiles.Add(filePath);
              string errMsg = string.Format(ProfileMigrator.LocalResources.GetString("ERROR_FILE_EXTRACT"), Path.Combine(_prodInfo.m_zipExtractDir, filename));

              Migrator.logger.LogXMLElement(LogOperation.Registry, LogCategory.Error, errMsg);

              Migrator.m_bErrors = true;
          }
      }

      // Bad paths are removed after the loop, since changing val.Files while enumerating it would
      // make the enumerator throw.
      foreach (String filePath in badREFFiles)
      {
          val.Files.Remove(filePath);
      }
      return files;
    }

    internal override void CopyFiles(ProfileMigrator profileMigrator, RegValuePair sourceValue, System.Collections.Specialized.StringCollection actualFilePaths)
    {
      // Without a current value name there is no pair to attach files to.
      if (currentValueName == null || currentValueName.Length == 0)
      {
        return;
      }

      // Rules are checked in order; the first rule that has an extension and whose source key
      // matches handles the value, and both branches below end the loop with break.
      for(int i=0; i<profileMigrator.DestProfile.TransRule.Length; i++)
      {
        MigrationAppProfileTransRule aProfileTransRule = (MigrationAppProfileTransRule) profileMigrator.DestProfile.TransRule[i];
        if(aProfileTransRule.Extension == null)
        {
          continue;
        }
        if(RegKeyMatch(aProfileTransRule.SrcRegKey))
        {
          if(StringVal == null || StringVal.Length == 0 || StringVal == ".")
          {
            return;
          }
          string theFile = StringVal;
          // Example: extension "CUIX" and value "C:\menus\acad" give "C:\menus\acad.cuix"; a value
          // already ending in ".cuix", in any case, is left alone.
          string theExtension = "." + aProfileTransRule.Extension.ToLowerInvariant();
          //A specified extension without a wildcard
          if(theFile.ToLowerInvariant().EndsWith(theExtension) == false)
          {
            theFile += theExtension;
          }
          // A value with no ';' that names an existing file is zipped as a single file; anything
          // else is treated as a search-path list.
          if(theFile.Contains(";") == false && File.Exists(theFile) == true)
          {

              //The menu file or enterprise menu file needs special handling
              //   migrating this file requires migrating all of the support files
              _prodInfo.zipInt.addFileToZip(theFile);
              // FindWithName is used without a null check, so the pair for currentValueName must
              // already have been added by WriteDestinationValue.
              RegValuePair theRegValuePair = _values.FindWithName(currentValueName);
              theRegValuePair.Files.Add(theFile);
              // For main and enterprise menu files, the customization file is opened and each
              // partial CUI file it names is resolved through the support search path, then zipped
              // only if it exists.
              if (RegKeyMatch(@"General Configuration\MenuFile") || RegKeyMatch(@"General Configuration\EnterpriseMenuFile"))
              {
                  if (CurrentValType == RegEntry.ValType.String)
                  {
                      String menu = StringVal;
                      CustomizationSection cs = new CustomizationSection(menu);
                      foreach (String filePath in ((StringCollection)cs.PartialCuiFiles))
                      {
                          String cstmFile = Migrator.FindFirstDefaultSupportFile(_prodInfo.isAcad, filePath, _prodInfo.m_regRootKey);
                          if (File.Exists(cstmFile))
                          {
                              _prodInfo.zipInt.addFileToZip(cstmFile);
                              theRegValuePair.Files.Add(cstmFile);
                          }
                      }
                  }
              }
              break;
          }
          else
          {
            //This case is a semi-colon delimited list of folders with optional extensions suffixed by a '/'
            //Example:
            //              c:\Folder1/dwt;c:\Folder2;c:\Folder3/wks;c:\folder4/dxf;c:\folder5;dwt	    
            bool isToolPaletteSettings = false;
            if(RegKeyMatch(@"General\ToolPalettePath") || RegKeyMatch(@"General\AuthorPalettePath"))
            {
              isToolPaletteSettings = true;
            }
            // Every rule extension is paired with every path, e.g. "dwt;dws" against "c:\a;c:\b"
            // gives four searches. The count of 100 caps each split, leaving any text past the
            // 99th ';' in the last element.
            string[] extensions = aProfileTransRule.Extension.Split(new char[] { ';' }, 100); //list of extensions from the rule
            string[] searchPaths = StringVal.Split(new char[] { ';' }, 100); //list of paths in the registry setting from the user
            foreach(string ext in extensions)
            {
              foreach(string spath in searchPaths)
              {
                if (spath.Length == 0)
                  continue;
                try
                {
                    // Check if the path is a local one or from a network share
                    bool isNetwork = false;
                    // Environment variables are expanded before the root is taken. Only a
                    // three-character root such as "C:\" is checked for drive type. Any other
                    // root, including a UNC share or the empty root of a relative path, is treated
                    // as networked.
                    string root = Path.GetPathRoot(_prodInfo.EnvVars.Expand(spath));

                    if (root != null && root.Length == 3) // drive letter followed by colon backslash
                    {
                        DriveInfo di = new DriveInfo(root);
                        if (di.DriveType == DriveType.Network) // Network drive
                            isNetwork = true;
                    }
                    else // UNC path
                        isNetwork = true;

                    // Networked locations are skipped unless the migrator was told to include
                    // networked files.
                    if (isNetwork && profileMigrator.IncludeNetworkedFiles == false)
                        continue;

                    // Tool palette paths also search their image and palette subfolders; other
                    // settings search only the given folder.
                    string[] fileList = null;
                    if(isToolPaletteSettings)
                    {
                      fileList = CreateToolPaletteFileList(spath, ext);
                    }
                    else
                    {
                      fileList = CreateFileList(spath, ext);
                    }
                    if(fileList != null)
                    {
                      foreach(string filePath in fileList)
                      {
                        _prodInfo.zipInt.addFileToZip(filePath);
                        RegValuePair theRegValuePair = _values.FindWithName(currentValueName);
                        theRegValuePair.Files.Add(filePath);
                      }
                    }
              }
              catch(ArgumentException)
              {
              }
              }
            }
            break;
          }
        }
      }
    }

    /// <summary>
    /// Searches four folders: the path itself and its Palettes folder for the given extension, and
    /// the Images and Palettes\Images folders for bmp, jpg, png, gif and tif. Results are
    /// concatenated without removing duplicates.
    /// </summary>
    private string[] CreateToolPaletteFileList(string path, string extension)
    {
      string images = Path.Combine("Palettes", "Images");
      string[] imageExtensions = {"bmp", "jpg", "png", "gif", "tif"};
      StringCollection files = new StringCollection();
      var toolPaletteLocations = new[]
      {
        new { Path = path, Ext = extension },
        new { Path = Path.Combine(path, "Images"), Ext = String.Join(";", imageExtensions) },
        new { Path = Path.Combine(path, "Palettes"), Ext = extension },
        new { Path = Path.Combine(path, images), Ext = String.Join(";", imageExtensions) }
      };
      foreach (var toolPaletteInfo in toolPaletteLocations)
      {
        // Empty entries are dropped, so an empty extension produces no search in that folder.
        string[] extArray = toolPaletteInfo.Ext.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string currentExtension in extArray)
        {
            // A null result from CreateFileList is simply skipped.
            string[] fileList = CreateFileList(toolPaletteInfo.Path, currentExtension);
          if(fileList != null)
          {
            files.AddRange(fileList);
          }
        }
      }
      string[] files2 = new string[files.Count];
      files.CopyTo(files2, 0);
      return files2;
    }

    /// <summary>
    /// Names come back in the order the values were captured.
    /// </summary>
    internal override System.Collections.Specialized.StringCollection GetSrcValueNames()
    {
      System.Collections.Specialized.StringCollection valueNames = new System.Collections.Specialized.StringCollection();

      foreach (RegValuePair aValue in _values)
      {
        valueNames.Add(aValue.Name);
      }
      return valueNames;
    }

    /// <summary>
    /// Returns null when no pair with that name was captured.
    /// </summary>
    internal override object GetSrcValue(string valueName)
    {
      RegValuePair val = _values.FindWithName(valueName);
      if (val == null)
      {
        return null;
      }
      return val.Value;
    }

    /// <summary>
    /// Immediate child names come from the node list by case-insensitive prefix match. For node
    /// "Profiles\P1", "Profiles\P1\General" yields "General", while "Profiles\P1\General\X" is
    /// excluded by the backslash test. Duplicate nodes yield duplicate names.
    /// </summary>
    internal override StringCollection GetSrcSubKeyNames()
    {
      StringCollection subkryNames = new StringCollection();
      foreach (RegEntry re in _prodInfo.dataFile.RegNodes)
      {
          string keyName = this.NodeName + @"\";
          // The length check excludes the node itself, whose name with a trailing backslash can
          // never be shorter than a match.
          if (keyName.Length < re.NodeName.Length && re.NodeName.ToLowerInvariant().StartsWith(keyName.ToLowerInvariant()))
          {
              string subKeyRelativePath = re.NodeName.Substring(keyName.Length);
              if (!subKeyRelativePath.Contains(@"\"))
              {
                  subkryNames.Add(subKeyRelativePath);
              }
          }
      }
      return subkryNames;
    }
  }
#endregion
}
