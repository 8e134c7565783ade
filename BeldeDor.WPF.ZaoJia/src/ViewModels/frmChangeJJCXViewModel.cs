/*
 * Backs a dialog for editing a project's adjustment structure: a list of categories (CheckedList)
 * and, under each category, its cost items (CostItem2). The constructor calls XianShiData, which
 * fills the working collections. It deep-copies the project's existing categories and their items,
 * then adds any categories from the pricing method's template that are still missing. Selecting a
 * category row filters JjcxAllItems into JjcxItems for the detail grid. Saving replaces the
 * project's gJjcxList and gJjcx contents with the working copies and records the change as one
 * undo/redo step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels;

public class frmChangeJJCXViewModel : ModelBase, IDisposable
{
    /// <summary>
    /// The passed window must already carry its gongChengView, because XianShiData reads project
    /// data through it during construction.
    /// </summary>
    public frmChangeJJCXViewModel(Views.frmChangeJJCX _changeJjcx)
    {
        changeJjcx = _changeJjcx;
        JjcxItems = new ObservableCollection<CostItem2>();
        JjcxListItems = new ObservableCollection<CheckedList>();
        JjcxAllItems = new ObservableCollection<CostItem2>();
        changeJjcx.dg_fllb.SetFgDefault(SelectionMode.Row);
        changeJjcx.dg_flmx.SetFgDefaultShowNum(SelectionMode.Row);
        changeJjcx.dg_flmx.CellFactory = new ShowNumCellFactory();
        // This handler is attached before dgfl_SelectionChanged, so with handlers run in
        // subscription order, JjcxList_Sel is already updated when DingWeiFlMx reads it.
        changeJjcx.dg_fllb.SelectionChanged += (s, e) => JjcxList_Sel = changeJjcx.dg_fllb.SelectedItem as CheckedList;
        changeJjcx.dg_fllb.SelectionChanged += dgfl_SelectionChanged;
        changeJjcx.btnSave.Click += BtnSave_Click;
        changeJjcx.btnCancel.Click += BtnCancel_Click;
        XianShiData();
    }

    private void BtnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        changeJjcx.Close();
    }

    private void BtnSave_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        SaveData();
    }

    private void SaveData()
    {
        // The old rows are recorded as Delete before each clear and the new rows as Insert after
        // each add, so this one undo step holds both the removed and the added sets.
        UndoRedoData undoredo = new();
        try
        {
            #region 调整结构 -- 修改
            // 调整结构列别
            undoredo.AddData(changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.ToArray(), Operate.Delete);
            changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.Clear();
            // The project lists now hold the dialog's own objects. Existing entries were deep
            // copies made in XianShiData, so project data stays unchanged until this point.
            changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList.AddRange(JjcxListItems);
            undoredo.AddData(JjcxListItems.ToArray(), Operate.Insert);

            // 调整结构明细
            undoredo.AddData(changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcx.ToArray(), Operate.Delete);
            changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcx.Clear();
            changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcx.AddRange(JjcxAllItems);
            undoredo.AddData(JjcxAllItems.ToArray(), Operate.Insert);
            #endregion

            undoredo.SaveNewState();
            changeJjcx.gongChengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoredo, "调整结构", "", HuanSuan.WuRi);
        }
        catch (Exception ex)
        {
            // After the error is logged, the undo record is still stored and registered with
            // whatever operations were added before the exception.
            GlobalZaoJia.WriteLog("保存后异类" + ex.Message);
            undoredo.SaveNewState();
            changeJjcx.gongChengView.vm.Dwgc_property.ur.InsertInUnDoRedo(undoredo, "调整结构", "", HuanSuan.WuRi);
        }
    }


    #region 属性
    public Views.frmChangeJJCX changeJjcx;
    private ObservableCollection<CostItem2> _jjcxItems;
    public ObservableCollection<CostItem2> JjcxItems
    {
        get { return _jjcxItems; }
        set
        {
            if (_jjcxItems != value)
            {
                _jjcxItems = value;
                OnPropertyChanged("JjcxItems");
            }
        }
    }
    private ObservableCollection<CheckedList> _jjcxListItems;
    public ObservableCollection<CheckedList> JjcxListItems
    {
        get { return _jjcxListItems; }
        set
        {
            if (_jjcxListItems != value)
            {
                _jjcxListItems = value;
                OnPropertyChanged("JjcxListItems");
            }
        }
    }
    private CheckedList _jjcxList_Sel;
    public CheckedList JjcxList_Sel
    {
        get { return _jjcxList_Sel; }
        set
        {
            if (_jjcxList_Sel != value)
            {
                _jjcxList_Sel = value;
                OnPropertyChanged("JjcxList_Sel");
            }
        }
    }
    private ObservableCollection<CostItem2> _jjcxAllItems;
    public ObservableCollection<CostItem2> JjcxAllItems
    {
        get { return _jjcxAllItems; }
        set
        {
            if (_jjcxAllItems != value)
            {
                _jjcxAllItems = value;
                OnPropertyChanged("JjcxAllItems");
            }
        }
    }
    #endregion

    /// <summary>
    /// 分类列表选中事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void dgfl_SelectionChanged(object sender, CellRangeEventArgs e)
    {
        DingWeiFlMx();
    }


    /// <summary>
    /// 定位分类明细列表
    /// </summary>
    public void DingWeiFlMx()
    {
        if (JjcxList_Sel == null) return;
        // JjcxItems is replaced with a new collection on every call, matched by Qfid. For example,
        // selecting a category with Qfid 3 shows only the cost items whose Qfid is 3. With no
        // selection, the previous detail list stays as it is.
        JjcxItems = JjcxAllItems.Where(a => a.Qfid == JjcxList_Sel.Qfid).ToObservableCollection();
    }

    /// <summary>
    /// 显示数据
    /// </summary>
    public void XianShiData()
    {
        string strLb = ""; //列别
        int IntZylb = 0; //专业类别
                         //列别
        List<int> gaizhixianqu = changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm).Select(a => a.Qfid).Distinct().ToList();
        foreach (CheckedList item in changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcxList) //项目本身已有的：【调整结构列表】
        {
            // Categories with a Qfid of zero or below are skipped even if they appear in the list.
            if (gaizhixianqu.Contains(item.Qfid) && item.Qfid > 0)
            {
                // Deep copies are taken so that edits in the dialog do not reach the project's
                // lists until SaveData runs.
                JjcxListItems.Add(EntityHelper.DeepCopyObjectWithSerializable(item));
                JjcxAllItems.AddRange(EntityHelper.DeepCopyObjectWithSerializable(changeJjcx.gongChengView.vm.Dwgc_property.dwgc_data.gJjcx.gJjcx.Where(a => a.Qfid == item.Qfid).ToList()));
            }
        }
        if (JjcxListItems.Any())
        {
            // The category type is taken from the first kept category. It is stamped on every
            // added category and used to match rate overrides. When nothing was kept, a
            // string-table entry is used instead.
            strLb = JjcxListItems[0].Gclb;
        }
        else
        {
            strLb = StringTable.StringLookup.GetString(63608);
        }
        JjffSetting m_proJjff = GlobalZaoJia.gSet.DeData.GetJjff(changeJjcx.gongChengView.vm.Dwgc_property.GetValue("PROID", "SDXM"));
        IntZylb = GcDataInitial.GetZYLBID(changeJjcx.gongChengView.vm.Dwgc_property.GetValue("PROID", "XMZY"));
        IEnumerable<Jjcx> m_proJjcxs = m_proJjff.JjcxList.Where(a => a.Zyid == IntZylb);
        // The filter compares against JjcxListItems at the time ToList runs, before this loop adds
        // anything. Only template categories whose Qfid is not yet shown are added.
        foreach (Jjcx h in m_proJjcxs.Where(a => !JjcxListItems.Select(c => c.Qfid).Contains(a.Qfid)).ToList())
        {
            CheckedList m_GC_JJCXList = new()
            {
                Mc = h.Gclx,
                Qfid = h.Qfid,
                Gclb = strLb,
                Mrqf = false,
                IsSelected = false
            };
            JjcxListItems.Add(m_GC_JJCXList);
            // Rate overrides come from the pricing method and settlement mode of the first project
            // in gGcList, limited to this category's Qfid. First throws if no settlement-mode
            // entry matches, and int.Parse throws if SDJSFF is not numeric.
            List<ItemFilterEntry> m_JjcxFls = GlobalZaoJia.gSet.DeData.GetJjff(changeJjcx.gongChengView.vm.xmProject_Data.gGcList[0].GetValue("PROID", "SDXM")).JsffList.First(a => (int)a.eJsff == int.Parse(changeJjcx.gongChengView.vm.xmProject_Data.gGcList[0].GetValue("PROID", "SDJSFF"))).JjcxFlList.Where(a => a.Qfid == h.Qfid).ToList();
            int xh = 0;
            foreach (JjcxMx g in h.LstJjcxMx)
            {
                // sjxh restarts at 1 for each category and follows the LstJjcxMx order, so the
                // third template row gets 3.
                xh++;
                CostItem2 zjjjcx = new()
                {
                    FyBh = g.Fybh,
                    FyMc = g.Fymc,
                    Jsgs = g.Jsgs,
                    Fl = g.Fl,
                    jsxh = g.Jsxh,
                    Jsyj = g.Jsyj,
                    Qfid = h.Qfid,
                    Sjgs = g.Sjgs,
                    sjxh = xh
                };
                // A template rate is replaced only when an override matches both the fee name and
                // the category type. Otherwise the template's Fl is kept.
                ItemFilterEntry m_JjcxFl = m_JjcxFls.FirstOrDefault(a => a.Mc == zjjjcx.FyMc && a.Lb == strLb);
                if (m_JjcxFl != null)
                {
                    zjjjcx.Fl = m_JjcxFl.Fl;
                }
                zjjjcx.Jsyj = g.Jsyj;
                JjcxAllItems.Add(zjjjcx);
            }
        }
    }


    /// <summary>
    /// 析构
    /// </summary>
    public void Dispose()
    {
    }
}
