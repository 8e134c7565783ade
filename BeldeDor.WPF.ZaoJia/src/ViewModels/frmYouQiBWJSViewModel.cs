/*
 * Runs a dialog whose view object is passed in and whose controls are read and filled directly by
 * every handler. The Loaded handler resets the result fields and reads the view's zaojia_yqbw
 * record. It then fills the combo boxes from two database lists fetched for _DEKid, and restores
 * earlier choices from a settings INI file. The OK handler turns the selections into codes looked
 * up in the same lists and leaves them in the public fields. It then writes the enabled groups'
 * choices back to the INI file, sets the view's m_bolOk and closes the view; Cancel only closes
 * it.
 */
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// frmYouQiBWJSViewModel
    /// </summary>
    public class frmYouQiBWJSViewModel
    {
        /// <summary>
        /// The view this model drives; its controls supply all input, and its m_bolOk flag and
        /// Close call end the dialog.
        /// </summary>
        frmYouQiBWJS _frmYouQiBWJS;
        //附加压浆ID
        string _DEKid;
        //出膨胀程度
        public string m_StrCXBH;
        //低齿油枪编号
        public string m_StrDQBH1;
        /// <summary>
        /// Set only when the count combo shows 双 and a row for the chosen type exists; otherwise it
        /// keeps the empty value from Loaded or a value left by an earlier failed OK attempt. The
        /// same holds for m_StrMQBH2 and ProtectiveFaceCodeSecond.
        /// </summary>
        public string m_StrDQBH2;
        //面齿油枪编号
        public string m_StrMQBH1;
        public string m_StrMQBH2;
        //波纹管面齿油枪编号
        public string ProtectiveFaceCodeFirst;
        public string ProtectiveFaceCodeSecond;
        //波纹管类型
        public string m_StrBWCLX;
        /// <summary>
        /// Holds the Debh code of the matching ZhiJing 0 pipe row, not the type text shown in
        /// CmboBHCLX.
        /// </summary>
        public string m_StrBHCLX;
        //波纹管长度
        public int m_LngBWCHD;
        /// <summary>
        /// Parsed from TxtBHCHD, which Loaded presets to 25; non-numeric text becomes 0.
        /// </summary>
        public int m_LngBHCHD;
        //波纹管直径
        public int InsulationDiameter;
        //管道外径
        public decimal m_DblWaiJing;

        ObservableCollection<BeldeDor.WPF.ZaoJia.Views.Dropdowns.DropdownItem> _zaojia_zhys = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frmYouQiBWJS"></param>
        /// <param name="_DEKid"></param>
        public frmYouQiBWJSViewModel(frmYouQiBWJS _frmYouQiBWJS, string _DEKid)
        {
            this._frmYouQiBWJS = _frmYouQiBWJS;
            this._DEKid = _DEKid;
            // Loaded must run before OK is clicked, because it resets the result fields and fills
            // the combo boxes that btnOk_Click reads.
            this._frmYouQiBWJS.Loaded += new RoutedEventHandler(_frmYouQiBWJS_Loaded);
            //事件
            _frmYouQiBWJS.btnOk.Click += new RoutedEventHandler(btnOk_Click);
            _frmYouQiBWJS.btnExit.Click += new RoutedEventHandler(btnExit_Click);
        }

        #region 确定事件
        /// <summary>
        /// 确定事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ConvertIntDbl gives 0 for blank or unparseable text, so such input gets the same
                // prompt as a real 0. The return comes before the wait cursor is set, so nothing
                // has to be restored.
                m_DblWaiJing = ConvertIntDbl(_frmYouQiBWJS.TxtWaiJing.Text);
                if (m_DblWaiJing == 0)
                {
                    MessageBox.Show("请输入管道外径！", "提示信息", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                _frmYouQiBWJS.Cursor = Cursors.Wait;
                //附加压浆
                ObservableCollection<ZaoJia_De_YouQiMX> LFujiaZhys = new ObservableCollection<ZaoJia_De_YouQiMX>(
                    DbEntrance.getInstance().GetAllAzYouQiMx(_DEKid));

                // Any exception in this handler, such as a null SelectedItem here or a failing
                // database or settings-file call below, lands in the catch. The catch restores
                // the cursor and shows the error, so the dialog stays open and m_bolOk is not set.
                switch (_frmYouQiBWJS.CmboChuXiu.SelectedItem.ToString())
                { 
                    // Each case stores the matching YongChuJJ member's integer as a string; any
                    // text other than these three labels falls to the default and yields an empty
                    // code.
                    case "不出":
                        m_StrCXBH = ((int)YongChuJJ.不出).ToString();
                        break;
                    case "波纹管":
                        m_StrCXBH = ((int)YongChuJJ.波纹管).ToString();
                        break;
                    case "钢绞线/钢束":
                        m_StrCXBH = ((int)YongChuJJ.钢绞线_钢束).ToString();
                        break;
                    default:
                        m_StrCXBH = "";
                        break;
                }

                // 无 clears both bottom gun codes. Otherwise the first row whose YqLx equals the
                // chosen type supplies the codes. The search covers every row regardless of
                // YongChu, so if one type name appears under both uses, the first row in list
                // order wins.
                if (_frmYouQiBWJS.CmboDiQiLX.SelectedItem.ToString() != "无")
                {
                    var oDQ = LFujiaZhys.FirstOrDefault(o => o.YqLx == _frmYouQiBWJS.CmboDiQiLX.SelectedItem.ToString());
                    if (oDQ != null)
                    {
                        m_StrDQBH1 = oDQ.YqBh1;
                        // Only the second code depends on the count; when anything other than 双 is
                        // selected, m_StrDQBH2 is left as it was.
                        if (_frmYouQiBWJS.CmboDiQiSL.SelectedItem.ToString() == "双")
                            m_StrDQBH2 = oDQ.YqBh2;
                    }
                }
                else
                {
                    m_StrDQBH1 = "";
                    m_StrDQBH2 = "";
                }

                // Same lookup rule as the bottom gun block, applied to the face gun type and count
                // combos.
                if (_frmYouQiBWJS.CmboMianQiLX.Text != "无")
                {
                    var oMQ = LFujiaZhys.FirstOrDefault(o => o.YqLx == _frmYouQiBWJS.CmboMianQiLX.SelectedItem.ToString());
                    if (oMQ != null)
                    {
                        m_StrMQBH1 = oMQ.YqBh1;
                        if (_frmYouQiBWJS.CmboMianQiSL.SelectedItem.ToString() == "双")
                            m_StrMQBH2 = oMQ.YqBh2;
                    }
                }
                else
                {
                    m_StrMQBH1 = "";
                    m_StrMQBH2 = "";
                }

                // Loaded builds this type list from rows whose YongChu is not 出膨胀, but the lookup
                // here still searches every row, so the first row with that name is used.
                if (_frmYouQiBWJS.CmboBHCMQLX.Text != "无")
                {
                    var oMQ = LFujiaZhys.FirstOrDefault(o => o.YqLx == _frmYouQiBWJS.CmboBHCMQLX.SelectedItem.ToString());
                    if (oMQ != null)
                    {
                        ProtectiveFaceCodeFirst = oMQ.YqBh1;
                        if (_frmYouQiBWJS.CmboBHCMQSL.SelectedItem.ToString() == "双")
                            ProtectiveFaceCodeSecond = oMQ.YqBh2;
                    }
                }
                else
                {
                    ProtectiveFaceCodeFirst = "";
                    ProtectiveFaceCodeSecond = "";
                }

                if (_frmYouQiBWJS.CmboBWCLX.Text != "无")
                {
                    // The length is read only when a pipe type is chosen. For example, 无 forces
                    // type "" and length 0 whatever TxtBWCHD holds, and "12.5" parses to 0 because
                    // ConvertStrInt accepts integers only.
                    m_LngBWCHD = ConvertStrInt(_frmYouQiBWJS.TxtBWCHD.Text);
                    m_StrBWCLX = _frmYouQiBWJS.CmboBWCLX.Text;
                }
                else
                {
                    m_StrBWCLX = "";
                    m_LngBWCHD = 0;
                }

                //波纹管
                ObservableCollection<ZaoJia_De_BaoWenMx> bwgLst = new ObservableCollection<ZaoJia_De_BaoWenMx>(
                  DbEntrance.getInstance().GetAllAzBaoWenMx(_DEKid));

                // 不要求 is the no-requirement entry added in Loaded. Otherwise the match is limited
                // to ZhiJing 0 rows, the same rows Loaded used to build this combo's list. The
                // result is that row's Debh code; if no row matches, m_StrBHCLX keeps its previous
                // value.
                if (_frmYouQiBWJS.CmboBHCLX.Text != "不要求")
                {
                    m_LngBHCHD = ConvertStrInt(_frmYouQiBWJS.TxtBHCHD.Text);
                    var objBwc = bwgLst.FirstOrDefault(o => o.ZhiJing == 0 && o.BaoWenLx == _frmYouQiBWJS.CmboBHCLX.SelectedItem.ToString());
                    if (objBwc != null)
                    {
                        m_StrBHCLX = objBwc.Debh;
                    }
                }
                else
                {
                    m_StrBHCLX = "";
                    m_LngBHCHD = 0;
                }

                // Choices are saved per group only when the group's combo is enabled, which Loaded
                // does only when the record calls for that group. This test also covers both gun
                // groups, which Loaded enables under the same NeedYouQi condition.
                if (_frmYouQiBWJS.CmboChuXiu.IsEnabled == true)
                {
                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "出膨胀", _frmYouQiBWJS.CmboChuXiu.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "低齿油枪类型", _frmYouQiBWJS.CmboDiQiLX.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "低齿油枪数量", _frmYouQiBWJS.CmboDiQiSL.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "面齿油枪类型", _frmYouQiBWJS.CmboMianQiLX.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "面齿油枪数量", _frmYouQiBWJS.CmboMianQiSL.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");
                }

                if (_frmYouQiBWJS.CmboBHCMQLX.IsEnabled == true)
                {
                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "波纹管面齿油枪类型", _frmYouQiBWJS.CmboBHCMQLX.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "波纹管面齿油枪数量", _frmYouQiBWJS.CmboBHCMQSL.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");
                }


                // This group also stores the CmboBHCLX choice, because Loaded enables CmboBHCLX
                // under the same condition as CmboBWCLX.
                if (_frmYouQiBWJS.CmboBWCLX.IsEnabled == true)
                {
                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "波纹管类型", _frmYouQiBWJS.CmboBWCLX.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "波纹管长度", _frmYouQiBWJS.TxtBWCHD.Text, DirHelper.RootDir + @"\Config\造价工具配置.ini");

                    RWIniHelper.WriteValue("将出膨胀管道附加压浆件", "波纹管对齿类型", _frmYouQiBWJS.CmboBHCLX.SelectedItem.ToString(), DirHelper.RootDir + @"\Config\造价工具配置.ini");
                }
                // Reaching here means every lookup and INI write above succeeded, so m_bolOk marks
                // the public fields as holding this run's choices.
                _frmYouQiBWJS.Cursor = null;
                _frmYouQiBWJS.IsEnabled = true;
                _frmYouQiBWJS.m_bolOk = true;
                _frmYouQiBWJS.Close();
            }
            catch (Exception ex)
            {
                _frmYouQiBWJS.Cursor = Cursors.Arrow;
                _frmYouQiBWJS.IsEnabled = true;
                MessageBox.Show(ex.Message, "提示信息", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region 退出事件
        /// <summary>
        /// 退出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Closes without touching m_bolOk or the public fields; in this class only the OK path
            // sets m_bolOk to true.
            _frmYouQiBWJS.Close();
        }
        #endregion

        #region 窗体加载事件
        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _frmYouQiBWJS_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception ends loading without a message; the controls keep whatever items,
            // selections and enabled states were set up to that point.
            try
            {
                string s = "";
                ZaoJia_De_YouQiBaoWen LFujiabwg = _frmYouQiBWJS.zaojia_yqbw;


                // Results start empty on each load because btnOk_Click assigns some fields only on
                // certain branches, leaving the rest at these values.
                m_StrCXBH = "";
                m_StrDQBH1 = "";
                m_StrDQBH2 = "";
                m_StrMQBH1 = "";
                m_StrMQBH2 = "";
                ProtectiveFaceCodeFirst = "";
                ProtectiveFaceCodeSecond = "";
                m_StrBWCLX = "";
                m_LngBWCHD = 0;
                m_StrBHCLX = "";
                m_LngBHCHD = 0;

                // BaoWenLx is parsed as the pipe diameter; for example "50" gives 50. Empty or
                // non-numeric text gives 0, which makes bwc2 pick the same ZhiJing 0 rows as bwc1.
                InsulationDiameter = ConvertStrInt(LFujiabwg.BaoWenLx);
                m_DblWaiJing = LFujiabwg.GuanDaoWJ;
                // The outside diameter is written with invariant culture, so it always shows a
                // point as the decimal separator.
                _frmYouQiBWJS.TxtWaiJing.Text = m_DblWaiJing.ToString(System.Globalization.CultureInfo.InvariantCulture);

                _frmYouQiBWJS.btnOk.IsEnabled = true;

                //附加压浆
                ObservableCollection<ZaoJia_De_YouQiMX> LFujiaZhys = new ObservableCollection<ZaoJia_De_YouQiMX>(
                    DbEntrance.getInstance().GetAllAzYouQiMx(_DEKid));

                //附加波纹管
                ObservableCollection<ZaoJia_De_BaoWenMx> Lfujiabwg = new ObservableCollection<ZaoJia_De_BaoWenMx>(
                    DbEntrance.getInstance().GetAllAzBaoWenMx(_DEKid));
                //波纹管类型 
                List<string> bwc1 = Lfujiabwg.Where(h => h.ZhiJing == 0).Select(h => h.BaoWenLx).Distinct().ToList();
                //波纹管类型
                List<string> bwc2 = Lfujiabwg.Where(o => o.ZhiJing == InsulationDiameter).Select(o => o.BaoWenLx).Distinct().ToList();

                //需要有
                if (LFujiabwg.NeedYouQi == true)
                {
                    //控件可用
                    _frmYouQiBWJS.Label1.IsEnabled = true;
                    _frmYouQiBWJS.CmboChuXiu.IsEnabled = true;

                    // The list is rebuilt on each load. The first entry is the name of YongChuJJ
                    // member 0, followed by the three fixed labels that btnOk_Click maps back to
                    // enum values.
                    _frmYouQiBWJS.CmboChuXiu.Items.Clear();
                    _frmYouQiBWJS.CmboChuXiu.Items.Add(((YongChuJJ)0).ToString());
                    _frmYouQiBWJS.CmboChuXiu.Items.Add("不出");
                    _frmYouQiBWJS.CmboChuXiu.Items.Add("波纹管");
                    _frmYouQiBWJS.CmboChuXiu.Items.Add("钢绞线/钢束");

                    // The default is set first, then replaced by the saved text when that text is
                    // in the list.
                    _frmYouQiBWJS.CmboChuXiu.SelectedItem = ((YongChuJJ)0).ToString();
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "出膨胀", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboChuXiu.Items.Contains(s))
                        _frmYouQiBWJS.CmboChuXiu.Text = s;
                }
                // The three gun type combos get 无 and have it selected on every load, whether or
                // not the gun groups apply.
                _frmYouQiBWJS.CmboDiQiLX.Items.Clear();
                _frmYouQiBWJS.CmboMianQiLX.Items.Clear();
                _frmYouQiBWJS.CmboBHCMQLX.Items.Clear();
                _frmYouQiBWJS.CmboDiQiLX.Items.Add("无");
                _frmYouQiBWJS.CmboMianQiLX.Items.Add("无");
                _frmYouQiBWJS.CmboBHCMQLX.Items.Add("无");

                _frmYouQiBWJS.CmboDiQiLX.SelectedItem = "无";
                _frmYouQiBWJS.CmboMianQiLX.SelectedItem = "无";
                _frmYouQiBWJS.CmboBHCMQLX.SelectedItem = "无";
                _frmYouQiBWJS.CmboDiQiSL.Items.Clear();
                // Each count combo holds the name of YouQiSL member 0 and 双, with 双 preselected.
                // btnOk_Click checks only for 双, so any other entry means a single code.
                _frmYouQiBWJS.CmboDiQiSL.Items.Add(((YouQiSL)0).ToString());
                _frmYouQiBWJS.CmboDiQiSL.Items.Add("双");

                _frmYouQiBWJS.CmboMianQiSL.Items.Clear();
                _frmYouQiBWJS.CmboMianQiSL.Items.Add(((YouQiSL)0).ToString());
                _frmYouQiBWJS.CmboMianQiSL.Items.Add("双");

                _frmYouQiBWJS.CmboBHCMQSL.Items.Clear();
                _frmYouQiBWJS.CmboBHCMQSL.Items.Add(((YouQiSL)0).ToString());
                _frmYouQiBWJS.CmboBHCMQSL.Items.Add("双");

                _frmYouQiBWJS.CmboDiQiSL.SelectedItem = "双";
                _frmYouQiBWJS.CmboMianQiSL.SelectedItem = "双";
                _frmYouQiBWJS.CmboBHCMQSL.SelectedItem = "双";

                //需要有
                if (LFujiabwg.NeedYouQi == true)
                {
                    //控件可用
                    _frmYouQiBWJS.Label2.IsEnabled = true;
                    _frmYouQiBWJS.CmboDiQiLX.IsEnabled = true;
                    _frmYouQiBWJS.Label3.IsEnabled = true;
                    _frmYouQiBWJS.CmboDiQiSL.IsEnabled = true;
                    _frmYouQiBWJS.Label4.IsEnabled = true;
                    _frmYouQiBWJS.CmboMianQiLX.IsEnabled = true;
                    _frmYouQiBWJS.Label5.IsEnabled = true;
                    _frmYouQiBWJS.CmboMianQiSL.IsEnabled = true;
                    _frmYouQiBWJS.Label6.IsEnabled = true;
                    _frmYouQiBWJS.CmboBHCMQLX.IsEnabled = true;
                    _frmYouQiBWJS.Label7.IsEnabled = true;
                    _frmYouQiBWJS.CmboBHCMQSL.IsEnabled = true;

                    // Each gun row is routed by its YongChu. Rows marked 出膨胀 feed both the bottom
                    // and face type lists, while any other value, with null treated as empty,
                    // feeds the pipe face list. Names are not deduplicated, so repeated YqLx
                    // values appear repeatedly.
                    if (LFujiaZhys.Count > 0)
                    {
                        for (int i = 0; i < LFujiaZhys.Count; i++)
                        {
                            if ((LFujiaZhys[i].YongChu ?? "") == YongChuLX.出膨胀.ToString())
                            {
                                _frmYouQiBWJS.CmboDiQiLX.Items.Add(LFujiaZhys[i].YqLx);
                                _frmYouQiBWJS.CmboMianQiLX.Items.Add(LFujiaZhys[i].YqLx);
                            }
                            else
                            {
                                _frmYouQiBWJS.CmboBHCMQLX.Items.Add(LFujiaZhys[i].YqLx);
                            }
                        }
                    }

                    // Saved choices are applied after the lists are filled, because Contains finds
                    // only types added above. A saved type that is no longer in the database
                    // leaves 无 or 双 selected.
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "低齿油枪类型", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboDiQiLX.Items.Contains(s))
                        _frmYouQiBWJS.CmboDiQiLX.SelectedItem = s;
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "低齿油枪数量", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboDiQiSL.Items.Contains(s))
                        _frmYouQiBWJS.CmboDiQiSL.SelectedItem = s;
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "面齿油枪类型", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboMianQiLX.Items.Contains(s))
                        _frmYouQiBWJS.CmboMianQiLX.SelectedItem = s;
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "面齿油枪数量", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboMianQiSL.Items.Contains(s))
                        _frmYouQiBWJS.CmboMianQiSL.SelectedItem = s;
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "波纹管面齿油枪类型", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboBHCMQLX.Items.Contains(s))
                        _frmYouQiBWJS.CmboBHCMQLX.SelectedItem = s;
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "波纹管面齿油枪数量", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboBHCMQSL.Items.Contains(s))
                        _frmYouQiBWJS.CmboBHCMQSL.SelectedItem = s;
                }
                // The pipe combos get their no-choice entries and the length boxes get their
                // defaults on every load, even when the pipe group stays disabled.
                _frmYouQiBWJS.CmboBWCLX.Items.Clear();
                _frmYouQiBWJS.CmboBHCLX.Items.Clear();
                _frmYouQiBWJS.CmboBWCLX.Items.Add("无");
                _frmYouQiBWJS.CmboBHCLX.Items.Add("不要求");

                _frmYouQiBWJS.CmboBWCLX.SelectedItem = "无";
                _frmYouQiBWJS.CmboBHCLX.SelectedItem = "不要求";
                _frmYouQiBWJS.TxtBWCHD.Text = "0";
                _frmYouQiBWJS.TxtBHCHD.Text = "25";
                //该项目需要波纹管附加压浆
                if (!string.IsNullOrEmpty(LFujiabwg.BaoWenLx))
                {
                    //控件可用
                    _frmYouQiBWJS.Label8.IsEnabled = true;
                    _frmYouQiBWJS.CmboBWCLX.IsEnabled = true;

                    _frmYouQiBWJS.Label9.IsEnabled = true;
                    _frmYouQiBWJS.TxtBWCHD.IsEnabled = true;

                    _frmYouQiBWJS.Label10.IsEnabled = true;
                    _frmYouQiBWJS.Label11.IsEnabled = true;

                    _frmYouQiBWJS.CmboBHCLX.IsEnabled = true;

                    // CmboBWCLX lists types whose ZhiJing equals this record's diameter, while
                    // CmboBHCLX lists the ZhiJing 0 types. For example, with diameter 50, a row
                    // (ZhiJing 50, type A) shows only in the first list and a row (ZhiJing 0, type
                    // B) only in the second.
                    if (bwc2.Any())
                    {
                        for (int i = 0; i < bwc2.Count(); i++)
                        {
                            _frmYouQiBWJS.CmboBWCLX.Items.Add(bwc2[i]);
                        }
                    }
                    if (bwc1.Any())
                    {
                        for (int i = 0; i < bwc1.Count(); i++)
                        {
                            _frmYouQiBWJS.CmboBHCLX.Items.Add(bwc1[i]);
                        }
                    }
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "波纹管类型", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboBWCLX.Items.Contains(s))
                        _frmYouQiBWJS.CmboBWCLX.SelectedItem = s;
                    // The saved length replaces the preset 0 without any check, so an empty or
                    // non-numeric saved value is shown as is and later parses to 0 in btnOk_Click.
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "波纹管长度", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    _frmYouQiBWJS.TxtBWCHD.Text = s;
                    s = RWIniHelper.ReadValue("将出膨胀管道附加压浆件", "波纹管对齿类型", DirHelper.RootDir + @"\Config\造价工具配置.ini");
                    if (_frmYouQiBWJS.CmboBHCLX.Items.Contains(s))
                        _frmYouQiBWJS.CmboBHCLX.SelectedItem = s;
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region 转换整数
        /// <summary>
        /// 转换整数
        /// </summary>
        /// <param name="StrValue"></param>
        /// <returns></returns>
        private int ConvertStrInt(string StrValue)
        {
            try
            {
                int intvalue = 0;
                // TryParse leaves 0 when parsing fails, so null, "", "12.5" and "abc" all give 0,
                // while "30" gives 30; surrounding spaces are accepted.
                int.TryParse(StrValue, out intvalue);
                return intvalue;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion

        #region 转换小数

        /// <summary>
        /// 转换小数
        /// </summary>
        /// <param name="StrValue"></param>
        /// <returns></returns>
        private decimal ConvertIntDbl(string StrValue)
        {
            try
            {
                decimal dblvalue = 0;
                // Parsing follows the current culture. A failure yields 0, which btnOk_Click
                // treats as a missing diameter; for example "" or "abc" both bring up the prompt.
                decimal.TryParse(StrValue, out dblvalue);
                return dblvalue;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion

    }
}
