using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using C1.Win.C1Command;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ConvertDataDb;
using BeldeDor.Win.ZaoJia.Properties;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;
using Application = System.Windows.Forms.Application;

namespace BeldeDor.Win.ZaoJia
{
    public partial class FrmMain : C1.Win.C1Ribbon.C1RibbonForm
    {
        #region private member
        private void OnRecentSplitButtonClick(object sender, EventArgs e)
        {
            ExecuteCommand(RecentSplitButton.Name);
        }

        /// <summary>
        ///   keep setting saved
        /// </summary>
        private void OnQatBelowRibbonChanged(object sender, EventArgs e)
        {
            // Written on every change so the Quick Access Toolbar position survives a restart.
            Launcher.StartupProgram.AppSettings.QatBelowRibbon = mainRibbon.Qat.BelowRibbon;
        }

        /// <summary>
        ///   keep setting saved
        /// </summary>
        private void OnMinimizedChanged(object sender, EventArgs e)
        {
            // Stored each time so the ribbon reopens minimised or expanded as it was left.
            Launcher.StartupProgram.AppSettings.MinimiseRibbon = mainRibbon.Minimized;
        }

        private sealed class CommandState
        {
            /// <summary>
            ///   委托：加载文件事件
            /// </summary>
            /// <param name="filename"></param>
            public delegate void OpenDocumentHandler(string filename);

            /// <summary>
            ///   the ribbon items portion of the ribbon item collection
            /// </summary>
            private readonly RibbonItemCollection items;

            /// <summary>
            ///   虽在C1RibbonItemCollection集合中，但不属于项目打开文件列表中元素，记录该元素数量
            /// </summary>
            private readonly int fixedItemCount;

            /// <summary>
            ///   our custom list of files to persist on shutdown
            /// </summary>
            private readonly StringCollection savedPaths;

            /// <summary>
            ///   委托：加载文件
            /// </summary>
            private readonly OpenDocumentHandler openHandler;

            /// <summary>
            ///   Constructor
            /// </summary>
            /// <param name="ribbonItems">the ribbon items portion of the ribbon item collection</param>
            /// <param name="recentDocuments">our custom list of files to persist on shutdown</param>
            /// <param name="loadDocument">委托：加载文件</param>
            public CommandState(RibbonItemCollection ribbonItems, StringCollection recentDocuments, OpenDocumentHandler loadDocument)
            {
                // initialize the range
                items = ribbonItems;
                savedPaths = recentDocuments;
                openHandler = loadDocument;

                // add an 'Recent Documents' control that identifies what the items mean
                var ribbonListItem = new RibbonListItem(new RibbonLabel("最近打开项目"));
                // Keeps the header label from being picked like a document.
                ribbonListItem.AllowSelection = false;
                ribbonItems.Add(ribbonListItem);
                ribbonItems.Add(new RibbonListItem(new RibbonSeparator()));

                // capture the range that represents the documents
                fixedItemCount = ribbonItems.Count;

                foreach (string strprs in recentDocuments)
                {
                    //只取前20个
                    if (ribbonItems.Count > 20)
                    {
                        break;
                    }
                    // A saved entry has the form "path|pinned". Entries without a '|' and files no
                    // longer on disk are dropped, and anything after the second part is ignored.
                    var strs = strprs.Split('|').ToList();
                    if (strs.Count > 1)
                    {
                        if (File.Exists(strs[0]))
                        {
                            var rli = new RecentDocumentItem(strs[0], strs[1].StringToBool(), openHandler);
                            ribbonItems.Add(rli);
                        }
                    }
                }
            }

            /// <summary>
            ///   methodology to add a new (first) document to the list; we need
            ///   to check to see if it already exists, so we do not get any
            ///   duplicates
            /// </summary>
            /// <param name="fileName"></param>
            public void AddOrMoveToTop(string fileName)
            {
                // Expand to a full path so relative and absolute forms of the same file match in
                // FindIndexByPath. That lookup compares with ==, which is case-sensitive. FileInfo
                // throws on an invalid path.
                string fname = new FileInfo(fileName).FullName;

                // verify it doesn't exist before we add it
                int found = FindIndexByPath(fname);

                // we found it; need to move it to the top
                if (found >= 0)
                {
                    RecentDocumentItem grli = this[found];

                    // A pinned document keeps its place and nothing is inserted, so opening it
                    // again never reorders the list.
                    if (grli.IsPinned())
                    {
                        // if the document has remained pressed, 
                        // simply return
                        return;
                    }

                    // remove it
                    RemoveItemAt(found);
                }

                // [re-]insert it at the top of the list
                InsertItemAt(0, new RecentDocumentItem(fname, false, openHandler));
            }
            #region other method
            #region int RecentCount()
            /// <summary>
            ///   the number of documents in our list that are being maintained
            /// </summary>
            private int RecentCount()
            {
                return items.Count - fixedItemCount;
            }
            #endregion

            #region RecentDocumentItem this[int index]
            /// <summary>
            ///   indexer to help traverse the range of documents
            /// </summary>
            private RecentDocumentItem this[int index]
            {
                // Indexes count from the first document, not from the start of the ribbon
                // collection, so index 0 is the newest document. Everything after the header must
                // be a RecentDocumentItem or the cast fails.
                get { return (RecentDocumentItem)items[fixedItemCount + index]; }
            }
            #endregion

