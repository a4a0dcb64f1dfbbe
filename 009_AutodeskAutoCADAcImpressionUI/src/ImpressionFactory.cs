/*
 * Finds Impression versions from two sources and ranks them newest first. One source is running
 * instances in the COM Running Object Table, which carry a live object. The other is classes
 * registered in the Impression component category, plus the first-generation class if its CLSID
 * key exists. Every candidate becomes a proxy through CreateImpression, which drops any whose
 * Impression.exe is not on disk. SortImpressions merges the two lists, drops registry entries
 * whose version is already present, and sorts descending, so index 0 is always the newest.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.AcImpressionUI.ImpressionTypeLib;
using System.Runtime.InteropServices.ComTypes;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    public class ImpressionFactory
    {
        /// <summary>
        /// Predicate for GetImpression; it returns true for the proxy the caller wants.
        /// </summary>
        public delegate bool ImpressionFilter(AImpressionProxy impression);
        
        /// <summary>
        /// Compares just two candidates: the newest running instance and the registry's default
        /// class. Either may be missing. With equal versions, the running instance wins, because
        /// SortImpressions keeps ROT entries over registry duplicates.
        /// </summary>
        public AImpressionProxy GetDefaultImpression()
        {
            AImpressionProxy defaultImpressionFromROT = GetDefaultImpressionFromROT();
            AImpressionProxy defaultImpressionFromRegistry = GetDefaultImpressionFromRegistry();

            List<AImpressionProxy> impressionsFromROT = new List<AImpressionProxy>();
            List<AImpressionProxy> impressionsFromRegistry = new List<AImpressionProxy>();
            if (defaultImpressionFromROT != null)
            {
                impressionsFromROT.Add(defaultImpressionFromROT);
            }
            if (defaultImpressionFromRegistry != null)
            {
                impressionsFromRegistry.Add(defaultImpressionFromRegistry);
            }

            AImpressionProxy newestImpression = GetNewestImpression(impressionsFromROT, impressionsFromRegistry);
            return newestImpression;
        }

        /// <summary>
        /// Walks the merged list newest first, so the newest proxy that passes the filter is
        /// returned. Returns null if none passes or nothing is installed.
        /// </summary>
        public AImpressionProxy GetImpression(ImpressionFilter filter)
        {
            AImpressionProxy impressionFounded = null;
            IList<AImpressionProxy> impressions = GetImpressions();
            foreach (AImpressionProxy impression in impressions)
            {
                if (filter(impression))
		        {
                    impressionFounded = impression;
                    break;
		        }
            }
            return impressionFounded;
        }

        public IList<AImpressionProxy> GetImpressions()
        {
            IList<AImpressionProxy> impressionsFromROT = GetImpressionsFromROT();
            IList<AImpressionProxy> impressionsFromRegistry = GetImpressionsFromRegistry();
            IList<AImpressionProxy> items = SortImpressions(impressionsFromROT, impressionsFromRegistry);
            return items;
        }

        /// <summary>
        /// Returns null when both lists are empty or null.
        /// </summary>
        private AImpressionProxy GetNewestImpression(IList<AImpressionProxy> impressionsFromROT, IList<AImpressionProxy> impressionsFromRegistry)
        {
            AImpressionProxy newestImpression = null;

            IList<AImpressionProxy> items = SortImpressions(impressionsFromROT, impressionsFromRegistry);
            if (items.Count > 0)
            {
                newestImpression = items[0];
            }

            return newestImpression;
        }

        /// <summary>
        /// ROT proxies go in first and unconditionally. A registry proxy is added only if no entry
        /// already in the list has the same version. For example, a running 2.0 and a registered
        /// 2.0 leave just the running one.
        /// </summary>
        private IList<AImpressionProxy> SortImpressions(IList<AImpressionProxy> impressionsFromROT, IList<AImpressionProxy> impressionsFromRegistry)
        {
            List<AImpressionProxy> items = new List<AImpressionProxy>();
            if (impressionsFromROT != null)
            {
                items.AddRange(impressionsFromROT);
            }
            if (impressionsFromRegistry != null)
            {
                foreach (AImpressionProxy impression in impressionsFromRegistry)
                {
                    int index = items.FindIndex(item => item.CompareTo(impression) == 0);
                    if (index == -1)
                    {
                        items.Add(impression);
                    }
                }
            }

            // The comparison is negated, so the sort is descending by version. Example: 1.0, 3.0,
            // 2.0 become 3.0, 2.0, 1.0.
            items.Sort(new Comparison<AImpressionProxy>((item1, item2) => { return -item1.CompareTo(item2); }));
            return items;
        }

        /// <summary>
        /// Any exception ends the scan, and the proxies found so far are returned. The finally
        /// block releases the enumerator and the table.
        /// </summary>
        private IList<AImpressionProxy> GetImpressionsFromROT()
        {
            IList<AImpressionProxy> items = new List<AImpressionProxy>();
            IRunningObjectTable runningObjectTable = null; 
            IEnumMoniker enumMoniker = null;
            IMoniker[] monikers = new IMoniker[1];
            try
            {
                int hr = -1;

                hr = OLE32.GetRunningObjectTable(0, out runningObjectTable);
                if (hr != 0)
                {
                    return items;
                }
                runningObjectTable.EnumRunning(out enumMoniker);
                enumMoniker.Reset();

                IntPtr pNumFetched = IntPtr.Zero; 
                // Next returns 0 while it fetches a moniker into monikers[0]. pNumFetched is
                // passed as zero, so the fetched count is not reported.
                while (enumMoniker.Next(1, monikers, pNumFetched) == 0) 
                {
                    IBindCtx bindCtx;
                    // A fresh bind context is needed to read each display name, and it is released
                    // straight after. A failure to create one ends the scan early with the results
                    // so far.
                    hr = OLE32.CreateBindCtx(0, out bindCtx);
                    if (hr != 0)
                    {
                        return items;
                    }
                    string displayName;
                    monikers[0].GetDisplayName(bindCtx, null, out displayName);
                    Marshal.ReleaseComObject(bindCtx);

                    // Only monikers whose display name starts with this prefix are taken. The
                    // class ID is the text from the first '{' to the first '}', braces included,
                    // which is the form the Guid constructor accepts.
                    if (displayName.StartsWith("!Autodesk.Impression."))
                    {
                        int idx1 = displayName.IndexOf('{');
                        int idx2 = displayName.IndexOf('}');
                        if (idx1 != -1 && idx2 != -1)
                        {
                            Guid classID = new Guid(displayName.Substring(idx1, idx2 - idx1 + 1));
                            object obj;
                            // The running object is passed on. If it does not implement
                            // IImpressionObject, the cast gives null and the proxy later creates
                            // its own instance when needed.
                            hr = runningObjectTable.GetObject(monikers[0], out obj);
                            if (obj != null && hr == 0)
                            {
                                AImpressionProxy impression = CreateImpression(classID, obj as IImpressionObject);
                                if (impression != null)
                                {
                                    items.Add(impression);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (enumMoniker != null)
                {
                    Marshal.ReleaseComObject(enumMoniker);
                }
                if (runningObjectTable != null)
                {
                    Marshal.ReleaseComObject(runningObjectTable);
                }
            }
            return items;
        }

        /// <summary>
        /// Passing null for the registry list makes this the highest version among running
        /// instances only.
        /// </summary>
        private AImpressionProxy GetDefaultImpressionFromROT()
        {
            IList<AImpressionProxy> impressionsFromROT = GetImpressionsFromROT();
            return GetNewestImpression(impressionsFromROT, null);
        }

        /// <summary>
        /// Null when no default class can be found, or when that class has no Impression.exe on
        /// disk.
        /// </summary>
        private AImpressionProxy GetDefaultImpressionFromRegistry()
        {
            AImpressionProxy impression = null;
            Guid classID;
            if (TryGetDefaultClassIDFromRegistry(out classID))
            {
                impression = CreateImpression(classID);
            }
            return impression;
        }

        private IList<AImpressionProxy> GetImpressionsFromRegistry()
        {
            List<AImpressionProxy> items = new List<AImpressionProxy>();
            IList<Guid> classIDs = GetClassIDsFromRegistry();
            foreach (Guid classID in classIDs)
            {
                AImpressionProxy impression = CreateImpression(classID);
                if (impression != null)
                {
                    items.Add(impression);
                }
            }
            return items;
        }

        /// <summary>
        /// The category list is extended with the first-generation class only when its CLSID key
        /// exists. Its installation is still checked later in CreateImpression.
        /// </summary>
        private IList<Guid> GetClassIDsFromRegistry()
        {
            IList<Guid> items = GetClassIDsFromRegistry(GuidDefinition.ImpressionObjectCatID);
            Guid classId;
            if (TryGetImpressionR1ClassID(out classId))
            {
                items.Add(GuidDefinition.ImpressionR1ClassID);
            }
            return items;
        }

        /// <summary>
        /// Asks the COM component category manager for every class that implements the one given
        /// category.
        /// </summary>
        private IList<Guid> GetClassIDsFromRegistry(Guid catID)
        {
            List<Guid> items = new List<Guid>();
            ICatInformation catInformation = null;
            catInformation = (ICatInformation)OLE32.CoCreateInstance(
                                    GuidDefinition.CatMgrClassID,
                                    null,
                                    CLSCTX.CLSCTX_ALL,
                                    typeof(ICatInformation).GUID
                                    );
            if (catInformation == null)
            {
                return items;
            }
            // Returns an empty list when the category manager or its enumerator cannot be
            // obtained.
            IEnumGUID enumCLSID = catInformation.RemoteEnumClassesOfCategories(1, new Guid[1] { catID }, -1, null);
            if (enumCLSID == null)
            {
                return items;
            }
            Guid[] iid = new Guid[1]; 
            // This loop runs while Next returns zero, so it collects one class ID per successful
            // fetch and stops when the enumerator has no more.
            while (enumCLSID.Next(1, iid) == 0) 
            {
                items.Add(iid[0]);
            }
            return items;
        }

        /// <summary>
        /// The first-generation class ID is the only one that gets the connector proxy; every other
        /// class is treated as an object-2 version. The proxy is discarded, giving null, when its
        /// Impression.exe is not found.
        /// </summary>
        private AImpressionProxy CreateImpression(Guid classID, IImpressionObject impressionObject)
        {
            AImpressionProxy proxy = null;
            if (classID == GuidDefinition.ImpressionR1ClassID)
			{
				proxy = new ImpressionConnectorProxy(classID);
			}
			else
			{
				proxy = new ImpressionObject2Proxy(classID, impressionObject);
			}

            bool isInstalled = proxy.CheckInstallation();
            if (!isInstalled)
            {
                proxy = null;
            }
            return proxy;
        }

        private AImpressionProxy CreateImpression(Guid classID)
        {
            return CreateImpression(classID, null);
        }

        /// <summary>
        /// Tries the category's TreatAs mapping first and falls back to the first-generation class.
        /// Because of short-circuiting, the fallback runs only when no mapping exists.
        /// </summary>
        private bool TryGetDefaultClassIDFromRegistry(out Guid classID)
        {
            return TryGetDefaultClassIDFromRegistry(GuidDefinition.ImpressionObjectCatID, out classID) ||
                    TryGetImpressionR1ClassID(out classID);
        }

        private bool TryGetDefaultClassIDFromRegistry(Guid catID, out Guid classID)
        {
            // Reads the category ID's TreatAs entry. Only S_OK counts as found; S_FALSE, meaning
            // no emulation entry, and any error both return false.
            int hr = OLE32.CoGetTreatAsClass(ref catID, out classID);
            if (hr != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// classID is set before the check, so it holds the first-generation ID even when false is
        /// returned. Only the presence of the CLSID key is tested here.
        /// </summary>
        private bool TryGetImpressionR1ClassID(out Guid classID)
        {
            classID = GuidDefinition.ImpressionR1ClassID;
            using (RegistryKey subKey = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + classID.ToString("B")))
            {
                if (subKey == null)
                    return false;
            }
            return true;
        }

    }
}
