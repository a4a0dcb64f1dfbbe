/*
 * Supplies the image list items for a two-level ShowMotion quick-view panel. Level 0 lists one
 * thumbnail entry per sequence id, captioned with its category name. Level 1 lists the shots of
 * the control's active category; when that category has no shots, it falls back to the category of
 * the first sequence. In either level, finding an erased record refreshes the cached data and
 * rebuilds the list from scratch. The shot that is currently playing gets a masked thumbnail and
 * play and go button images.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsSystem;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.DatabaseServices.Filters;
using Autodesk.AutoCAD.Windows.Ribbon;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Ribbon
{
    /// <summary>
    /// Builds list items from ids supplied by SMManager and uses the control owned by the
    /// ShowMotionManager passed in.
    /// </summary>
    class ShowMotionDataManager : QuickViewDataManager
    {
        private ShowMotionManager mSMManager;

        public ShowMotionDataManager(ShowMotionManager sm) 
        { 
            mSMManager = sm; 
        }

        /// <summary>
        /// Any iLevel other than 0 or 1 returns an empty list. The iPrevLevelItem argument is not
        /// read here.
        /// </summary>
        public override List<QuickViewData> GetListBoxData(int iLevel, int iPrevLevelItem)
        {
            List<QuickViewData> listData = new List<QuickViewData>();

            if (iLevel == 0)
            {
                List<String> categoryNameList = new List<String>();

                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                Boolean bNeedToRecache = true;

                // If a cached id turns out to have been erased, the cache is refreshed and the
                // whole list is rebuilt. Entries added before the failure are cleared, so a
                // rebuild starts from an empty list.
                while (bNeedToRecache)
                {
                    // Cleared at the start of each pass so that only an erased record triggers
                    // another pass.
                    bNeedToRecache = false;
                    listData.Clear();
                    categoryNameList.Clear();

                    int i = 0;
                    // The ids are re-fetched on each pass, so a rebuild after UpdateCachedData
                    // uses the refreshed set.
                    Array sequenceIds = SMManager.GetSequenceIds();
                    foreach (ObjectId sequenceId in sequenceIds)
                    {
                        ViewTableRecord ent = null;
                        Boolean bOpened = false;

                        try
                        {
                            ent = (ViewTableRecord)sequenceId.Open(OpenMode.ForRead);
                            bOpened = true;

                            categoryNameList.Add(ent.CategoryName);

                            // The index comes from a counter advanced only after a record opens,
                            // so erased or failing ids leave no gaps before the entry is created.
                            QuickViewData viewData = new QuickViewData(iLevel, i++);

                            // An empty category name shows a localized resource caption instead of
                            // a blank label.
                            if (ent.CategoryName.Length == 0)
                                viewData.ImageName = Autodesk.AutoCAD.Windows.ResxResource.GetString("QV_ShowMotion_Cat_None");
                            else
                                viewData.ImageName = ent.CategoryName;

                            viewData.HasChild = true;
                            // The entry is added before its thumbnail is converted, so an
                            // exception in the steps below leaves it in the list.
                            listData.Add(viewData);

                            Bitmap bitmap = ent.Thumbnail;
                            // Frozen so the converted image is unmodifiable and usable across
                            // threads.
                            viewData.Image = bitmap.CreateBitmapSourceFromBitmap();
                            viewData.Image.Freeze();
                            viewData.IsImageNameEditable = true;

                            System.Windows.Media.Imaging.BitmapImage normal = new System.Windows.Media.Imaging.BitmapImage();
                            normal.BeginInit();
                            normal.UriSource = new System.Uri("/AcWindows;component/Resources/Images/SMPlay.ico", System.UriKind.Relative);
                            normal.EndInit();
                            viewData.LeftButtonImage = normal;

                            normal = new System.Windows.Media.Imaging.BitmapImage();
                            normal.BeginInit();
                            normal.UriSource = new System.Uri("/AcWindows;component/Resources/Images/SMGo.ico", System.UriKind.Relative);
                            normal.EndInit();
                            viewData.RightButtonImage = normal;
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            // Runtime exceptions with any other status are swallowed and the loop
                            // continues with the next id.
                            if (e.ErrorStatus == ErrorStatus.WasErased)
                            {
                                SMManager.UpdateCachedData();
                                bNeedToRecache = true;
                                // Leaves the foreach so the outer while starts over with a cleared
                                // list.
                                break;
                            }
                        }
                        catch (System.NullReferenceException)
                        {
                            // Specialized exception which doesn't have an ErrorStatus, continue to next object id.
                        }
                        finally
                        {
                            // The record is closed only if Open succeeded, so a failed open never
                            // calls Close on null.
                            if (bOpened)
                                ent.Close();
                        }
                    }
                }
            }
            else if (iLevel == 1)
            {
                // Get Play Status
                String playingSequence = null, sequence = null;
                SMManager.PlayMode playMode = default(SMManager.PlayMode);
                SMManager.PlayAction playAction = default(SMManager.PlayAction);
                Boolean playbackForward = false;
                // Fills the playing-sequence name and play action through ref parameters, and
                // these decide below which shot is drawn as playing.
                SMManager.GetPlayStatus(ref playingSequence, ref sequence, ref playMode, ref playAction, ref playbackForward);
                Database db = Application.DocumentManager.MdiActiveDocument.Database;
                ShowMotionViewsControl control = (ShowMotionViewsControl)mSMManager.SMControl;
                Array aIDs = SMManager.GetShotIds(control.ActiveCategoryName);
                // When the active category has no shots, the selected node resets to 0 and the
                // first sequence's category becomes active instead.
                if (aIDs.Length == 0)
                {
                    // Default the selected node to First Node
                    control.NodeIndexArray = 0;

                    aIDs = SMManager.GetSequenceIds();
                    if (aIDs.Length > 0)
                    {
                        ObjectId Id = (ObjectId)aIDs.GetValue(0);
                        ViewTableRecord vRec = null;
                        Boolean bOpened = false;
                        try
                        {
                            vRec = (ViewTableRecord)Id.Open(OpenMode.ForRead);
                            bOpened = true;
                            // Replaces the id array with that category's shots and stores the name
                            // back on the control, so later refreshes use it.
                            aIDs = SMManager.GetShotIds(vRec.CategoryName); // Gets first category instead
                            control.ActiveCategoryName = vRec.CategoryName;
                        }
                        catch { } // Ignore any exception here
                        finally
                        {
                            if (bOpened)
                                vRec.Close();
                        }
                    }
                }

                Boolean bNeedToRecache = true;

                while (bNeedToRecache)
                {
                    bNeedToRecache = false;

                    listData.Clear();
                    int i = 0;
                    // Unlike level 0, aIDs is not re-fetched at the top of each pass; it is
                    // replaced only in the erased-record handler below.
                    foreach (ObjectId id in aIDs)
                    {
                        ViewTableRecord viewRec = null;
                        Boolean bOpened = false;
                        try
                        {
                            viewRec = (ViewTableRecord)id.Open(OpenMode.ForRead);

                            bOpened = true;

                            QuickViewData viewData = new QuickViewData(iLevel, i++);
                            viewData.ImageName = viewRec.Name;
                            viewData.HasChild = false;

                            viewData.IsImageNameEditable = true;

                            listData.Add(viewData);

                            // A shot counts as playing when its name equals the playing-sequence
                            // name and the play action is anything but STOP.
                            if (playingSequence == viewData.ImageName && playAction != SMManager.PlayAction.STOP)
                            {
                                // Create a custom image that looks "grayed out" since it is being played.                    
                                Int32 x = 256;
                                Int32 y = 256;
                                // The playing shot is drawn onto a fixed 256 by 256 ARGB canvas so
                                // the mask can cover it exactly.
                                Bitmap bmp = new Bitmap(x, y, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

                                System.Drawing.Graphics gra = System.Drawing.Graphics.FromImage(bmp);

                                // Center image
                                Bitmap image = viewRec.Thumbnail;

                                Int32 sx = 0, sy = 0, wx = 0, hy = 0;
                                Double iRatio1 = (Double)image.Width / (Double)image.Height;
                                Double iRatio2 = (Double)x / (Double)y;

                                // Letterboxes the thumbnail into the canvas. A 200x100 image has
                                // ratio 2.0 > 1.0, so wx=256, hy=128 and sy=64. A 100x200 image
                                // gives hy=256, wx=128 and sx=64. A square image takes the else
                                // branch and fills the canvas.
                                if (iRatio1 > iRatio2)
                                {
                                    // Width is greater than height, fix the width
                                    wx = x;
                                    hy = (Int32)((Double)wx * (Double)image.Height / image.Width); //Note, due to original image, hy <= y
                                    sy = (y - hy) / 2;
                                }
                                else
                                {
                                    // Height is greater than width, fix the height
                                    hy = y;
                                    wx = (Int32)(hy * iRatio1); // Note, due to original image, wx <= x
                                    sx = (x - wx) / 2;
                                }
                                gra.DrawImage(image, sx, sy, wx, hy);
                                viewData.Image = bmp.CreateBitmapSourceFromBitmap();

                                // The mask is stretched over the whole canvas on top of the
                                // thumbnail, and the image is converted again so the stored result
                                // includes it.
                                Bitmap maskImage = control.GetPlayMaskImage();
                                gra.DrawImage(maskImage, 0, 0, x, y);

                                viewData.Image = bmp.CreateBitmapSourceFromBitmap();

                                // Only the playing shot gets button images at this level; other
                                // shots keep just their thumbnail.
                                System.Windows.Media.Imaging.BitmapImage normal = new System.Windows.Media.Imaging.BitmapImage();
                                normal.BeginInit();
                                normal.UriSource = new System.Uri("/AcWindows;component/Resources/Images/SMPlay.ico", System.UriKind.Relative);
                                normal.EndInit();
                                viewData.LeftButtonImage = normal;

                                normal = new System.Windows.Media.Imaging.BitmapImage();
                                normal.BeginInit();
                                normal.UriSource = new System.Uri("/AcWindows;component/Resources/Images/SMGo.ico", System.UriKind.Relative);
                                normal.EndInit();
                                viewData.RightButtonImage = normal;
                            }
                            else
                            {
                                Bitmap bitmap = viewRec.Thumbnail;
                                viewData.Image = bitmap.CreateBitmapSourceFromBitmap();
                            }
                            // Freezes whichever image branch was taken, the masked canvas or the
                            // plain thumbnail.
                            viewData.Image.Freeze();
                        }
                        catch (Autodesk.AutoCAD.Runtime.Exception e)
                        {
                            if (e.ErrorStatus == ErrorStatus.WasErased)
                            {
                                SMManager.UpdateCachedData();
                                // The shot ids are refreshed before breaking, because this loop
                                // reads aIDs instead of fetching it again.
                                aIDs = SMManager.GetShotIds(control.ActiveCategoryName);
                                bNeedToRecache = true;
                                break;
                            }
                        }
                        catch (System.NullReferenceException)
                        {
                            // Specialized exception which doesn't have an ErrorStatus, continue to next object id.                        
                        }
                        finally
                        {
                            // Closed only after a successful open, mirroring level 0.
                            if (bOpened)
                                viewRec.Close();
                        }
                    }
                }
            }

            // Holds whatever the last completed pass produced; an empty id array gives an empty
            // list.
            return listData;
        }

    }

}