            #region int FindIndexByPath(string s)
            /// <summary>
            ///   method to see if the document already exists in our list; needed
            ///   to prevent duplicates
            /// </summary>
            private int FindIndexByPath(string s)
            {
                // traverse the range to see if it already exists
                for (int i = 0; i < RecentCount(); i++)
                {
                    // if so, return the index into the list
                    if (this[i].FilePath2() == s) return i;
                }

                // return a not-found index
                return -1;
            }
            #endregion

            #region void RemoveItemAt(int index)
            /// <summary>
            ///   methodology to remove the document from the ribbons, and the list
            /// </summary>
            /// <param name="index"></param>
            private void RemoveItemAt(int index)
            {
                // remove the document from RecentDocuments
                items.RemoveAt(fixedItemCount + index);

                // and from the string list
                savedPaths.RemoveAt(index);
            }
            #endregion

            #region void InsertItemAt(int index, RecentDocumentItem item)
            /// <summary>
            ///   methodology to add a document to the list -- acutally works on
            ///   both a new item as well as moving an existing one
            /// </summary>
            /// <param name="index"></param>
            /// <param name="item"></param>
            private void InsertItemAt(int index, RecentDocumentItem item)
            {
                // add it to the ribbon list
                items.Insert(fixedItemCount + index, item);

                // and to the string list
                savedPaths.Insert(index, item.FilePath2() + "|" + item.IsPinned().ToString());
            }
            #endregion

            #region void ClearSavedPaths()
            /// <summary>
            ///   methodology to reset the string list
            /// </summary>
            public void ClearSavedPaths()
            {
                // Clears only the string list. The ribbon items stay as they are until the next
                // SavePaths.
                savedPaths.Clear();
            }
            #endregion

            #region void SavePaths()
            /// <summary>
            ///   method to write the current list of recent documents to our
            ///   string list; this is used for persistence
            /// </summary>
            public void SavePaths()
            {
                // Rebuilds the string list from the ribbon, so saved order and pin state always
                // follow what is shown. Pin toggles are not written anywhere until this runs.
                savedPaths.Clear();
                foreach (RibbonListItem item in items)
                {
                    if (item.Items.Count > 0)
                    {
                        // The header label and separator are plain RibbonListItems, and this type
                        // check keeps them out of the saved list.
                        var yri = item as RecentDocumentItem;
                        if (yri != null)
                        {
                            savedPaths.Add(yri.FilePath2() + "|" + yri.IsPinned().ToString());
                        }
                    }
                }
            }
            #endregion


            #endregion

            #region void RefreshOpenWindows(FrmMain owner)
            /// <summary>
            ///   method to loop thru all open windows, and push this list down
            ///   to it
            /// </summary>
            /// <param name="owner"></param>
            public void RefreshOpenWindows(FrmMain owner)
            {
                // Save first so other windows rebuild from the current list. The owner is skipped
                // because its ribbon already shows the change.
                SavePaths();
                // ToList takes a copy, so the loop does not walk Application.OpenForms directly
                // while each window rebuilds its list.
                foreach (FrmMain window in Application.OpenForms.OfType<FrmMain>().ToList())
                {
                    if (window.Equals(owner))
                    {
                        continue;
                    }
                    window?.InitializeRecentDocumentList();
                }
            }
            #endregion

            /// <summary>
            ///   Defines a RecentDocument ribbon list
            /// </summary>
            private class RecentDocumentItem : RibbonListItem
            {
                #region private member
                /// <summary>
                ///   the label
                /// </summary>
                private readonly RibbonLabel label;

                /// <summary>
                ///   boolean property designating if the item is pressed
                /// </summary>
                private readonly RibbonToggleButton pinToggle;
                /// <summary>
                ///   filename to load
                /// </summary>
                private readonly string filePath;

                #region  construct

                /// <summary>
                ///   construct act
                /// </summary>
                /// <param name="filename"></param>
                public RecentDocumentItem(string filename, bool pressed, OpenDocumentHandler loadDocument)
                {
                    filePath = filename;
                    string name = new FileInfo(filename).Name;

                    // the label
                    label = new RibbonLabel(name);
                    label.MaxTextWidth = 340;

                    // the pushpin
                    pinToggle = new RibbonToggleButton();
                    pinToggle.AllowSelection = true;
                    pinToggle.Pressed = pressed;
                    // Toggling only swaps the image. savedPaths keeps the old state until
                    // SavePaths runs.
                    pinToggle.PressedChanged += delegate
                    {
                        // need to change the picture
                        UpdatePinImage();
                    };

                    // set the pushpin
                    UpdatePinImage();

                    // add to the items
                    Items.Add(label);
                    Items.Add(pinToggle);

                    // specify a tool tip for users
                    ToolTip = filename;

                    // when the item is clicked, action as though it is 
                    // a recent document item (from the office button)
                    Click += delegate { loadDocument(FilePath2()); };
                }

                #endregion

                #region void UpdatePinImage()
                /// <summary>
                ///   the picture to use for the 'pin'
                /// </summary>
                private void UpdatePinImage()
                {
                    // A pressed (pinned) toggle shows pushpin, an unpinned one shows pushpin2.
                    pinToggle.SmallImage = pinToggle.Pressed ? Resources.pushpin : Resources.pushpin2;
                }
                #endregion

                #region string FilePath2()
                /// <summary>
                ///   property to return the file path of the item
                /// </summary>
                public string FilePath2()
                {
                    return filePath;
                }
                #endregion

                #region bool IsPinned()
                /// <summary>
                ///   property to return the pressed stase of the item
                /// </summary>
                public bool IsPinned()
                {
                    return pinToggle.Pressed;
                }
                #endregion

                #endregion
            }
        }
        #endregion
    }
}
