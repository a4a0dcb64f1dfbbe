/*
 * Onboarding contexts expose static delegate slots that the host fills in, and each static wrapper
 * calls its delegate when one is set and otherwise returns a default of 0, null, false or kNone.
 * SyncYourBlockHelper keeps a dictionary of contexts keyed by enum, created on the first
 * setStateContext call, so getStateContext finds nothing until a context is registered. Its walk
 * steps use these wrappers: the consent dialog appears only for a status of 0, and the folder
 * chooser appears only when the sync folder is invalid. The remaining classes hold shared-file
 * fields and block-preview settings, and a preview counts as outdated after 300 seconds.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AutoCAD.Internal
{
	public abstract class OnBoardingStateContextBase : IDisposable
	{
		public static getBlockSyncFolderFromServerHandler blockSyncFolderFromServerGetter;

		public static getConsentStatusHandler consentStatusGetter;

		public static setConsentStatusHandler consentStatusSetter;

		public static setOnBoardingCompletedHandler onboardingCompletedSetter;

		public static getOnBoardingCompletedHandler onboardingCompletedGetter;

		public static getValueAsStringHandler blockSyncFolderGetter;

		public static setValueAsStringHandler blockSyncFolderSetter;

		public static outputMessageHandler messagePrinter;

		public OnBoardingStateContextBase()
		{
		}

		/// <summary>
		/// With no getter registered this returns 0, which walkConsentDlg treats like an unset
		/// status, so the consent dialog is still shown.
		/// </summary>
		public static int getConsentStatus(int timeout)
		{
			if (OnBoardingStateContextBase.consentStatusGetter != null)
			{
				return OnBoardingStateContextBase.consentStatusGetter(timeout);
			}
			return 0;
		}

		public static void setConsentStatus(int status)
		{
			if (OnBoardingStateContextBase.consentStatusSetter != null)
			{
				OnBoardingStateContextBase.consentStatusSetter(status);
			}
		}

		public static string getBlockSyncFolderFromServer(int timeout)
		{
			if (OnBoardingStateContextBase.blockSyncFolderFromServerGetter == null)
			{
				return null;
			}
			return OnBoardingStateContextBase.blockSyncFolderFromServerGetter(timeout);
		}

		public static void setOnBoardingCompleted()
		{
			if (OnBoardingStateContextBase.onboardingCompletedSetter != null)
			{
				OnBoardingStateContextBase.onboardingCompletedSetter();
			}
		}

		/// <summary>
		/// Missing getter reads as not completed.
		/// </summary>
		public static bool getOnBoardingCompleted()
		{
			if (OnBoardingStateContextBase.onboardingCompletedGetter == null)
			{
				return false;
			}
			return OnBoardingStateContextBase.onboardingCompletedGetter();
		}

		public static string getBlockSyncFolder()
		{
			if (OnBoardingStateContextBase.blockSyncFolderGetter != null)
			{
				return OnBoardingStateContextBase.blockSyncFolderGetter();
			}
			return null;
		}

		public static void setBlockSyncFolder(string val)
		{
			if (OnBoardingStateContextBase.blockSyncFolderSetter != null)
			{
				OnBoardingStateContextBase.blockSyncFolderSetter(val);
			}
		}

		/// <summary>
		/// Returns kNone when no printer is registered, so callers cannot tell a missing printer
		/// from a dialog that returned kNone.
		/// </summary>
		public static MessageResultEnum outputMessage(string title, string mgs, MessageIconEnum icon, MessageButtonEnum btn)
		{
			if (OnBoardingStateContextBase.messagePrinter == null)
			{
				return MessageResultEnum.kNone;
			}
			return OnBoardingStateContextBase.messagePrinter(title, mgs, icon, btn);
		}

		public abstract void lockStateTransition();

		public abstract void unlockStateTransition();

		public abstract bool isStateTransitionLocked();

		/// <summary>
		/// The base does nothing; subclasses override it to release what they hold.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Standard dispose pattern: run the cleanup, then skip finalization.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	public partial class SyncYourBlockHelper
	{
		protected static Dictionary<OnBoardingStateContextEnum, OnBoardingStateContextBase> m_dictStateContext;

		static SyncYourBlockHelper()
		{
			SyncYourBlockHelper.m_dictStateContext = null;
		}

		/// <summary>
		/// The dictionary is built on first use; Dictionary.Add throws ArgumentException if the
		/// same name is registered twice, so each name can be set only once.
		/// </summary>
		public static void setStateContext(OnBoardingStateContextEnum name, OnBoardingStateContextBase ctx)
		{
			if (SyncYourBlockHelper.m_dictStateContext == null)
			{
				SyncYourBlockHelper.m_dictStateContext = new Dictionary<OnBoardingStateContextEnum, OnBoardingStateContextBase>();
			}
			SyncYourBlockHelper.m_dictStateContext.Add(name, ctx);
		}

		/// <summary>
		/// Returns null both when no context was ever registered and when this name is absent; the
		/// ContainsKey check avoids KeyNotFoundException.
		/// </summary>
		public static OnBoardingStateContextBase getStateContext(OnBoardingStateContextEnum name)
		{
			OnBoardingStateContextBase onBoardingStateContextBase;
			if (SyncYourBlockHelper.m_dictStateContext == null)
			{
				return null;
			}
			if (!SyncYourBlockHelper.m_dictStateContext.ContainsKey(name))
			{
				return null;
			}
			onBoardingStateContextBase = SyncYourBlockHelper.m_dictStateContext[name];
			return onBoardingStateContextBase;
		}

		protected static bool walkGuideDlg()
		{
			return SyncYourBlockHelper.showGuide();
		}

		/// <summary>
		/// The value 3000 is passed to the registered getter as its timeout. The step returns true
		/// whatever the dialog outcome.
		/// </summary>
		protected static bool walkConsentDlg()
		{
			if (OnBoardingStateContextBase.getConsentStatus(3000) == 0)
			{
				SyncYourBlockHelper.showConsent();
			}
			return true;
		}

		/// <summary>
		/// Also returns true whether or not the chooser was shown.
		/// </summary>
		protected static bool walkSyncFolderChooser()
		{
			if (!SyncYourBlockHelper.isSyncFolderValid())
			{
				SyncYourBlockHelper.showSyncFolderChooser();
			}
			return true;
		}
	}

	public class BlockStreamCIPLog
	{
	}

	public class AcShareFileData
	{
		public string mstrProvider;

		public string mstrFileName;

		public string mstrPath;

		public string mstrID;

		public string mstrProviderId;

		public string mstrProviderSecId;

		public int mModifyTime;

		public int mSize;
	}

	public class ShareRecentListHandler
	{
	}

	public partial class TraceUtils
	{
		public static bool isImportedMarkupPresent()
		{
			return TraceUtils.importedMarkupPresent();
		}

		public static bool isAccDwgSheetMarkup()
		{
			return TraceUtils.accDwgSheetMarkup();
		}

		public static bool currentTraceIsCheckout()
		{
			return TraceUtils.traceIsCheckout();
		}
	}

	public partial class mgBlockPreviewInfo
	{
		public string fileName;

		public string blockName;

		public int width;

		public int height;

		public int bkColorRed;

		public int bkColorGreen;

		public int bkColorBlue;

		public bool bUseBlackForWhite;

		public bool bForTooltip;

		public BlockDisplayItem displayItem;

		private DateTime m_createTime;

		/// <summary>
		/// Defaults are a 64 by 64 preview on a black background; the creation time recorded here
		/// is what isOutDated measures against.
		/// </summary>
		public mgBlockPreviewInfo()
		{
			this.width = 64;
			this.height = 64;
			this.bkColorRed = 0;
			this.bkColorGreen = 0;
			this.bkColorBlue = 0;
			this.bUseBlackForWhite = false;
			this.bForTooltip = false;
			this.displayItem = null;
			DateTime now = DateTime.Now;
			this.m_createTime = now;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Uses a strict comparison: a preview created 301 seconds ago is outdated, while one
		/// created exactly 300 seconds ago is not.
		/// </summary>
		public bool isOutDated()
		{
			DateTime now = DateTime.Now;
			TimeSpan value = now - this.m_createTime;
			bool seconds = value.TotalSeconds > 300;
			GC.KeepAlive(this);
			return seconds;
		}
	}

	public class BlockSpotTools
	{
	}
}
