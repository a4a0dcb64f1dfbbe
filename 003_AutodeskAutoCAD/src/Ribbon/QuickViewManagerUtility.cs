/*
 * Gives the Quick View ribbon panels their document and layout actions: it finds open documents by
 * position, and saves, closes, activates, plots or publishes them by queuing command strings
 * through RunCommand. It also switches and renames layouts and keeps each layout tab's selected
 * state in step with its QuickViewData entry. QuickViewData lists carry the owning Document in
 * CustomData and the layout name in ImageName. Every layout or document method reads these two
 * fields. To build a layout list, AddQVDataForLayoutImages creates one entry per layout through
 * AddQVDataForLayouts. The thumbnail pass then fills in names, images and tooltips in the same
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using WinForms = System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;//Document
using Autodesk.AutoCAD.DatabaseServices;//Transaction,DBDictionary
using Autodesk.AutoCAD.Windows;
using RibbonUtil = Autodesk.Internal.Windows.RibbonUtil;

using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.Ribbon
{
	internal static class QuickViewManagerUtility
	{
		/// <summary>
		/// Win32 call that gives keyboard focus to the window with the given handle; used to hand
		/// focus back to the main window or a dialog owner around commands and dialogs.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="SetFocus")]
		private static extern IntPtr SetFocus(IntPtr hWnd);

		/// <summary>
		/// Numbered from 1001, so Yes is 1001, No is 1002 and Cancel is 1003, the same numbers
		/// CloseOtherFiles tests the task dialog result against.
		/// </summary>
		private enum Choice
		{
			Yes = 1001,
			No,
			Cancel
		}

		public static string GetFileNameWithoutExtension(string documentName)
		{
			string text;
			FileInfo fileInfo = new FileInfo(documentName);
			string name = fileInfo.Name;
			string extension = fileInfo.Extension;
			// Cuts the name at the first place the extension text appears, so "Plan.dwg" gives
			// "Plan"; a name with no extension comes back whole.
			int num = name.IndexOf(extension);
			if ((num != -1 && extension.Length > 0))
			{
				text = name.Remove(num);
			}
			else
			{
				text = name;
			}
			return text;
		}

		/// <summary>
		/// Returns the document at a zero-based position in the document manager's enumeration
		/// order, or null when the index is negative or not below the open-document count.
		/// </summary>
		public static Document GetDocument(int iItem)
		{
			if (iItem < 0)
			{
				return null;
			}
			DocumentCollection documentManager = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
			if (iItem >= documentManager.Count)
			{
				return null;
			}
			IEnumerator enumerator = documentManager.GetEnumerator();
			int num3 = 0;
			// The enumerator starts before the first item, so it needs iItem + 1 moves; for iItem
			// 2 it moves three times and lands on the third document.
			while (num3 <= iItem)
			{
				enumerator.MoveNext();
				num3 = num3 + 1;
			}
			return (Document)enumerator.Current;
		}

		public static void CIPClickedLog(string sAttributeValue)
		{
			// Nothing is logged unless the logging service reports itself operational and the
			// attribute value is non-empty.
			if (Autodesk.AutoCAD.Internal.CipUtils.Instance().IsOperational() && sAttributeValue.Length > 0)
			{
				Autodesk.AutoCAD.Internal.CipUtils.Instance().WaypointReachedWithStringAtt(Autodesk.AutoCAD.Internal.CipUtils.Instance().getMacroString("ACCIP_WAYPOINT_QUICKVIEW_CLICKED"), Autodesk.AutoCAD.Internal.CipUtils.Instance().getMacroString("ACCIP_STATE_QUICKVIEW_CLICKED"), Autodesk.AutoCAD.Internal.CipUtils.Instance().getMacroString("ACCIP_ATTRIBUTE_QUICKVIEW_CLICKED"), sAttributeValue);
			}
		}

		public static void CIPQVLayoutOpenedStateLog(string sAttributeValue)
		{
			if (Autodesk.AutoCAD.Internal.CipUtils.Instance().IsOperational() && sAttributeValue.Length > 0)
			{
				Autodesk.AutoCAD.Internal.CipUtils.Instance().WaypointReachedWithStringAtt(Autodesk.AutoCAD.Internal.CipUtils.Instance().getMacroString("ACCIP_WAYPOINT_QUICKVIEW_LAYOUT_OPENED"), Autodesk.AutoCAD.Internal.CipUtils.Instance().getMacroString("ACCIP_STATE_QUICKVIEW_LAYOUT_OPENED"), Autodesk.AutoCAD.Internal.CipUtils.Instance().getMacroString("ACCIP_ATTRIBUTE_QUICKVIEW_OPENED_WINDOW_STATE"), sAttributeValue);
			}
		}

		public static void SaveDocument(int iItem)
		{
			Document dOC = QuickViewManagerUtility.GetDocument(iItem);
			QuickViewManagerUtility.SaveDocument(dOC);
		}

		public static void CloseAllDocuments()
		{
			// Focus goes to the main window first, then the close-all command is queued on the
			// active document; with no active document nothing happens.
			QuickViewManagerUtility.SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
			Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Document dOC = mdiActiveDocument;
			if ((DisposableWrapper)dOC != (DisposableWrapper)null)
			{
				QuickViewManagerUtility.RunCommand(dOC, "_closeall", "", false, true, false);
			}
		}

		public static void SaveAllDocuments()
		{
			DocumentCollection documentManager = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
			IEnumerator enumerator = documentManager.GetEnumerator();
			// Each open document gets its own queued quick-save, in enumeration order.
			while (enumerator.MoveNext())
			{
				Document current = (Document)enumerator.Current;
				QuickViewManagerUtility.SaveDocument(current);
			}
		}

		public static bool RunCommand(Document doc, string command, string cipcommand, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
		{
			bool flag = true;
			// The two leading Ctrl+C characters cancel any command still running before the new
			// command, and the trailing newline submits it.
			string str = "\u0003\u0003";
			str = str + command + "\n";
			try
			{
				doc.SendStringToExecute(str, activate, wrapUpInactiveDoc, echoCommand);
			}
			catch (Exception)
			{
				// Only an AutoCAD runtime exception from queuing turns the result false; the
				// command is queued, not finished, when this method returns.
				flag = false;
			}
			// Logging happens whether or not queuing succeeded, and only when a logging name is
			// given.
			if (cipcommand.Length > 0)
			{
				QuickViewManagerUtility.CIPClickedLog(cipcommand);
			}
			return flag;
		}

		public static void SaveDocument(Document doc)
		{
			string str;
			// The saved path falls back from the database's original file name to the document
			// name; when both are empty nothing is saved.
			if (doc.Database.OriginalFileName.Length != 0)
			{
				str = doc.Database.OriginalFileName;
			}
			else
			{
				str = doc.Name;
			}
			string str1 = str;
			if (str1.Length == 0)
			{
				return;
			}
			FileInfo fileInfo = new FileInfo(str1);
			// The extension test is an exact string match, so only these lower-case template, DXF
			// and standards extensions cause the main window to take focus before the save is
			// queued.
			if (fileInfo.Extension == ".dwt" || fileInfo.Extension == ".dxf" || fileInfo.Extension == ".dws")
			{
				QuickViewManagerUtility.SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
			}
			if ((DisposableWrapper)doc != (DisposableWrapper)null)
			{
				QuickViewManagerUtility.RunCommand(doc, "_qsave", "", false, true, false);
			}
		}

		public static void CloseDocument(Document doc)
		{
			if ((DisposableWrapper)doc != (DisposableWrapper)null)
			{
				QuickViewManagerUtility.RunCommand(doc, "_close", "", false, true, false);
			}
		}

		public static void CloseDocument(int iItem)
		{
			Document dOC = QuickViewManagerUtility.GetDocument(iItem);
			QuickViewManagerUtility.CloseDocument(dOC);
		}

		public static void CloseOtherFiles(int iItem)
		{
			DocumentCollection documentManager = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
			// A lone document at index 0 has no others to close.
			if (documentManager.Count <= 1 && iItem == 0)
			{
				return;
			}
			Document dOC = QuickViewManagerUtility.GetDocument(iItem);
			List<Document> documents = new List<Document>(documentManager.Count - 1);
			int count = documentManager.Count;
			for (int i = 0; i < count; i++)
			{
				Document document = QuickViewManagerUtility.GetDocument(i);
				// Documents are compared by wrapper identity, so every document except the chosen
				// one lands in the close list.
				if ((DisposableWrapper)document != (DisposableWrapper)dOC)
				{
					documents.Add(document);
				}
			}
			bool flag = false;
			Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), AcadTaskDialogs.QVDrawingCloseAllOtherDrawings, (Dictionary<string, string>)null);
			int dialogResult = taskDialog.Show();
			// A result of 8 or 1003 abandons the whole operation; 1001 closes with saving, and any
			// other result closes by discarding changes.
			if ((dialogResult == 8 || dialogResult == 1003))
			{
				return;
			}
			if (dialogResult == 1001)
			{
				flag = true;
			}
			try
			{
				IEnumerator<Document> enumerator = documents.GetEnumerator();
				while (enumerator.MoveNext())
				{
					Document current = enumerator.Current;
					// In discard mode each document is closed directly without saving.
					if (!flag)
					{
						current.CloseAndDiscard();
					}
					else if (!current.IsReadOnly)
					{
						// A document whose editor is missing or busy cannot be closed directly, so
						// a close command is queued on it instead; an idle one is saved to its own
						// name and closed.
						if (current.Editor == null || !current.Editor.IsQuiescent)
						{
							QuickViewManagerUtility.SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
							QuickViewManagerUtility.RunCommand(current, "_close", "", false, true, false);
						}
						else
						{
							current.CloseAndSave(current.Name);
						}
					}
					else
					{
						// Read-only documents are left open and only trigger a notice dialog each.
						Autodesk.Windows.TaskDialog taskDialog1 = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), AcadTaskDialogs.QVDrawingCloseReadOnly, (Dictionary<string, string>)null);
						taskDialog1.Show();
					}
				}
			}
			catch (Exception)
			{
			}
			catch (COMException)
			{
			}
		}

		public static Document ActivateDocument(int iItem)
		{
			DocumentCollection documentManager = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
			Document dOC = QuickViewManagerUtility.GetDocument(iItem);
			if ((DisposableWrapper)dOC != (DisposableWrapper)null)
			{
				// A minimized window is restored first, and activation is skipped when the
				// document is already the active one; the document or null is returned.
				if ((dOC.Window.WindowState == Autodesk.AutoCAD.Windows.Window.State.Minimized))
				{
					dOC.Window.WindowState = Autodesk.AutoCAD.Windows.Window.State.Normal;
				}
				if ((DisposableWrapper)documentManager.MdiActiveDocument != (DisposableWrapper)dOC)
				{
					Autodesk.AutoCAD.Internal.Utils.ActivateDocument(dOC.Window.Handle);
				}
			}
			return dOC;
		}

		public static void CopyFileAsALink(int iItem)
		{
			Document dOC = QuickViewManagerUtility.GetDocument(iItem);
			FileInfo fileInfo = new FileInfo(dOC.Database.Filename);
			if (fileInfo.FullName.Length == 0)
			{
				return;
			}
			try
			{
				System.Windows.Clipboard.Clear();
				// The clipboard receives the full path as Unicode text; any clipboard failure is
				// ignored.
				System.Windows.Clipboard.SetData(DataFormats.UnicodeText, fileInfo.FullName);
				return;
			}
			catch
			{
				return;
			}
		}

		public static void Publish()
		{
			Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Document dOC = mdiActiveDocument;
			if ((DisposableWrapper)dOC != (DisposableWrapper)null)
			{
				// Unlike the other commands, publish is queued without wrapping up an inactive
				// document, and focus returns to the main window afterwards.
				QuickViewManagerUtility.RunCommand(dOC, "_publish", "PUBLISH", false, false, false);
				QuickViewManagerUtility.SetFocus(Autodesk.AutoCAD.ApplicationServices.Application.MainWindow.Handle);
			}
		}

		public static void Plot()
		{
			Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Document dOC = mdiActiveDocument;
			if ((DisposableWrapper)dOC != (DisposableWrapper)null)
			{
				QuickViewManagerUtility.RunCommand(dOC, "_plot", "PLOT", false, true, false);
			}
		}

		public static void ActivateLayout(List<QuickViewData> layoutList, int iLevelItem)
		{
			IEnumerator enumerator = ((IEnumerable)layoutList).GetEnumerator();
			int num = 0;
			// Walks to the zero-based position iLevelItem, needing iLevelItem + 1 moves, like
			// GetDocument.
			while (num <= iLevelItem)
			{
				enumerator.MoveNext();
				num = num + 1;
			}
			Document customData = ((QuickViewData)enumerator.Current).CustomData as Document;
			if ((DisposableWrapper)customData != (DisposableWrapper)null)
			{
				if (customData.Window.WindowState == Autodesk.AutoCAD.Windows.Window.State.Minimized)
				{
					customData.Window.WindowState = Autodesk.AutoCAD.Windows.Window.State.Normal;
				}
				DocumentCollection documentManager = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager;
				// Layout switching needs an idle editor; a busy document is only brought to the
				// front.
				if ((customData.Editor != null) && customData.Editor.IsQuiescent)
				{
					try
					{
						if ((DisposableWrapper)documentManager.MdiActiveDocument != (DisposableWrapper)customData)
						{
							documentManager.MdiActiveDocument = customData;
						}
						// Layout switching is refused while the block editor is open; the message
						// goes to that document's command line instead.
						if (Autodesk.AutoCAD.Internal.Utils.IsDocumentInBlockEditor(customData))
						{
							string @string = ResxResource.GetString("QV_BeditLayoutSwitchNotAllowed");
							@string = @string + "\n";
							customData.Editor.WriteMessage(@string);
						}
						else
						{
							if (((QuickViewData)enumerator.Current).ImageName == null)
							{
								return;
							}
							// The document is locked while the current layout changes, and the
							// capture flag is raised only around the switch.
							using (customData.LockDocument())
							{
								Autodesk.AutoCAD.Internal.Utils.CaptureOnLayoutSwitch = true;
								LayoutManager.Current.CurrentLayout = ((QuickViewData)enumerator.Current).ImageName;
								// Cancels whatever was left on the command line of the now-active
								// document.
								QuickViewManagerUtility.ClearCommandEditor();
							}
						}
					}
					catch (Exception)
					{
					}
					finally
					{
						// The finally block clears the capture flag on every path, including the
						// early return on a null layout name and any swallowed exception.
						Autodesk.AutoCAD.Internal.Utils.CaptureOnLayoutSwitch = false;
					}
				}
				else if ((DisposableWrapper)documentManager.MdiActiveDocument != (DisposableWrapper)customData)
				{
					Autodesk.AutoCAD.Internal.Utils.ActivateDocument(customData.Window.Handle);
				}
			}
		}

		public static void ClearCommandEditor()
		{
			Document mdiActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
			Document dOC = mdiActiveDocument;
			if ((DisposableWrapper)dOC != (DisposableWrapper)null)
			{
				dOC.SendStringToExecute("\u0003\u0003", false, true, false);
			}
		}

		/// <summary>
		/// Checks run in a fixed order and only the first failure is reported: empty after
		/// trimming, longer than 255 after trimming, any forbidden character, then a
		/// case-insensitive match with any name in the list.
		/// </summary>
		private static bool IsValidLayoutName(IntPtr owner, List<QuickViewData> layoutList, string oldName, string newName)
		{
			bool flag = true;
			if (newName.Trim().Length == 0)
			{
				QuickViewManagerUtility.ShowMessage(owner, AcadTaskDialogs.StandardInvalidNameEmptyName, newName);
				flag = false;
			}
			else if (newName.Trim().Length > 255)
			{
				QuickViewManagerUtility.ShowMessage(owner, AcadTaskDialogs.StandardInvalidNameTooLong, newName);
				flag = false;
			}
			else if (((newName.IndexOfAny("<>/\\\":;?*|,=`\r\n".ToCharArray()) != -1)))
			{
				QuickViewManagerUtility.ShowMessage(owner, AcadTaskDialogs.StandardInvalidNameUnsupportedCharacters, newName);
				flag = false;
			}
			else
			{
				IEnumerator enumerator = ((IEnumerable)layoutList).GetEnumerator();
				int num = 0;
				while (num < layoutList.Count)
				{
					enumerator.MoveNext();
					// The match ignores case, so "SHEET1" clashes with an existing "Sheet1"; the
					// list still includes the layout being renamed.
					if (string.Compare(((QuickViewData)enumerator.Current).ImageName, newName, true) == 0)
					{
						QuickViewManagerUtility.ShowMessage(owner, AcadTaskDialogs.StandardDuplicateNameError, newName);
						flag = false;
						break;
					}
					else
					{
						num = num + 1;
					}
				}
			}
			return flag;
		}

		public static bool RenameLayout(IntPtr owner, List<QuickViewData> layoutList, int index, string oldName, string newName)
		{
			// The returned flag comes from validation, and becomes false only if building or
			// queuing the rename throws.
			bool flag = QuickViewManagerUtility.IsValidLayoutName(owner, layoutList, oldName, newName);
			if (flag)
			{
				IEnumerator enumerator = ((IEnumerable)layoutList).GetEnumerator();
				int num = 0;
				while (num <= index)
				{
					enumerator.MoveNext();
					num = num + 1;
				}
				Document customData = ((QuickViewData)enumerator.Current).CustomData as Document;
				if ((DisposableWrapper)customData != (DisposableWrapper)null)
				{
					try
					{
						// The old and new names are passed as two answers to the layout rename
						// prompts; RunCommand appends the final newline that submits the new name.
						string empty = "_-layout _rename " + ((QuickViewData)enumerator.Current).ImageName + "\n" + newName;
						QuickViewManagerUtility.RunCommand(customData, empty, "", false, true, false);
					}
					catch (Exception)
					{
						flag = false;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Finds the first entry whose ImageName equals the name exactly, case included; a null
		/// list or no match gives null.
		/// </summary>
		public static QuickViewData FindQuickViewData(List<QuickViewData> list, string name)
		{
			QuickViewData current;
			if (list == null)
			{
				return null;
			}
			IEnumerator<QuickViewData> enumerator = list.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if ((enumerator.Current.ImageName == name))
				{
					current = enumerator.Current;
					return current;
				}
			}
			return null;
		}

		public static BitmapImage GetDefaultImage(DefaultImageType type)
		{
			BitmapImage bitmapImage = new BitmapImage();
			bitmapImage.BeginInit();
			string str = "pack://application:,,,/BelneTor;component/Resources/Images/X_symbol.png";
			// Picks the resource image for the requested kind; any kind not listed keeps the X
			// symbol.
			DefaultImageType defaultImageType = type;
			if (defaultImageType == DefaultImageType.eXSymbol)
			{
				str = "pack://application:,,,/BelneTor;component/Resources/Images/X_symbol.png";
			}
			else
			{
				if (defaultImageType == DefaultImageType.eModel)
				{
					str = "pack://application:,,,/BelneTor;component/Resources/Images/ModelThumb.png";
				}
				else
				{
					if (defaultImageType == DefaultImageType.eLayout)
					{
						str = "pack://application:,,,/BelneTor;component/Resources/Images/LayoutThumb.png";
					}
				}
			}
			bitmapImage.UriSource = new Uri(str, UriKind.RelativeOrAbsolute);
			// Decoding at 128 pixels wide keeps thumbnails small, and freezing makes the image
			// immutable and usable from other threads.
			bitmapImage.DecodePixelWidth = 128;
			bitmapImage.EndInit();
			bitmapImage.Freeze();
			return bitmapImage;
		}

		public static BitmapSource CreateBitmapSourceFromBitmap(System.Drawing.Bitmap bm)
		{
			return RibbonUtil.CreateBitmapSourceFromBitmap(bm);
		}

		public static void UpdateQVDataForLayoutImages(List<QuickViewData> qvLayoutList, Document doc, bool bRegenAll)
		{
			// Thumbnails are enumerated with no capture flags set; the regen argument does not
			// reach the enumerator.
			LayoutThumbnailEnumerator.ThumbnailCaptureFlags thumbnailCaptureFlag = 0;
			LayoutThumbnailEnumerator layoutThumbnailEnumerator = LayoutThumbnailEnumerator.EnumerateLayoutThumbnails(doc, thumbnailCaptureFlag);
			QuickViewManagerUtility.UpdateQVDataForLayoutImages(qvLayoutList, layoutThumbnailEnumerator);
		}

		private static void UpdateQVDataForLayoutImages(List<QuickViewData> qvLayoutList, LayoutThumbnailEnumerator eThumbnail)
		{
			// List entries and thumbnails are paired in step from the start of the list, stopping
			// when either runs out, so the list must hold only this document's layout entries in
			// layout order.
			List<QuickViewData>.Enumerator enumerator = qvLayoutList.GetEnumerator();
			while (eThumbnail.MoveNext() && enumerator.MoveNext())
			{
				QuickViewData current = enumerator.Current;
				// The name is set before the try, so it survives even if building the image fails.
				current.ImageName = eThumbnail.LayoutName;
				try
				{
					// Index 0 is the model space entry: its name becomes the reserved model tab
					// text and it can never be renamed.
					if ((eThumbnail.Index == 0))
					{
						current.ImageName = Autodesk.AutoCAD.Runtime.Utilities.GetReservedString(ReservedStringEnumType.TabModel, true);
					}
					current.Image = QuickViewManagerUtility.CreateBitmapSourceFromBitmap(eThumbnail.Thumbnail);
					// With no thumbnail, a stock image is used and the tooltip says why: model
					// space, an empty layout, or a missing thumbnail with a hint to update it.
					if (current.Image == null)
					{
						if ((eThumbnail.Index == 0))
						{
							current.Image = QuickViewManagerUtility.GetDefaultImage(DefaultImageType.eModel);
						}
						else
						{
							current.Image = QuickViewManagerUtility.GetDefaultImage(DefaultImageType.eLayout);
						}
						if ((eThumbnail.Index == 0))
						{
							current.ImageToolTip = ResxResource.GetString("TT_Model");
						}
						else if (eThumbnail.IsLayoutEmpty)
						{
							current.ImageToolTip = ResxResource.GetString("TT_UnInitialized");
						}
						else
						{
							current.ImageToolTip = ResxResource.GetString("TT_NoThumbnail") + "\n" + ResxResource.GetString("TT_UpdateThumbs");
						}
					}
					else
					{
						current.ImageToolTip = null;
						current.Image.Freeze();
					}
				}
				catch (Exception)
				{
				}
				// The editable flag is set after the try, so a failed image still leaves the entry
				// renamable or not by index.
				if (eThumbnail.Index == 0)
				{
					current.IsImageNameEditable = false;
				}
				else
				{
					current.IsImageNameEditable = true;
				}
			}
		}

		/// <summary>
		/// Counts entries in the layout dictionary, model space included; a null database or any
		/// AutoCAD error gives 0.
		/// </summary>
		public static int GetLayoutCount(Database db)
		{
			if ((DisposableWrapper)db == (DisposableWrapper)null)
			{
				return 0;
			}
			int num = 0;
			try
			{
				OpenCloseTransaction openCloseTransaction = db.TransactionManager.StartOpenCloseTransaction();
				using (openCloseTransaction)
				{
					DBObject @object = openCloseTransaction.GetObject(db.LayoutDictionaryId, OpenMode.ForRead);
					using (@object)
					{
						DBDictionary dBDictionary = @object as DBDictionary;
						num = dBDictionary.Count;
					}
					openCloseTransaction.Commit();
				}
			}
			catch (Exception)
			{
			}
			return num;
		}

		private static void AddQVDataForLayouts(List<QuickViewData> qvLayoutList, int nItems, Document doc, int iLevel)
		{
			// Creates nItems blank entries numbered 0 to nItems - 1 under the given level, each
			// pointing at the document and wired to the tab-selection handler.
			for (int i = 0; i < nItems; i++)
			{
				QuickViewData quickViewDatum = new QuickViewData(iLevel, i);
				quickViewDatum.ActiveChanged += new QuickViewData.ActiveChangedEventHandler(QuickViewManagerUtility.QuickViewData_ActiveChanged);
				quickViewDatum.HasChild = false;
				quickViewDatum.CustomData = doc;
				quickViewDatum.Active = false;
				BitmapImage bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				// The plot and publish button images are loaded from relative resource URIs and
				// are not frozen.
				bitmapImage.UriSource = new Uri("/BelneTor;component/Resources/Images/LayoutPlot.ico", UriKind.Relative);
				bitmapImage.EndInit();
				quickViewDatum.LeftButtonImage = bitmapImage;
				bitmapImage = new BitmapImage();
				bitmapImage.BeginInit();
				bitmapImage.UriSource = new Uri("/BelneTor;component/Resources/Images/LayoutPublish.ico", UriKind.Relative);
				bitmapImage.EndInit();
				quickViewDatum.RightButtonImage = bitmapImage;
				quickViewDatum.LeftButtonToolTip = ResxResource.GetString("TT_QVL_TN_PLOT");
				quickViewDatum.RightButtonToolTip = ResxResource.GetString("TT_QVL_TN_PUBLISH");
				qvLayoutList.Add(quickViewDatum);
			}
		}

		public static void AddQVDataForLayoutImages(List<QuickViewData> qvLayoutList, Document doc, int iLevel)
		{
			int num = 0;
			// A missing document, a missing editor or an idle editor gets only blank entries sized
			// by the layout count, with no thumbnails; a null document gives zero entries.
			if ((DisposableWrapper)doc == (DisposableWrapper)null || doc.Editor == null || doc.Editor.IsQuiescent)
			{
				num = QuickViewManagerUtility.GetLayoutCount((DisposableWrapper)doc == (DisposableWrapper)null ? null : doc.Database);
				QuickViewManagerUtility.AddQVDataForLayouts(qvLayoutList, num, doc, iLevel);
			}
			else
			{
				LayoutThumbnailEnumerator.ThumbnailCaptureFlags thumbnailCaptureFlag = 0;
				LayoutThumbnailEnumerator layoutThumbnailEnumerator = LayoutThumbnailEnumerator.EnumerateLayoutThumbnails(doc, thumbnailCaptureFlag);
				// Otherwise the thumbnail enumerator sets the count, and entries are created and
				// filled only when it finds at least one layout.
				num = (int)layoutThumbnailEnumerator.Count;
				if (num > 0)
				{
					QuickViewManagerUtility.AddQVDataForLayouts(qvLayoutList, num, doc, iLevel);
					QuickViewManagerUtility.UpdateQVDataForLayoutImages(qvLayoutList, layoutThumbnailEnumerator);
				}
			}
		}

		/// <summary>
		/// Mirrors an entry's Active flag onto the selected state of the layout tab whose
		/// dictionary key equals the entry's ImageName.
		/// </summary>
		private static void QuickViewData_ActiveChanged(object sender, EventArgs e)
		{
			QuickViewData quickViewDatum = sender as QuickViewData;
			if (quickViewDatum != null)
			{
				Document customData = quickViewDatum.CustomData as Document;
				if ((DisposableWrapper)customData != (DisposableWrapper)null)
				{
					Database database = customData.Database;
					Transaction transaction = database.TransactionManager.StartTransaction();
					using (transaction)
					{
						DBObject dBObject = transaction.GetObject(database.LayoutDictionaryId, OpenMode.ForRead);
						using (dBObject)
						{
							DBDictionary dBDictionary = dBObject as DBDictionary;
							foreach (DBDictionaryEntry dBDictionaryEntry in dBDictionary)
							{
								Layout layout = (Layout)transaction.GetObject(dBDictionaryEntry.Value, OpenMode.ForRead);
								// Every layout is opened for read, but only the matching one is
								// upgraded to write before its tab flag changes.
								if (dBDictionaryEntry.Key.CompareTo(quickViewDatum.ImageName) == 0)
								{
									layout.UpgradeOpen();
									if (quickViewDatum.Active)
									{
										layout.TabSelected = true;
									}
									else
									{
										layout.TabSelected = false;
									}
								}
							}
						}
						transaction.Commit();
					}
				}
			}
		}

		public static void ShowMessage(IntPtr owner, string key, string newName)
		{
			// These keys fill placeholders in the named task dialog, with the rejected name as
			// NewlyCreatedName.
			Dictionary<string, string> strs = new Dictionary<string, string>();
			strs.Add("ObjectName", "Layout Name");
			strs.Add("FieldName", "name");
			strs.Add("NewlyCreatedName", newName);
			Autodesk.Windows.TaskDialog taskDialog = Autodesk.Windows.TaskDialog.CreateFromFile(AcadTaskDialogs.Source(), key, strs);
			if (taskDialog == null)
			{
				return;
			}
			// The dialog is modal to the owner window, and focus goes back to the owner
			// afterwards.
			taskDialog.Show(owner);
			QuickViewManagerUtility.SetFocus(owner);
		}
	}
}
