/*
 * Static extension helpers for C1FlexGrid grids. SetGridDefault applies a fixed look and
 * behaviour, builds an Office 2007 renderer palette from the styles it has just set, and wires
 * Ctrl+A and clicks on the top-left cell to a select-all that only acts in ListBox selection mode.
 * The other public helpers resize rows through the grid's own AutoSizeRows, collapse or expand a
 * tree node together with its ancestors, and turn '|'-separated column captions into a merged
 * two-row header. The colour helpers are pure functions that derive shades from the RGB values
 * passed in.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;

namespace BeldeDor.Win.ZaoJia.Common.Extensions
{
    /// <summary>
    /// <para>类名称：FlexGrid 拓展类</para>
    /// <para>摘　　要：提供对FlexGrid的一些操作</para>
    /// </summary>
    public static class FlexGridExtension
    {
        /// <summary>
        /// 设置FlexGrid的默认值
        /// </summary>
        /// <param name="fg">要设置的FlexGrid</param>
        /// <param name="selecionmode">选择模式，默认为整行选择</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetGridDefault(this C1FlexGrid fg, SelectionModeEnum selecionmode = SelectionModeEnum.Row)
        {
            fg.VisualStyle = VisualStyle.Custom;
            fg.AllowResizing = AllowResizingEnum.Both;
            fg.AllowSorting = AllowSortingEnum.None;
            fg.SelectionMode = selecionmode;
            fg.Styles.Highlight.BackColor = Color.FromArgb(255, 255, 144);
            fg.Styles.Highlight.ForeColor = Color.Black;
            fg.Styles.Focus.BackColor = Color.FromArgb(255, 255, 144);
            fg.Styles.EmptyArea.BackColor = Color.White;
            fg.Styles.Normal.WordWrap = true;
            fg.AllowEditing = true;
            fg.FocusRect = FocusRectEnum.Heavy;
            fg.ScrollBars = ScrollBars.Both;
            fg.ExtendLastCol = true;
            fg.Rows.MinSize = 23;
            fg.Cols.MinSize = 10;
            fg.AllowDragging = AllowDraggingEnum.None;
            fg.BorderStyle = BorderStyleEnum.Light3D;
            fg.KeyActionEnter = KeyActionEnum.None;
            fg.BorderStyle = BorderStyleEnum.FixedSingle;
            fg.Styles.Normal.Border.Color = Color.FromArgb(0x79, 0xc6, 0xf9);
            fg.Styles.SelectedRowHeader.Border.Color = Color.FromArgb(0xdf, 0xe3, 0xe8);
            fg.Styles.SelectedRowHeader.BackColor = Color.FromArgb(0xdf, 0xe3, 0xe8);
            fg.Styles.Editor.BackColor = Color.White;
            // The palette is read from Highlight and SelectedRowHeader, so this line must stay
            // after those styles are assigned above; moving it earlier would build the renderer
            // from the grid's previous colours.
            fg.Renderer = new GridRendererOffice2007(GetOffice2007Colors(fg));
            // Handlers are added on every call, so calling SetGridDefault twice on one grid
            // subscribes each handler twice.
            fg.KeyDown += Fg_KeyDown;
            fg.MouseClick += Fg_MouseClick;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Fg_MouseClick(object sender, MouseEventArgs e)
        {
            C1FlexGrid gridTmp = sender as C1FlexGrid;
            // Select-all from the corner cell only applies in ListBox mode, where each row keeps
            // its own Selected flag; in other modes the click is left to the grid.
            if (gridTmp.SelectionMode == SelectionModeEnum.ListBox)
            {
                // HitTest without arguments tests the current mouse position, so row 0, column 0
                // is the top-left fixed cell.
                HitTestInfo hti = gridTmp.HitTest();
                if (hti.Column == 0 && hti.Row == 0)
                {
                    SelectAllRows(gridTmp);
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Fg_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Ctrl+A is intercepted; other keys and other Ctrl combinations pass through
            // untouched.
            if (e.Control)
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.A:
                        C1FlexGrid g = sender as C1FlexGrid;
                        FlexGridExtension.SelectAllRows(g);
                        // Marking the event handled stops the grid from also processing the key.
                        e.Handled = true;
                        break;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SelectAllRows(C1FlexGrid g)
        {
            // Outside ListBox mode this does nothing, so Ctrl+A falls back to nothing in Row or
            // Cell modes.
            if (g.SelectionMode == SelectionModeEnum.ListBox)
            {
                // Iterates every row in g.Rows, fixed header rows included.
                foreach (Row row in g.Rows)
                {
                    row.Selected = true;
                }
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color[] GetOffice2007Colors(C1FlexGrid g)
        {
            // highLight and sec both read Highlight.BackColor, so they hold the same colour; sec1
            // is the midpoint between it and the row-header border colour, e.g. (223,227,232) and
            // (255,255,144) average to (239,241,188).
            Color highLight = g.Styles.Highlight.BackColor;
            Color borderColor = g.Styles.SelectedRowHeader.Border.Color;
            Color backColor = g.Styles.SelectedRowHeader.BackColor;
            Color sec = g.Styles.Highlight.BackColor;
            Color sec1 = GetColorAverage(borderColor, sec);
            // The 25 entries are grouped 6, 11 and 8, each group built from the base colours and
            // their darker (two thirds) or lighter (quarter or half way to white) variants; the
            // positions are passed as-is to GridRendererOffice2007.
            Color[] array = new Color[]{
                highLight,
                GetSpecialColor(backColor),
                GetSpecialLightColor(backColor),
                GetSpecialBrightLightColor(backColor),
                GetSpecialColor(backColor),
                GetSpecialBrightLightColor(backColor),

                backColor,
                GetSpecialColor(backColor),
                GetSpecialBrightLightColor(borderColor),
                borderColor,
                GetSpecialColor(borderColor),
                GetSpecialBrightLightColor(sec),
                sec,
                GetSpecialColor(sec),
                GetSpecialBrightLightColor(sec1),
                sec1,
                GetSpecialColor(sec1),

                backColor,
                GetSpecialColor(backColor),
                borderColor,
                GetSpecialColor(borderColor),
                sec,
                GetSpecialColor(sec),
                sec1,
                GetSpecialColor(sec1)};
            return array;
        }

        /// <summary>
        /// 获取中间色
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color GetColorAverage(Color b1, Color b2)
        {
            // Integer division truncates, and each sum is at most 510, so the halved value always
            // fits in a byte; FromArgb with three components gives an opaque colour.
            return Color.FromArgb((byte)((b1.R + b2.R) / 2), (byte)((b1.G + b2.G) / 2), (byte)((b1.B + b2.B) / 2));
        }
        /// <summary>
        /// 获取较亮一些的颜色
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color GetSpecialBrightLightColor(Color b)
        {
            // Moves each channel half way to 255: 223 gives 223 + 32 / 2 = 239, and 255 stays 255.
            return Color.FromArgb((byte)(b.R + (255 - b.R) / 2), (byte)(b.G + (255 - b.G) / 2), (byte)(b.B + (255 - b.B) / 2));
        }
        /// <summary>
        /// 获取偏暗一点的颜色
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color GetSpecialColor(Color b)
        {
            // Scales each channel to two thirds, truncating: 223 * 2 / 3 = 148, and 0 stays 0.
            return Color.FromArgb((byte)(b.R * 2 / 3), (byte)(b.G * 2 / 3), (byte)(b.B * 2 / 3));
        }
        /// <summary>
        /// 获取较亮的颜色
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color GetSpecialLightColor(Color b)
        {
            // Moves each channel a quarter of the way to 255: 223 gives 223 + 32 / 4 = 231.
            return Color.FromArgb((byte)(b.R + (255 - b.R) / 4), (byte)(b.G + (255 - b.G) / 4), (byte)(b.B + (255 - b.B) / 4));
        }

        /// <summary>
        /// 根据内容自动设置行高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AutoSizeRow(this C1FlexGrid fg, int rowIndex, int leftCol, int rightCol, AutoSizeFlags flags = AutoSizeFlags.None, int extraSpace = 5)
        {
            // Sizes a single row by passing rowIndex as both top and bottom row; extraSpace comes
            // before flags here to match the grid's own AutoSizeRows overload.
            fg.AutoSizeRows(rowIndex, leftCol, rowIndex, rightCol, extraSpace, flags);
        }

        /// <summary>
        /// 根据内容自动设置行高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AutoSizeRows(this C1FlexGrid fg, int topRow, int leftCol, int bottomRow, int rightCol, AutoSizeFlags flags = AutoSizeFlags.None, int extraSpace = 5)
        {
            // This call passes extraSpace before flags, so it binds to the grid's instance
            // AutoSizeRows (instance methods win over extension methods) rather than recursing
            // into this extension.
            fg.AutoSizeRows(topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
        }


        /// <summary>
        /// 折叠分组
        /// </summary>
        /// <param name="fg">当前网格</param>
        /// <param name="row">当前节点</param>
        /// <param name="isCollapsed">是否折叠</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GroupRowCollapsed(C1FlexGrid fg, int row, bool isCollapsed)
        {
            Row selRow = fg.Rows[row];
            selRow.Node.Collapsed = isCollapsed;

            // Walks upward from the row; each earlier row whose level is lower than the last one
            // matched is the next ancestor, e.g. row 5 at level 2, row 3 at level 1 and row 1 at
            // level 0 are all given the same Collapsed value.
            int selLineLevel = selRow.Node.Level;
            // Stops at Rows.Fixed so header rows, which are not tree nodes, are never touched.
            for (int i = row - 1; i >= fg.Rows.Fixed; i--)
            {
                if (fg.Rows[i].Node.Level < selLineLevel)
                {
                    fg.Rows[i].Node.Collapsed = isCollapsed;
                    selLineLevel = fg.Rows[i].Node.Level;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetGridMergeHeader(C1FlexGrid fg, string strNr = "结算")
        {
            // FixedOnly merges adjacent header cells that hold equal text, so captions "X|Y" and
            // "X|Z" give one merged top cell X over separate Y and Z.
            fg.AllowMerging = AllowMergingEnum.FixedOnly;
            for (int i = 0; i < fg.Cols.Count; i++)
            {
                if (fg.Cols[i].Caption.Contains("<nr>"))
                {
                    fg.Cols[i].Caption = fg.Cols[i].Caption.Replace("<nr>", strNr);
                    fg.Cols[i].Caption = fg.Cols[i].Caption.Replace("<对于额外收取的费用，结算/结算·>", strNr);
                    // Needs at least two fixed rows, since both row 0 and row 1 are written; the
                    // part before '|' goes to the top row and the part after to the second row.
                    string[] arr = fg.Cols[i].Caption.Split('|');
                    fg[0, i] = arr[0];
                    fg[1, i] = arr[1];
                }
                else
                {
                    // Without a placeholder the same caption is written to both header rows so the
                    // two cells merge vertically into one.
                    fg[0, i] = fg.Cols[i].Caption;
                    fg[1, i] = fg.Cols[i].Caption;
                }
            }
            foreach (Column col in fg.Cols)
            {
                col.AllowMerging = true;
            }
            foreach (Row row in fg.Rows)
            {
                row.AllowMerging = true;
            }
        }

    }
}
