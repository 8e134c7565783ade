/*
 * Small nested classes that each hold the values one predicate or callback needs and expose it as
 * an instance method, so it can be passed as a delegate. Most compare one field of an item with a
 * stored value, such as a file path, a keyword, a Ysid or a lowercased Cgdw name.
 * BackupFileFilters keeps one shared Instance and a ZhysFilterFour delegate that CopyJsgsFilter
 * fills on first use. OpenProjectContext runs the steps that follow a project load, and
 * ContentCloser disposes a page and its project before clearing memory.
 */
using System;
using System.Diagnostics;
using System.Linq;
using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class MainWindowViewModel : ModelBase
    {
        private sealed partial class BackupFileFilters
        {
            // The one instance whose methods the callers pass as delegates, and the delegates cached on first use.
            public static readonly BackupFileFilters Instance = new BackupFileFilters();
            /// <summary>
            /// Stays null until the first IsCopyCandidate call assigns Instance.IsNotEmptyRow, then
            /// is reused by every later call.
            /// </summary>
            public static Func<CostItem3, bool> ZhysFilterFour;
            /// <summary>
            /// Yields false when dwgc_data is null; the null check must come first or the gDicIsCal
            /// read would throw.
            /// </summary>
            internal bool IsCalculated(ZaoJia_Property zaoJiaProperty)
            {
                return zaoJiaProperty.dwgc_data != null && zaoJiaProperty.dwgc_data.gDicIsCal;
            }

            /// <summary>
            /// This and the next five IsStageThree predicates all test the same condition: Lb
            /// equals PropertyLbs.Item_dwgc.
            /// </summary>
            internal bool IsStageThreeFirst(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsStageThreeSecond(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsStageThreeThird(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsStageThreeFourth(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsStageThreeFifth(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsStageThreeSixth(ZaoJia_Property h)
            {
                return h.Lb == PropertyLbs.Item_dwgc;
            }

            internal bool IsListRegistered(DeList h)
            {
                return h.IsRegistered;
            }

            /// <summary>
            /// Inverts IsEmptyRowOfYss, so a row counts only when that helper says it is not empty.
            /// </summary>
            internal bool IsNotEmptyRow(CostItem3 h)
            {
                return !GcFuctionHelper.IsEmptyRowOfYss(h);
            }
        }

        private sealed class OpenFileRequest
        {
            public string FilePath;

            /// <summary>
            /// Exact, case-sensitive string equality, so paths that differ only in letter case or
            /// separators do not match.
            /// </summary>
            internal bool MatchesProjectPath(XmProject_Data h)
            {
                return h.m_path == FilePath;
            }
        }

        private sealed class OpenProjectContext
        {
            public MainWindowView mainWindowView1;
            public Stopwatch sw_Add;
            public XmProject_Data xmprojectdata;
            /// <summary>
            /// When true, OnProjectLoaded skips the recalculation of gGcList[2].
            /// </summary>
            public bool bolloadDwgc;

            /// <summary>
            /// Runs the post-load steps in order: logical tree notification, closing the waiting
            /// splasher, the open-count check and a debug print of sw_Add's elapsed milliseconds.
            /// After that it may recalculate the item at gGcList[2], but only for a non-Xm project
            /// whose dwgc data was not loaded here.
            /// </summary>
            internal void OnProjectLoaded()
            {
                EntityHelper.OnAllLogicalTreeLoaded(mainWindowView1.vm.XMView, 0);
                WaitingDlg.ExitSplasher();
                GcFuctionHelper.CheckDwgcOpenNum();
                Debug.Print(string.Concat(StringTable.StringLookup.GetString(175564), sw_Add.ElapsedMilliseconds, StringTable.StringLookup.GetString(107894)));
                if (!xmprojectdata.IsXm)
                {
                    if (!bolloadDwgc)
                    {
                        // bool.Parse throws a FormatException unless the stored value is "True" or
                        // "False" in any casing. gGcList must hold at least three items.
                        if (bool.Parse(xmprojectdata.gGcList[2].GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(142114))) || xmprojectdata.gGcList[2].dwgc_data.gDicIsCal)
                        {
                            // One value is written before CalAll runs and a different one is
                            // written back if CalAll returns false, so a failed calculation leaves
                            // another value stored than a successful one.
                            xmprojectdata.gGcList[2].SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(142114), StringTable.StringLookup.GetString(15560));
                            if (!xmprojectdata.cal.CalAll(xmprojectdata.gGcList[2].GcGuid, false, true))
                            {
                                xmprojectdata.gGcList[2].SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(142114), StringTable.StringLookup.GetString(45172));
                            }
                        }
                    }
                }
            }
        }

        private sealed class DocumentProjectLookup
        {
            public XmProject_Data xmProjectData;
            public DocumentWindow item;

            internal void LoadXmProjectData()
            {
                // The cast throws an InvalidCastException if the window content is not an
                // XMPageView. Callers read the result from the xmProjectData field afterwards.
                xmProjectData = ((XMPageView)item.Content).GetXm();
            }
        }

        private sealed class GcSiblingFilter
        {
            public CostItem3 TargetItem;
            public Func<CostItem, bool> ChildPredicate;

            internal bool MatchesSiblingWithoutParent(CostItem h)
            {
                // Matches items that share TargetItem's Ysid and have no PbParent.
                return h.Ysid == TargetItem.Ysid && h.PbParent == null;
            }
        }

        private sealed class GcUserNameMatcher
        {
            public CostItem3 GcItem;

            internal bool MatchesUserByCgdw(UserDef_DwWsList h1)
            {
                // Only Cgdw is lowercased, so a match needs Name already stored in lower case.
                // ToLower uses the current culture, and a null Cgdw throws.
                return h1.Name == GcItem.Cgdw.ToLower();
            }
        }

        private sealed class QdUserNameMatcher
        {
            public CostItem3 QdItem;

            internal bool MatchesUserByQdCgdw(UserDef_DwWsList h1)
            {
                // Same rule as the Cgdw matcher above, applied to QdItem.
                return h1.Name == QdItem.Cgdw.ToLower();
            }
        }

        private sealed class ContentCloser
        {
            public XMPageView content;
            public MainWindowViewModel Owner;

            internal void CloseContent()
            {
                // The project is taken from the view before the view is disposed. Then the view
                // and the project are disposed and the owner's memory is cleared.
                XmProject_Data xm = content.GetXm();
                content.Dispose();
                xm.Dispose();
                Owner.ClearMemory();
            }
        }

        private sealed class ZtbDqFilter
        {
            public string SelectedDq;
            public frmZTBXzDq DqDialog;

            internal bool MatchesSelectedDq(ZtbFilter h)
            {
                return h.Keyword == SelectedDq;
            }

            /// <summary>
            /// Reads strDiQu from the dialog at call time, so it sees later changes to the dialog,
            /// whereas MatchesSelectedDq compares with the value stored in the field.
            /// </summary>
            internal bool MatchesDialogDq(ZtbFilter h)
            {
                return h.Keyword == DqDialog.strDiQu;
            }
        }

        /// <summary>
        /// Same shape as ZtbDqFilter: one test against a stored keyword, one against the dialog's
        /// current strDiQu.
        /// </summary>
        private sealed class ZtbDqCopyFilter
        {
            public string SelectedDq;
            public frmZTBXzDq DqDialog;

            internal bool MatchesSelectedDqCopy(ZtbFilter h)
            {
                return h.Keyword == SelectedDq;
            }

            internal bool MatchesDialogDqCopy(ZtbFilter h)
            {
                return h.Keyword == DqDialog.strDiQu;
            }
        }

        /// <summary>
        /// Same two-predicate shape as ZtbDqFilter.
        /// </summary>
        private sealed class ZtbDqCheckFilter
        {
            public string SelectedDq;
            public frmZTBXzDq DqDialog;

            internal bool MatchesSelectedDqCheck(ZtbFilter h)
            {
                return h.Keyword == SelectedDq;
            }

            internal bool MatchesDialogDqCheck(ZtbFilter h)
            {
                return h.Keyword == DqDialog.strDiQu;
            }
        }

        private sealed class CopyJsgsFilter
        {
            public bool IsCopyJsgs;

            internal bool IsCopyCandidate(CostItem3 item)
            {
                if (BackupFileFilters.ZhysFilterFour == null)
                {
                    BackupFileFilters.ZhysFilterFour = BackupFileFilters.Instance.IsNotEmptyRow;
                }

                // Take an item that passes IsLittleQd whose children are all empty rows, with a
                // non-empty Jsgs and a Zmlb that differs from the looked-up string. With
                // IsCopyJsgs true it is a candidate; with IsCopyJsgs false it is not. Any stops at
                // the first non-empty child.
                return GcDataInitial.IsLittleQd(item, false)
                    && (item.Children.Any(BackupFileFilters.ZhysFilterFour)
                        || (IsCopyJsgs && !string.IsNullOrEmpty(item.Jsgs) && item.Zmlb != StringTable.StringLookup.GetString(168136)));
            }
        }

        private sealed class ClsZjFileMatcher
        {
            public string strFilePathNew;

            internal bool MatchesNewFilePath(ClsZjFile h)
            {
                // Exact string equality on FileNew.
                return h.FileNew == strFilePathNew;
            }
        }
    }
}
