using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Internal.Reactors;
using Autodesk.AutoCAD.Ribbon;
using Autodesk.Internal.Windows;
using Autodesk.Windows;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace Autodesk.AutoCAD.Internal.Windows
{
	/// <summary>
	/// Class to manage the Application Menu (Top left-most button in the UI).
	/// </summary>
	public static class MenuServices
	{
		/// <summary>
		/// Initializes the Application Menu and its related UI components.
		/// </summary>
		/// <param name="productName">The application name to be shown in the Application Menu.</param>
		/// <param name="maxRecentFiles">The maximum number of recent files to be shown.</param>
		public static void Initialize(string productName, int maxRecentFiles)
		{
			mProductName = productName;
			mMaxRecentFiles = maxRecentFiles;

			// Handlers are subscribed only on the first call, while no menu content exists yet;
			// later calls only refresh the options button and the search setup below.
			if (mMenuContent == null)
			{
				// The zero-doc state is taken once here and then kept current by the document
				// activated and destroyed handlers.
				mbIsZeroDoc = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count == 0;

				LoadMenuContent(mbIsZeroDoc);

				// Add event handlers for when the document list is changed
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentActivated += DocumentManager_DocumentActivated;
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.DocumentToBeDestroyed += DocumentManager_DocumentToBeDestroyed;

				// Hooking up to user profile manager events
				Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.CurrentProfileChanging += UserConfigurationManager_CurrentProfileChanging;
				Autodesk.AutoCAD.ApplicationServices.Application.UserConfigurationManager.CurrentProfileChanged += UserConfigurationManager_CurrentProfileChanged;

				// Hook to application close event and save settings to registry
				Autodesk.AutoCAD.ApplicationServices.Application.BeginQuit += Application_BeginQuit;

				// Hook to open/close events for fill information dynamically
				ComponentManager.ApplicationMenu.Closing += ApplicationMenu_Closing;
				ComponentManager.ApplicationMenu.Opening += ApplicationMenu_Opening;

				LoadAppMenuSettings();

				CuiEventManager.Instance().LoadRibbon += new LoadRibbonEventHandler(CuiEventManager_LoadRibbon);
			}

			// LoadMenuContent above normally sets mMenuContent, but it can still be null if the
			// ribbon content it takes is null, so search setup is skipped in that case.
			if (mMenuContent != null)
			{
				ComponentManager.ApplicationMenu.OptionsButton.IsVisible = !mbIsZeroDoc;

				SetSearchContents();
				SetSearchResultTemplate();
			}
		}

		/// <summary>
		/// Hook to application BeginQuit event. Writes Application Menu settings to the AcadApp registry.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private static void Application_BeginQuit(object sender, EventArgs e)
		{
			SaveAppMenuSettings();
		}

		/// <summary>
		/// Hook to application UserConfigurationManager CurrentProfileChanged event.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private static void UserConfigurationManager_CurrentProfileChanged(object sender, ProfileEventArgs e)
		{
			LoadAppMenuSettings();
		}

		/// <summary>
		/// Hook to application UserConfigurationManager CurrentProfileChanging event.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private static void UserConfigurationManager_CurrentProfileChanging(object sender, ProfileEventArgs e)
		{
			// Settings are saved while the old profile is still current, so they go to the profile
			// being left; the Changed handler then reads the new profile's values.
			SaveAppMenuSettings();
		}

		// Cui Load Ribbon event handler
		private static void CuiEventManager_LoadRibbon(object sender, CuiLoadEventArgs e)
		{
			// Clearing the cache makes the next SetSearchContents rebuild the macro list from the
			// newly loaded menu groups.
			mMacros = null;
		}

		/// <summary>
		/// Find the UI resource for menu group search result template.
		/// </summary>
		private static void SetSearchResultTemplate()
		{
			DataTemplate template = Autodesk.AutoCAD.Windows.Module.Resources["SearchResultItemContentTemplate"] as DataTemplate;
			if (template != null)
			{
				ComponentManager.ApplicationMenu.SearchResultItemTemplate = template;
			}
		}

		/// <summary>
		/// Set on and off the of the app menu search contents
		/// </summary>
		private static void SetSearchContents()
		{
			// Clearing first keeps repeated calls from stacking several search sources.
			ComponentManager.ApplicationMenu.SearchableContents.Clear();
			Autodesk.Windows.RibbonTabCollection ribbon = null;
			// When there is no ribbon palette set, the search content gets a null tab collection.
			if ((Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet != null))
			{
				ribbon = Autodesk.AutoCAD.Ribbon.RibbonServices.RibbonPaletteSet.RibbonControl.Tabs;
			}
			// Look up our MenuMacros only once - onle here during initialization or when a new RibbonLoad event occurs (see the hook to CuiEvent)
			if (mMacros == null)
			{
				mMacros = MenuServices.LoadMenuMacros();
			}
			ComponentManager.ApplicationMenu.SearchableContents.Add(new SearchContent(ComponentManager.QuickAccessToolBar, mMenuContent, ribbon, mMacros));
		}

		/// <summary>
		/// Load all the menu macros from menu and related partial menus to get small image for the search result.
		/// </summary>
		private static List<Dictionary<string, RibbonMenuMacro>> LoadMenuMacros()
		{
			List<Dictionary<string, RibbonMenuMacro>> menuMacros = new List<Dictionary<string, RibbonMenuMacro>>();
			List<MenuGroupData> menuGroups = RibbonData.GetMenuGroups();
			if (menuGroups == null)
			{
				// An empty list, not null, is returned, so the cached value is non-null and the
				// lookup is not repeated until the next ribbon load.
				return menuMacros;
			}
			foreach (MenuGroupData menuGroupData in menuGroups)
			{
				if (menuGroupData.MenuMacros.Count != 0)
				{
					menuMacros.Add(menuGroupData.MenuMacros);
				}
				foreach (MenuGroupData partialMenuGroupData in menuGroupData.PartialMenus)
				{
					if (partialMenuGroupData.MenuMacros.Count != 0)
					{
						menuMacros.Add(partialMenuGroupData.MenuMacros);
					}
				}
			}

			return menuMacros;
		}

		/// <summary>
		/// Initializes the menu content and the buttons.
		/// </summary>
		/// <param name="bZeroDoc">True if the content is to be filled for the zero doc state.</param>
		private static void LoadMenuContent(bool bZeroDoc)
		{
			ApplicationMenu menu = ComponentManager.ApplicationMenu;

			// Load the default menu content for 'zero doc' context
			if (mDefaultMenuContent == null)
			{
				// Captured only on the first call, before this method replaces the menu content,
				// so it holds the control's own content.
				mDefaultMenuContent = menu.MenuContent;
			}

			// Create the custom menu content 
			mMenuContent = mDefaultMenuContent;
			if (bZeroDoc)
			{
				mMenuContent = RibbonContent.ZeroDocAppMenu;
			}
			else
			{
				mMenuContent = RibbonContent.NonZeroDocAppMenu;
				// Third-party items are added only to the non-zero-doc menu, using the read-only
				// app menu key.
				AppMenuUtilities.LoadThirdPartyMenuItems(mMenuContent.Items, AppMenuUtilities.GetAppMenuKey(false));
			}

			// Apply the menu content to the AppMenu
			menu.MenuContent = mMenuContent;

			menu.IsSearchEnabled = true;

			menu.CommandHandler = new Autodesk.AutoCAD.Windows.RibbonCommandHandler();

			// Exit AutoCAD
			menu.ExitButton.Text = string.Format(Autodesk.AutoCAD.Windows.ResxResource.GetString("Exit"), string.IsNullOrEmpty(mProductName) ? HostApplicationServices.Current.Product : mProductName);

			// The %prodname% token is left in the path for UIBindings to resolve to the host
			// executable's function.
			Binding exitButtonCommandHandlerBinding = new Binding() { Source = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings, Path = new PropertyPath("NativeFunctions[%prodname%.exe|OnExitApp]") };
			menu.ExitButton.CommandHandlerBinding = exitButtonCommandHandlerBinding;

			// Options
			Binding optionsButtonCommandHandlerBinding = new Binding() { Source = Autodesk.AutoCAD.ApplicationServices.Application.UIBindings, Path = new PropertyPath(@"Commands[_Options]") };
			menu.OptionsButton.CommandHandlerBinding = optionsButtonCommandHandlerBinding;
		}

		/// <summary>
		/// Fill the Open Documents list
		/// </summary>
		///<param name="openDocs">The open documents collection to fill</param>
		///<param name="maxCount">The maximum number items in the collection</param>
		private static void FillOpenDocuments(RibbonItemCollection openDocs, int maxCount)
		{
			openDocs.Clear();

			foreach (Autodesk.AutoCAD.ApplicationServices.Document doc in Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager)
			{
				DocumentItem item = new DocumentItem();
				item.FullName = doc.Name;
				item.Text = Path.GetFileName(item.FullName);
				// The recent document entry is disposed after its preview and last opened time are
				// copied.
				using (RecentDocument recDoc = AppMenuUtilities.FindRecentDocument(item.FullName))
				{
					if (recDoc != null)
					{
						item.PreviewImage = recDoc.Preview;
						item.LastAccessTime = (DateTime)recDoc.LastOpenedTime;
					}
				}

				// A document that is new or unsaved may have no file on disk; any failure here
				// leaves the remaining fields at their defaults, and the item is still listed.
				try
				{
					if (item.PreviewImage == null)
					{
						item.PreviewImage = Autodesk.AutoCAD.Windows.Module.Resources["MenuNopreview"] as System.Windows.Media.Imaging.BitmapSource;
					}
					item.LastWriteTime = File.GetLastWriteTime(item.FullName);
					item.Image = AppMenuUtilities.GetFileImage(Path.GetExtension(item.FullName), true);
					item.LargeImage = AppMenuUtilities.GetFileImage(Path.GetExtension(item.FullName), false);
					using (FileStream fs = File.OpenRead(item.FullName))
					{
						item.FileSize = (ulong)fs.Length;
						fs.Close();
					}
				}
				catch
				{ }

				openDocs.Add(item);
			}
		}

		/// <summary>
		/// Fills the recent documents list
		/// </summary>
		/// <param name="recentDocs">The recent documents collection to fill</param>
		/// <param name="maxCount">The maximum number items in the collection</param>
		private static void FillRecentDocuments(RibbonItemCollection recentDocs, int maxCount)
		{
			recentDocs.Clear();

			// If there is a previous thread to fill the data structure .. Kill it
			if (mFillRecentDocThread != null)
				mFillRecentDocThread.Abort();

			IEnumerable<Autodesk.AutoCAD.ApplicationServices.RecentDocument> docList = Autodesk.AutoCAD.ApplicationServices.Application.RecentDocuments;
			List<Autodesk.AutoCAD.ApplicationServices.RecentDocument> remoteDocList = new List<Autodesk.AutoCAD.ApplicationServices.RecentDocument>();
			int count = 0;
			foreach (Autodesk.AutoCAD.ApplicationServices.RecentDocument recDoc in docList)
			{
				bool bHandedOff = false;
				try
				{
					// The count is raised before the test, so at most maxCount items are listed;
					// with maxCount 0 none are.
					if (++count > maxCount)
						break;

					DocumentItem item = new DocumentItem();
					item.FullName = recDoc.Path;
					item.Text = Path.GetFileName(recDoc.Path);
					item.IsPinned = recDoc.IsPinned;
					item.Image = AppMenuUtilities.GetFileImage(Path.GetExtension(item.FullName), true);
					item.LargeImage = AppMenuUtilities.GetFileImage(Path.GetExtension(item.FullName), false);

					// Relative paths are accepted too; a path that cannot be parsed as a URI is
					// still listed, with only its name and icons.
					if (Uri.TryCreate(recDoc.Path, UriKind.RelativeOrAbsolute, out Uri docUri))
					{
						try
						{
							// Handle loopback/UNC path itself
							if (docUri.IsLoopback)
							{
								try
								{
									item.LastWriteTime = File.GetLastWriteTime(recDoc.Path);
									item.LastAccessTime = (DateTime)recDoc.LastOpenedTime;
									using (FileStream fs = new FileStream(recDoc.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
									{
										item.FileSize = (ulong)fs.Length;
										fs.Close();
									}
								}
								catch
								{ }

								item.PreviewImage = recDoc.Preview;
								if (item.PreviewImage == null)
								{
									item.PreviewImage = Autodesk.AutoCAD.Windows.Module.Resources["MenuNopreview"] as System.Windows.Media.Imaging.BitmapSource;
								}
							}
							else
							{
								// The item is still added below with only its name, pin state and
								// icons; its size, dates and owner fields are filled in later by
								// UpdateRecentDocuments, matched on FullName.
								remoteDocList.Add(recDoc);
								bHandedOff = true;
							}
						}
						#region catch
						catch (Exception)
						{
							// A failure skips this entry entirely, so it is not added to the list.
							continue;
						}
						#endregion
					}

					recentDocs.Add(item);
				}
				finally
				{
					// Entries passed to the worker thread are disposed there.
					if (!bHandedOff)
						recDoc.Dispose();
				}
			}

			if (remoteDocList.Count != 0)
			{
				// Start the thread to fill the other properties:
				#region MainDispatcher
				mMainDispatcher = Dispatcher.CurrentDispatcher;
				#endregion

				// Create a thread to fill the remote list of recent documents
				mFillRecentDocThread = new Thread(FillRemoteDocuments);
				// The worker receives only the remote entries; the items already shown are updated
				// in place when it finishes.
				mFillRecentDocThread.Start(remoteDocList);
            }
        }

        ///<summary>Updates the AppMenu RecentDocument properties </summary>
        private static void UpdateRecentDocuments(RibbonItemCollection newRecentDocs)
        {
            foreach (DocumentItem item in newRecentDocs)
            {
                // Items are matched by exact FullName, so every listed item with the same path
                // receives the same values.
                foreach (DocumentItem myItem in mMenuContent.RecentDocuments)
                {
                    if (myItem.FullName == item.FullName)
                    {
                        myItem.LastWriteTime = item.LastWriteTime;
                        myItem.LastAccessTime = item.LastAccessTime;
                        myItem.FileSize = item.FileSize;
                        myItem.Version = item.Version;
                        myItem.CurrentlyOpenBy = item.CurrentlyOpenBy;
                        myItem.LastSavedBy = item.LastSavedBy;
                    }
                }
            }
        }

        private static void FillRemoteDocuments(object recDocs)
		{
			// The thread does nothing unless it gets the expected list and a dispatcher has been
			// captured.
			if (!(recDocs is List<Autodesk.AutoCAD.ApplicationServices.RecentDocument> docList && (mMainDispatcher != null)))
				return;

			RibbonItemCollection ds = new RibbonItemCollection();

			foreach (Autodesk.AutoCAD.ApplicationServices.RecentDocument recDoc in docList)
			{
				using (recDoc)
				{
					try
					{
						DocumentItem item = new DocumentItem();

						item.FullName = recDoc.Path;
						try
						{
							item.LastWriteTime = File.GetLastWriteTime(recDoc.Path);
							// For remote files the last write time also stands in as the access
							// time.
							item.LastAccessTime = item.LastWriteTime;

							FileStream fs = File.OpenRead(recDoc.Path);
							item.FileSize = (ulong)fs.Length;
							fs.Close();
						}
						catch
						{ }
						item.Version = recDoc.Version;
						item.CurrentlyOpenBy = recDoc.CurrentlyOpenBy;
						item.LastSavedBy = recDoc.LastSavedBy;

						// The item is added even if the file could not be read, so its version and
						// user fields can still be shown.
						ds.Add(item);
					}
					#region Catch Exception
					catch (Exception)
					{
						continue;
					}
					#endregion
				}
			}

			if (ds.Count != 0)
			{
				// Invoke blocks this thread until the UI thread has applied the update, and menu
				// items are changed only on that thread.
				mMainDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new updateRecentDocumentsDelegate(UpdateRecentDocuments), ds);
			}
		}

		/// <summary>
		/// Event handler to handle document switch to re-enable visibility of options buttons.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void DocumentManager_DocumentActivated(object sender, DocumentCollectionEventArgs e)
		{
			// The menu is rebuilt only for the change from zero documents to the first document;
			// later switches between documents do nothing here.
			if ((Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count == 1) && mbIsZeroDoc)
			{
				mbIsZeroDoc = false;
				LoadMenuContent(false);
				ComponentManager.ApplicationMenu.OptionsButton.IsVisible = !mbIsZeroDoc;
			}
		}

		/// <summary>
		/// Event handler to handle document switch to hide options button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private static void DocumentManager_DocumentToBeDestroyed(object sender, DocumentCollectionEventArgs e)
		{
			// The document about to be destroyed is still counted, so a count of 1 means the last
			// document is closing.
			if (Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.Count == 1)
			{
				mbIsZeroDoc = true;
				LoadMenuContent(true);
				ComponentManager.ApplicationMenu.OptionsButton.IsVisible = !mbIsZeroDoc;
			}
		}

		private static void ApplicationMenu_Closing(object sender, EventArgs e)
		{
			// If the App Menu is closed send a signal to our thread to stop processing
			if (mFillRecentDocThread != null)
				mFillRecentDocThread.Abort();

			// Save the pinned state of the documents
			foreach (DocumentItem item in ComponentManager.ApplicationMenu.MenuContent.RecentDocuments)
			{
				foreach (Autodesk.AutoCAD.ApplicationServices.RecentDocument recDoc in Autodesk.AutoCAD.ApplicationServices.Application.RecentDocuments)
				{
					using (recDoc)
					{
						// Paths are compared as exact strings; the first match takes the pin state
						// and the rest of the recent list is not searched.
						if (recDoc.Path == item.FullName)
						{
							recDoc.IsPinned = item.IsPinned;
							break;
						}
					}
				}
			}
		}

		private static void ApplicationMenu_Opening(object sender, EventArgs e)
		{
			// The handler does nothing while there is no menu content.
			if (mMenuContent == null)
				return;

			// Open Documents list:
			FillOpenDocuments(mMenuContent.OpenDocuments, 50);

			// Recent Documents list:
			FillRecentDocuments(mMenuContent.RecentDocuments, mMaxRecentFiles);
		}

		/// <summary>
		/// Load Application Menu registry settings for document view, document sorting type, and document list style.
		/// </summary>
		private static void LoadAppMenuSettings()
		{
			RegistryKey regKey = AppMenuUtilities.GetAppMenuKey(false);
			if (regKey == null)
				return;

			object val = regKey.GetValue("DocumentView");
			// Enum.Parse throws for a stored name that is not a member of the enum.
			if ((val != null) && (val is string))
				ComponentManager.ApplicationMenu.DocumentView = (DocumentView)Enum.Parse(typeof(DocumentView), (val as string));

			val = regKey.GetValue("DocumentGroupBy");
			if ((val != null) && (val is string))
				ComponentManager.ApplicationMenu.DocumentGroupBy = (DocumentGroupBy)Enum.Parse(typeof(DocumentGroupBy), (val as string));

			val = regKey.GetValue("DocumentListType");
			if ((val != null) && (val is string))
				ComponentManager.ApplicationMenu.DocumentListType = (DocumentListType)Enum.Parse(typeof(DocumentListType), (val as string));
		}

		/// <summary>
		/// Save Application Menu registry settings for document view, document sorting type, and document list style.
		/// </summary>
		private static void SaveAppMenuSettings()
		{
			// The key is opened for writing here, while the loader opens it read-only.
			RegistryKey regKey = AppMenuUtilities.GetAppMenuKey(true);
			if (regKey == null)
				return;

			// An enum passed to SetValue is stored as its name in string form, which matches what
			// LoadAppMenuSettings parses back.
			regKey.SetValue("DocumentView", ComponentManager.ApplicationMenu.DocumentView);
			regKey.SetValue("DocumentGroupBy", ComponentManager.ApplicationMenu.DocumentGroupBy);
			regKey.SetValue("DocumentListType", ComponentManager.ApplicationMenu.DocumentListType);
		}

		private delegate void updateRecentDocumentsDelegate(RibbonItemCollection newRecentDocs);

		// Menu macros of the loaded menu groups, used by the menu search
		private static List<Dictionary<string, RibbonMenuMacro>> mMacros;

		// The current and the default app menu content
		private static MenuContent mMenuContent;
		private static MenuContent mDefaultMenuContent;

		private static string mProductName;
		private static int mMaxRecentFiles;

		private static Dispatcher mMainDispatcher = null;
		// This function will fill in the ribbonItemCollection in the background
		private static Thread mFillRecentDocThread = null;

		// Whether the current app menu is zero doc menu
		private static bool mbIsZeroDoc = false;
	}
}
