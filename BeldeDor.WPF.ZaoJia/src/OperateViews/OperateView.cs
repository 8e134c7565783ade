/*
 * Finds the open views that belong to a project, colors FlexGrid rows, sets up the property grid
 * for a unit, and places a text box caret. The lookups chain together: GetGongChengView calls
 * GetXmpageView to find the docked page that hosts the project in a MainWindowView, then
 * FindGongChengView looks in that page's first tab to reach the view for one unit. The row-color
 * methods each apply a fixed order of background rules to a Row, using user color settings from
 * GlobalZaoJia.gSet. Most of them skip an assignment when the row already shows the same color.
 * Apart from the empty constructor, every member is static and the class holds no fields. The
 * methods touch WPF windows and controls, so they must run on the UI thread.
 */
namespace BeldeDor.WPF.ZaoJia.OperateViews
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using ActiproSoftware.Windows.Controls.Docking;
    using C1.WPF;
    using BeldeDor.WPF.ZaoJia.Views;
    using BeldeDor.WPF.ZaoJia.Models;
    using System.Windows.Controls;
    using System.Windows.Input;
    using C1.WPF.FlexGrid;
    using System.Windows.Media;
    using ActiproSoftware.Windows.Controls.PropertyGrid;
    using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.ViewModels;
    public class OperateView
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public OperateView()
        {

        }

        /// <summary>
        /// 获得工程量视图
        /// </summary>
        /// <param name="xm">项目</param>
        /// <param name="dwgc">单位工程</param>
        /// <returns>如果已经打开则返回对应的工程量视图</returns>
        public static ucGongChengView GetGongChengView(XmProject_Data xm,ZaoJia_Property dwgc)
        {
            // gcView stays null and is returned if any step fails: no project, no unit, a unit
            // whose IsDwgcOpen is false, no hosting page, or no matching view.
            ucGongChengView gcView = null;
            if (xm == null) return gcView;
            if (dwgc == null)return gcView;
            // A unit that is not open has no view, so the window search is skipped entirely.
            if (!dwgc.IsDwgcOpen) return gcView;
            //获取工程文件视图对象
            XMPageView pv = GetXmpageView(xm);
            if (pv != null)
            {
                //获取工程量视图
                ucGongChengView gcv = FindGongChengView(dwgc, pv);
                if (gcv != null)
                { 
                    gcView = gcv;
                }
            }
            return gcView;
        

        }

        /// <summary>
        /// 获取项目对应的工程文件视图
        /// </summary>
        /// <param name="xm">项目</param>
        /// <returns></returns>
        public static XMPageView GetXmpageView(XmProject_Data xm)
        {
          

            // The search runs twice. It first picks the main window whose dock site holds a
            // document for this project, then repeats the predicate on that window to get the
            // document. Each document's Content is cast directly to XMPageView, so a docked
            // document of any other type throws InvalidCastException. Projects are matched with
            // the == operator on XmProject_Data.
            XMPageView xmPage = null;
            //查找主窗口  只有一个
            MainWindowView mv = Application.Current.Windows.OfType<MainWindowView>().FirstOrDefault(h => h.dockSite.Documents.FirstOrDefault(h2 => ((XMPageView)h2.Content).GetXm() == xm) != null);
            //查找同样的工程文件视图
            if (mv != null)
            {
                // FirstOrDefault stops at the first match, so if two documents hold the same
                // project, only the earlier one is used.
                DockingWindow t = mv.dockSite.Documents.FirstOrDefault(h2 => ((XMPageView)h2.Content).GetXm() == xm);

                if (t != null)
                {
                    // The as cast yields null instead of throwing, although the predicate above
                    // has already cast this Content successfully.
                    xmPage = t.Content as XMPageView;
                }
            }
            return xmPage;
        }
        /// <summary>
        /// 根据项目文件路径获取管理器
        /// </summary>
        /// <param name="strfilepath"></param>
        /// <returns></returns>
        public static MainWindowView GetMainWindowView(string strfilepath) 
        {
          


            //查找主窗口  只有一个
            MainWindowView mv = Application.Current.Windows.OfType<MainWindowView>().FirstOrDefault(h => h.dockSite.Documents.FirstOrDefault(h2 => ((XMPageView)h2.Content).GetXm()!=null && ((XMPageView)h2.Content).GetXm().m_path == strfilepath) != null);

            // A window is returned only if one of its documents holds a project whose m_path
            // equals strfilepath by ordinal string comparison. Pages whose GetXm() is null are
            // skipped before m_path is read. With no match the result is null.
            return mv;
        }
        /// <summary>
        /// 获取项目管理视图
        /// </summary>
        /// <param name="xm"></param>
        /// <returns></returns>
        public static ucXMGLView GetUcXmglView(XmProject_Data xm)
        {
            // The result is null when no page hosts the project or when the first tab holds
            // something other than a ucXMGLView, such as a unit view shown directly.
            ucXMGLView xmgl = null;
             XMPageView Xmpageview=GetXmpageView(xm);
             if (Xmpageview != null)
             {
                 // The page must already have a first tab, and that tab must be a C1TabItem,
                 // because tab.Content is read with no null check.
                 C1.WPF.C1TabControl tabc = Xmpageview.tabControl;
                 //获取工程量项目管理视图
                C1.WPF.C1TabItem tab = tabc.Items[0] as C1.WPF.C1TabItem;
                 if (tab.Content is ucXMGLView)
                 {
                     xmgl = tab.Content as ucXMGLView;
                 }

             }
            return xmgl;
        }

        /// <summary>
        /// 给定单位工程和完整的xm整体  获得单项工程视图
        /// </summary>
        /// <param name="dwgc">单位工程</param>
        /// <param name="xmPage">工程文件视图</param>
        /// <returns></returns>
        private static ucGongChengView FindGongChengView(ZaoJia_Property dwgc, XMPageView xmPage)
        {

          //查找单项视图
            if (xmPage == null) return null;
            // The first tab has one of two layouts. It is either a project management view whose
            // view model lists per-unit tabs, or a single unit view shown on its own.
            C1.WPF.C1TabControl tabc = xmPage.tabControl;
            //获取工程量项目管理视图

             C1.WPF.C1TabItem tab = tabc.Items[0] as C1.WPF.C1TabItem;

            object s = tab.Content;
            if (s is ucXMGLView)
                {
                    ucXMGLView ucxmgl = s as ucXMGLView;
                    // Index 0 of AllTabItems is skipped, so only the later tabs are searched. Each
                    // tab is matched by comparing its DataContext with dwgc through Equals. For
                    // example, with AllTabItems [summary, unitA, unitB] and dwgc equal to unitB,
                    // i=1 fails and i=2 returns unitB's view. A matching tab whose Content is not
                    // a ucGongChengView does not end the loop.
                    for (int i = 1; i < ucxmgl.vm.AllTabItems.Count; i++)
                    {
                        ZaoJia_Property pro2 = ucxmgl.vm.AllTabItems[i].DataContext as ZaoJia_Property;
                        if (pro2 != null)
                        {
                            if (pro2.Equals(dwgc))
                            {
                                if (ucxmgl.vm.AllTabItems[i].Content is ucGongChengView)
                                {
                                    return ucxmgl.vm.AllTabItems[i].Content as ucGongChengView;
                                }
                            }
                        }
                    }
                }
                else if (s is ucGongChengView)
                {
                    // A unit view in the first tab is returned without being compared with dwgc.
                    return s as ucGongChengView;
                }
        
            // Reached when the first tab is neither kind of view, or when no later tab matches the
            // unit.
            return null;
        }
        /// <summary>
        /// 设置工料汇总的行颜色配置
        /// </summary>
        /// <param name="rcjhz"></param>
        /// <param name="Gr"></param>
        public static void SetOneRowColor(RcjRecord rcjhz, Row Gr)
        {
            // Rules apply in order, and each later rule overwrites the background set by an
            // earlier one. The base color comes from the category, then IsJp, then a zero Xxj,
            // then an explicit Color string. Font weight is decided separately.
            RcjRecord row = rcjhz;
            if (row != null)
            {
                // A row with RcjLb 2 uses ColorZc when RcjLbMx is 1 or 3 and ColorSb when RcjLbMx
                // is 2. Every other row starts white. This block always gives Gr a background when
                // it had none.
                if ((row.RcjLbMx == 1 || row.RcjLbMx == 3) && row.RcjLb == 2)
                {
                    // The ToString comparison keeps an existing brush that already shows the
                    // color. SolidColorBrush.ToString and Color.ToString both give the #AARRGGBB
                    // text, so equal colors produce equal strings.
                    if(Gr.Background == null ||    Gr.Background.ToString() != GlobalZaoJia.gSet.UserDef.Colors.ColorZc.ToString())
                   {
                        Gr.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorZc);
                   }

                }
                else if (row.RcjLbMx == 2 && row.RcjLb == 2)//设备
                {
                    if(Gr.Background == null ||   Gr.Background.ToString() != GlobalZaoJia.gSet.UserDef.Colors.ColorSb.ToString())
                   { Gr.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorSb);}
                }
                else
                {
                    if (Gr.Background == null ||   Gr.Background.ToString() != Colors.White.ToString())
                    {
                      Gr.Background = new SolidColorBrush(Colors.White);
                    }
                }
                // IsJp overrides the category color. The same flag makes the row bold further
                // down.
                if (row.IsJp)
                {
                    if(Gr.Background == null ||  Gr.Background.ToString() != GlobalZaoJia.gSet.UserDef.Colors.ColorJp.ToString())
                    Gr.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorJp);
                }
                // A zero Xxj overrides the earlier colors unless ClID is the literal "21992". The
                // foreground is changed only here and in the Color branch, so otherwise it keeps
                // whatever it had before.
                if (row.Xxj == 0M && row.ClID != "21992")
                {
                    if(Gr.Background == null ||    Gr.Background.ToString() != Color.FromRgb(0xff, 200, 200).ToString())
                   {
                        Gr.Background =  new SolidColorBrush(Color.FromRgb(0xff, 200, 200));
                        Gr.Foreground = Brushes.Black;

                      
                   }
                }
                // A non-empty Color on the record wins over every earlier rule. Background is
                // already non-null here because the first block always assigns one. A Color
                // written as a name such as "Red" never equals the #AARRGGBB text, so a new brush
                // is made on every call. ColorConverter.ConvertFromString throws FormatException
                // on text it cannot parse.
                if (!(string.IsNullOrEmpty(row.Color)) && (row.Color!=Gr.Background.ToString()))
                {
                    object brushConverter = ColorConverter.ConvertFromString(row.Color);
                    if (brushConverter != null)
                    {
                        Gr.Background = new SolidColorBrush((Color)brushConverter);
                        Gr.Foreground = Brushes.Black;
                    }
                }
                // Worked example: RcjLbMx 1, RcjLb 2, IsJp false, Xxj 0, ClID "100" and an empty
                // Color. The row gets ColorZc, is overwritten by the fixed RGB color with a black
                // foreground, and ends with normal weight.
                if (row.IsZg || row.IsJg || row.IsJp)
                {
                    if (!Gr.FontWeight.HasValue || !Gr.FontWeight.Equals(FontWeights.Bold))
                    {
                        Gr.FontWeight = FontWeights.Bold;
                    }
                }
                else
                {
                    if (!Gr.FontWeight.HasValue || !Gr.FontWeight.Equals(FontWeights.Normal))
                    {
                        Gr.FontWeight = FontWeights.Normal;
                    }
                }
            }
        }
 

        /// <summary>
        /// 设置工料结算得行颜色设置
        /// </summary>
        /// <param name="gcljss"></param>
        /// <param name="Gr"></param>
        public static void SetOneJssRowColor(ProjectQuantityItem gcljss, Row Gr)
        {
            // Unlike the RcjRecord overload, this method leaves font weight and foreground
            // unchanged and sets only the background.
            Row gridRow = Gr;
            ProjectQuantityItem row = gcljss;
            if (row != null)
            {
                // A locked row takes a fixed RGB color, and its Color, Cch and Isxj are ignored.
                if (row.IsLock)
                {
                    if(gridRow.Background == null ||   gridRow.Background.ToString() != Color.FromRgb(220, 0xda, 210).ToString())
                   {
                       gridRow.Background = new SolidColorBrush(Color.FromRgb(220, 0xda, 210));
                   }
                   
                }
                else
                {
                    // With no explicit Color, Cch 1 is checked before Isxj. A row with Cch 1 and
                    // Isxj true therefore gets the Cch color.
                    if (string.IsNullOrEmpty(row.Color))//如果是空
                    {
                        if (row.Cch == 1)
                        {
                            if(gridRow.Background == null || gridRow.Background.ToString() !=  Color.FromRgb(100, 230, 0xc9).ToString())
                            gridRow.Background = new SolidColorBrush(Color.FromRgb(100, 230, 0xc9));
                        }
                        else if (row.Isxj)
                        {
                            if(gridRow.Background == null ||  gridRow.Background.ToString() != Color.FromRgb(180, 0xff, 180).ToString())
                           { 
                               gridRow.Background = new SolidColorBrush(Color.FromRgb(180, 0xff, 180));
                           }
                        }
                        else
                        {
                            if(gridRow.Background == null ||    gridRow.Background.ToString() != Brushes.White.ToString())
                           { 
                                // Brushes.White is assigned directly, so no new brush is created
                                // for white rows.
                                gridRow.Background = Brushes.White;
                           }
                        }
                    }
                    else
                    {
                        // The string is converted before the comparison, so text that cannot be
                        // parsed throws FormatException even when no assignment follows.
                        object color = ColorConverter.ConvertFromString(row.Color);
                        // The raw row.Color text is compared with the brush's #AARRGGBB text.
                        // "#FFFF0000" matches a red brush and keeps it, while "Red" never matches
                        // and a new brush is made each time.
                        if(gridRow.Background == null ||    gridRow.Background.ToString() !=row.Color)
                        {
                            if (color != null)
                                gridRow.Background = new SolidColorBrush((Color)color);
                        }
                     }
                }
            }
        }

        /// <summary>
        /// 设置行颜色
        /// </summary>
        /// <param name="rcjhz"></param>
        /// <param name="Gr"></param>
        public static void SetOneRowColor(StrcutRcjHz rcjhz, Row Gr)
        {
            // Applies the same rules and order as the RcjRecord overload, but reads every value
            // through row.RcjHz, which must be non-null. Both overloads have to change together to
            // keep rows colored alike.
            StrcutRcjHz row = rcjhz;
            if (row != null)
            {
                // Same category test as the RcjRecord overload: RcjLb 2 with RcjLbMx 1 or 3 uses
                // ColorZc, RcjLbMx 2 uses ColorSb, and every other row is white.
                if ((row.RcjHz.RcjLbMx == 1 || row.RcjHz.RcjLbMx == 3) && row.RcjHz.RcjLb == 2)
                {
                    if (Gr.Background == null ||   Gr.Background.ToString() != GlobalZaoJia.gSet.UserDef.Colors.ColorZc.ToString())
                    {
                        Gr.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorZc);
                    }

                  
                }
                else if (row.RcjHz.RcjLbMx == 2 && row.RcjHz.RcjLb == 2)//设备
                {
                    if (Gr.Background == null || Gr.Background.ToString() != GlobalZaoJia.gSet.UserDef.Colors.ColorSb.ToString())
                    { Gr.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorSb); }

                   
                }
                else
                {
                    if (Gr.Background == null ||  Gr.Background.ToString() != Colors.White.ToString())
                    {
                        Gr.Background = new SolidColorBrush(Colors.White);
                    }
                }
                if (row.RcjHz.IsJp)
                {
                    if (Gr.Background == null || Gr.Background.ToString() != GlobalZaoJia.gSet.UserDef.Colors.ColorJp.ToString())
                        Gr.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorJp);
                }
                // A zero Xxj again overrides the colors unless ClID is "21992", and it also forces
                // a black foreground.
                if (row.RcjHz.Xxj == 0M && row.RcjHz.ClID != "21992")
                {
                    if (Gr.Background == null || Gr.Background.ToString() != Color.FromRgb(0xff, 200, 200).ToString())
                    {
                        Gr.Background = new SolidColorBrush(Color.FromRgb(0xff, 200, 200));
                        Gr.Foreground = Brushes.Black;



                    }
                }
                // Background was always assigned by the first block, so ToString is called on a
                // non-null brush here.
                if (!(string.IsNullOrEmpty(row.RcjHz.Color)) && (row.RcjHz.Color != Gr.Background.ToString()))
                {
                    object brushConverter = ColorConverter.ConvertFromString(row.RcjHz.Color);
                    if (brushConverter != null)
                    {
                        Gr.Background = new SolidColorBrush((Color)brushConverter);
                        Gr.Foreground = Brushes.Black;
                    }
                }
                // Bold marks rows with IsZg, IsJg or IsJp. Every other row is reset to normal
                // weight, so reusing a Row does not keep a stale bold.
                if (row.RcjHz.IsZg || row.RcjHz.IsJg || row.RcjHz.IsJp)
                {
                    if (!Gr.FontWeight.HasValue || !Gr.FontWeight.Equals(FontWeights.Bold))
                    {
                        Gr.FontWeight = FontWeights.Bold;
                    }
                }
                else
                {
                    if (!Gr.FontWeight.HasValue || !Gr.FontWeight.Equals(FontWeights.Normal))
                    {
                        Gr.FontWeight = FontWeights.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// 设置光标位置
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="e"></param>
        public static void SetCursor(System.Windows.Controls.TextBox tb, RoutedEventArgs e)
        {
            // The caret index is measured against a temporary copy of the text and corrected
            // before the original text is put back. A null text box does nothing.
            if (tb == null) return;
            string[] shownSegments;
            int segmentEnd = 0;
            int boundariesPassed = 0;
            // The original text is kept so that it can be restored after the hit test.
            string temptxt = tb.Text;
            string[] segments;
            // The text is split on GlobalZaoJia.CrLf and rejoined with line breaks so the hit test
            // sees the same lines as the displayed layout.
            segments = tb.Text.ToString().Split(new string[] { GlobalZaoJia.CrLf }, StringSplitOptions.None);
            // Three spaces are appended so that a point past the last character still maps onto
            // the temporary text.
            tb.Text = string.Join("\n", segments) + "   ";
            Point ptMouse = Mouse.GetPosition(tb);
            // When snapToText is true, GetCharacterIndexFromPoint returns the nearest character
            // index instead of -1, so a click between characters still yields an index.
            int nIndex = tb.GetCharacterIndexFromPoint(ptMouse, true);
            // The first piece of this split sets the limit: hits below its length need no
            // correction.
            shownSegments = tb.Text.ToString().Split(new string[] { GlobalZaoJia.CrLf }, StringSplitOptions.None);

            for (int i = 0; i < shownSegments.Length; i++)
            {

                // shownSegments[0] does not depend on i, so when this test holds, the loop breaks
                // on its first pass with no correction.
                if (nIndex < shownSegments[0].Length)
                {
                    boundariesPassed = 0;
                    break;
                }
                else
                {
                    // segmentEnd is the running end of each segment plus a step of 3. For example, with
                    // segments of 4 and 5 characters, segmentEnd is 7 after the first one; a hit index of 8
                    // reaches it, so boundariesPassed becomes 1 and the caret goes to 7.
                    segmentEnd = segmentEnd + segments[i].Length + 3;
                    // Each segment end reached adds one to boundariesPassed. The loop stops at the
                    // first segment end the hit index has not reached.
                    if (nIndex >= segmentEnd)
                    {
                        boundariesPassed++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // One position is subtracted for each boundary passed, which maps the index from the
            // temporary text back onto the original.
            nIndex = nIndex - boundariesPassed;
            // The original text is restored, so the temporary spaces never stay visible.
            tb.Text = temptxt;
            // The caret is placed after Text is restored, because assigning Text resets the
            // selection.
            tb.Select(nIndex, 0);
        }

   
        #region 工程明细

        /// <summary>
        /// 设置活动窗口
        /// </summary>
        public static void SetActiveWindow()
        {
            // Picks the first window that is not the main window, has ShowActivated set and whose
            // DialogResult already has a value. If there is none, nothing is activated.
            Window win = Application.Current.Windows.OfType<Window>().FirstOrDefault(h => h.ShowActivated && h.DialogResult.HasValue && !(h is MainWindowView));
            if (win != null)
            {
                win.Activate();
            }
        }
        /// <summary>
        /// 单位工程属性赋值
        /// </summary>
        /// <param name="ProgGCXX">propertyGrid控件</param>
        /// <param name="xmpro">项目对象</param>
        /// <param name="IsReadOnly">是否只读</param>
        public static void GongChengFuZhi(PropertyGrid ProgGCXX, XmProject_Data xmpro,Boolean IsReadOnly=false)
        {

            // Each property item is handled by its DisplayName: the method fills drop-down
            // choices, limits entry to them and sets read-only flags. Some read-only flags depend
            // on IsReadOnly, while others are set unconditionally.
            foreach (PropertyGridCategoryItem item in ProgGCXX.Items)
            {
              
                foreach (PropertyGridPropertyItem pi in item.Accessors)
                {
                    string s = pi.DisplayName;

                    // Display names not listed here fall to the default case and are left
                    // unchanged.
                    switch (s)
                    {
                        case "清单专业":
                            List<string> ite1 = new List<string>();
                            ite1.Add("市政工程");
                            // Only one choice is offered, so the limited list allows a single
                            // value.
                            pi.StandardValues = ite1;
                            pi.IsLimitedToStandardValues = true;
                            if (IsReadOnly)
                                pi.IsReadOnly = false;
                            break;
                        case "编制校对":
                       
                            List<string> ite = new List<string>();
                            ite.Add("编制：");
                          
                            // A single choice is offered here too. This entry becomes read-only
                            // only when IsReadOnly is true.
                            pi.StandardValues = ite;
                            pi.IsLimitedToStandardValues = true;

                            if (IsReadOnly)
                                pi.IsReadOnly = true;
                                break;
                    
                        case "组价方式":
                            List<string> til = new List<string>();
                            til.Add(EnumSgwj.地方文件.ToString());
                            til.Add(EnumSgwj.市政地方文件.ToString());
                          
                            til.Add(EnumSgwj.市政文件.ToString());
                            pi.StandardValues = til;
                            pi.IsLimitedToStandardValues = true;
                    
                     
                            // Read-only whatever IsReadOnly says. The three choices are only
                            // displayed.
                            pi.IsReadOnly = true;
                            break;
                        case "清单类别":
                            List<string> tilll = new List<string>();
                            tilll.Add("市政工程工程量计算规范");
                            tilll.Add("公路工程工程量清单计量规则");
                            tilll.Add("园林绿化工程工程量计算规范");
                            tilll.Add("轨道交通工程工程量清单计量规则");
                            tilll.Add("房屋建筑与装饰工程工程量计算规范");
                            tilll.Add("通用安装工程工程量计算规则");
                            tilll.Add("仿古工程量计算规范");
                            // IsLimitedToStandardValues is not set here, so this entry keeps
                            // whatever limit it already had.
                            pi.StandardValues = tilll;
                            break;
                        case "报价类型":
                            List<string> ite2 = new List<string>();

                            // The choices follow the Cx_Proj_BJ value on the first entry of
                            // gGcList, so that list must be non-empty whenever this property
                            // exists. For example, 预算 or 标准 gives the single choice 预算, and the
                            // entry becomes read-only. A value matching no branch leaves an empty,
                            // limited list.
                            if (xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ") == EnumBZLX.造价费用.ToString())
                            {
                              
                                ite2.Add(EnumCZZT.费用.ToString());
                                ite2.Add(EnumCZZT.安装费用.ToString());
                                ite2.Add(EnumCZZT.修缮费用.ToString());
                            }
                            else if (xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ") == EnumBZLX.预算.ToString() || xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ") == EnumBZLX.标准.ToString())
                            {
                                ite2.Add(EnumCZZT.预算.ToString());
                                pi.IsReadOnly = true;
                            }
                            else if (xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ") == EnumBZLX.投标.ToString() || xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ") == EnumBZLX.审核.ToString())
                            {
                                ite2.Add(EnumCZZT.投标.ToString());
                                pi.IsReadOnly = true;
                            }
                            else if (xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ") == EnumBZLX.工程量清单综合单价.ToString())
                            {
                                ite2.Add(EnumCZZT.清单组价.ToString());
                                pi.IsReadOnly = true;
                            }

                            pi.StandardValues = ite2;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        case "人材机地区":
                            // The area choices are the Keyword of each ZtbFilter. A null result
                            // gives an empty list that is still limited.
                            List<ZtbFilter> zts = GcFuctionHelper.GetZtbFilters();
                            List<string> item1 = new List<string>();
                            if (zts != null)
                            {
                                foreach (ZtbFilter zt in zts)
                                {
                                    item1.Add(zt.Keyword);
                                }
                            }
                      
                      
                            pi.StandardValues = item1;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        case "是否装订":
                            string dsss= xmpro.gGcList[0].GetValue("na", "Cx_Proj_BJ");
                            // Any non-empty Cx_Proj_BJ makes the entry read-only, and break leaves
                            // the switch before any choices are set. For example, Cx_Proj_BJ 投标
                            // locks it as it is.
                            if(dsss!="")
                            { 
                                pi.IsReadOnly=true;
                                break;
                            
                            }
                            // When Cx_Proj_BJ is empty, the choices come from the cost practice
                            // value, which maps the other way from 报价类型. 费用, 安装费用 and 修缮费用 give
                            // 造价费用, and 预算 gives 标准 and 预算.
                            string costPractice = xmpro.gGcList[0].GetValue("na", "Cx_Proj_CoustPractice");
                            List<string> item0 = new List<string>();
                            if (costPractice == EnumCZZT.费用.ToString() || costPractice == EnumCZZT.安装费用.ToString() || costPractice == EnumCZZT.修缮费用.ToString())
                            {
                                item0.Add(EnumBZLX.造价费用.ToString());
                            }
                            else if (costPractice == EnumCZZT.预算.ToString())
                            {
                                item0.Add(EnumBZLX.标准.ToString());
                                item0.Add(EnumBZLX.预算.ToString());
                            }
                            else if (costPractice == EnumCZZT.投标.ToString())
                            {
                                item0.Add(EnumBZLX.审核.ToString());
                                item0.Add(EnumBZLX.投标.ToString());
                            }
                            else if (costPractice == EnumCZZT.清单组价.ToString())
                            {
                                item0.Add(EnumBZLX.工程量清单综合单价.ToString());
                            }
                       
                            pi.StandardValues = item0;
                            pi.IsLimitedToStandardValues = true;
                            if (IsReadOnly)
                                pi.IsReadOnly = true;
                            break;
                        case "省标国标扩展计价方式":
                            List<string> choices = new List<string>();

                            
                            // Three fixed modes are offered, limited to the list and left
                            // editable.
                            choices.Add(EnumGFJJZT.规费优先广联达模式.ToString());
                            choices.Add(EnumGFJJZT.省标管理费优先广联达模式.ToString());
                            choices.Add(EnumGFJJZT.造价费用模式.ToString());
                            pi.StandardValues = choices;
                            pi.IsLimitedToStandardValues = true;
                            break;

                        case "工程状态":
                            // The entry is always read-only, whatever IsReadOnly says.
                            pi.IsReadOnly = true;
                  
                    
                            break;
                        case "状态":
                            List<string> itea = new List<string>();
                            itea.Add(EnumGCZT.开工.ToString());
                            itea.Add(EnumGCZT.随机.ToString());
                            itea.Add(EnumGCZT.竣工.ToString());
                            itea.Add(EnumGCZT.未完工.ToString());
                            itea.Add(EnumGCZT.停工.ToString());

                            // IsLimitedToStandardValues is not set here, so the five states are
                            // offered without changing the existing limit.
                            pi.StandardValues = itea;
                    
                            break;
                        case "工程单价类型":
                            pi.IsReadOnly = true;
                            break;

                        case "单位工程类别":
                            List<string> item2 = new List<string>();



                            // The seven unit categories are listed in enum order from C1 to C7.
                            item2.Add(EnumDwgclb.C1_建筑工程.ToString());
                            item2.Add(EnumDwgclb.C2_装饰工程.ToString());
                            item2.Add(EnumDwgclb.C3_安装工程.ToString());
                            item2.Add(EnumDwgclb.C4_市政工程.ToString());
                            item2.Add(EnumDwgclb.C5_园林工程.ToString());
                            item2.Add(EnumDwgclb.C6_轨道交通工程.ToString());
                            item2.Add(EnumDwgclb.C7_仿古建筑工程.ToString());
                            pi.StandardValues = item2;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        case "定额号":
                            // Only entries marked Isxz are offered, by their DekMc. If none is
                            // marked, the loop body never runs, and StandardValues and
                            // IsLimitedToStandardValues keep their earlier values.
                            IEnumerable<DeList> de = from p in GlobalZaoJia.gSet.DeData.DeList
                                              where p.Isxz
                                              select p;
                            List<string> item3 = new List<string>();
                            foreach (DeList d in de)
                            {
                                item3.Add(d.DekMc);
                                pi.StandardValues = item3;
                                pi.IsLimitedToStandardValues = true;
                            }
                            break;
                        case "费用专业":
                            List<string> item4 = new List<string>();



                            item4.Add(EnumFyzy.通用.ToString());
                            item4.Add(EnumFyzy.市政.ToString());
                            pi.StandardValues = item4;
                            pi.IsLimitedToStandardValues = true;
                            // The two choices are set but the entry is read-only, so they are only
                            // displayed.
                            pi.IsReadOnly = true;

                            break;
                        case "定额专业":
                            pi.IsReadOnly = true;
                            break;
                        case "单位工程是否汇总":
                            List<string> item5 = new List<string>();
                            // The yes/no pair 是 and 否 is offered and limited to the list, and the
                            // entry stays editable.
                            item5.Add(EnumBoolNoYes.是.ToString());
                            item5.Add(EnumBoolNoYes.否.ToString());
                            pi.StandardValues = item5;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        case "开工日期":
                            pi.IsReadOnly = true;
                            break;
                        case "竣工日期":
                            pi.IsReadOnly = true;
                            break;
                        case "合一":
                            List<string> yue = new List<string>();
                            yue.Add(EnumBoolNoYes.是.ToString());
                            yue.Add(EnumBoolNoYes.否.ToString());
                            pi.StandardValues = yue;
                            pi.IsLimitedToStandardValues = true;
                            // The same yes/no pair is offered, but this entry is read-only.
                            pi.IsReadOnly = true;
                            break;
                        case "独立费类型":
                            List<string> dyy = new List<string>();

                            // Two choices from EnumDlflxCommon are offered. Read-only follows
                            // IsReadOnly.
                            dyy.Add(EnumDlflxCommon.TZ.ToString());
                            dyy.Add(EnumDlflxCommon.XM.ToString());

                            pi.StandardValues = dyy;
                            pi.IsLimitedToStandardValues = true;
                            if (IsReadOnly)
                                pi.IsReadOnly = true;
                            break;
                        case "独立费调样":
                            List<string> item6 = new List<string>();



                            // Only 是 is offered. Read-only follows IsReadOnly.
                            item6.Add(EnumBoolNoYes.是.ToString());
                            pi.StandardValues = item6;
                            pi.IsLimitedToStandardValues = true;
                            if (IsReadOnly)
                                pi.IsReadOnly = true;
                            break;
                        case "是否调价":
                            List<string> item7 = new List<string>();
                            // The four adjustment switches each offer 是 and 否, limited to the list
                            // and editable.
                            item7.Add(EnumBoolNoYes.是.ToString());
                            item7.Add(EnumBoolNoYes.否.ToString());
                            pi.StandardValues = item7;
                            pi.IsLimitedToStandardValues = true;
                      
                            break;
                        case "是否调人":
                            List<string> item8 = new List<string>();
                            item8.Add(EnumBoolNoYes.是.ToString());
                            item8.Add(EnumBoolNoYes.否.ToString());
                            pi.StandardValues = item8;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        case "是否调材":
                            List<string> item9 = new List<string>();
                            item9.Add(EnumBoolNoYes.是.ToString());
                            item9.Add(EnumBoolNoYes.否.ToString());
                            pi.StandardValues = item9;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        case "是否调机":
                            List<string> item10 = new List<string>();
                            item10.Add(EnumBoolNoYes.是.ToString());
                            item10.Add(EnumBoolNoYes.否.ToString());
                            pi.StandardValues = item10;
                            pi.IsLimitedToStandardValues = true;
                            break;
                        default:
                            break;

                    }


                }
            }
             
        }

        #endregion

        /// <summary>
        /// 设置YSS行颜色
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="row"></param>
        public static void SetYssRowColor(CostItem3 dataItem, Row row)
        {
            // The user setting picks the mode. Background mode colors the whole row by Fbcch
            // level, while the other mode colors mostly the text. These assignments always make a
            // new brush and do not compare with the current one.
            if(GlobalZaoJia.gSet.UserDef.Basic.IsYssBackColorMode)
            {
                // Fbcch -1 through 8 each have a background color, and any other level falls back
                // to ColorL4. For example, Fbcch 9 gets ColorL4.
                switch (dataItem.Fbcch)
                {
                    case -1:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorLTop);//大项目
                        break;
                    case 0:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL0);
                        break;
                   case 1:
                       row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL1);
                        break;
                    case 2:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL2);
                        break;
                    case 3:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL3);
                        break;
                    case 4:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL4);
                        break;
                    case 5:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL5);
                        break;
                    case 6:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL6);
                        break;
                    case 7:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL7);
                        break;
                    case 8:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL8);
                        break;
                    default:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL4);
                        break;
                }
            }
            else//空白 背景色
            {

                // In this mode only level -1 sets a background. Every other level changes only the
                // foreground, so the background a row already has is kept.
                switch (dataItem.Fbcch)
                {
                    case -1:
                        row.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorLTop);//大项目
                        break;
                    case 0:
                        // Level 0 text is plain black rather than a configured color.
                        row.Foreground =  Brushes.Black;
                        break;
                    case 1:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL1);
                        break;
                    case 2:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL2);
                        break;
                    case 3:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL3);
                        break;
                    case 4:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL4);
                        break;
                    case 5:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL5);
                        break;
                    case 6:
                        // Levels 6 and 7 reuse ColorFontL5. Level 8 has no case of its own and
                        // gets ColorFontL4 through the default.
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL5);
                        break;
                    case 7:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL5);
                        break;
         

                    default:
                        row.Foreground = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorFontL4);
                        break;
                }
            
            
            }
        }
    }
}
