/*
 * Reads project settings from an Access database through OleDb into a ZaoJia_Property, then tags
 * one fee entry. LoadPropertyFields queries the [工程属性] table once and finds rows by F_NAME. It
 * copies F_VALUE into the "工程概况" and "GcjkY_Data" groups, rounding three money fields and turning
 * the pricing mode and category into codes. ChangeItemIndexFro13 rebuilds the Bz text of one
 * gDicFbfx entry from leadingText and statusText, and adds a code chosen from rows in [计价方式] and
 * [工程属性]. Both methods use the shared dbHelper and dbConnection fields, and LoadPropertyFields
 * also writes into projectData.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Data.OleDb;
using System.Linq;
using System.Data;
using System;

namespace BeldeDor.Interface.GcDatas
{
    public partial class Convert13GC_MDB
    {
        #region 广材网MDB项目信息赋值
        /// <summary>
        /// Each Select lookup uses only its first matching row, and a missing name leaves that
        /// field unset; only tzsj, jsfs and qfms are given a value on every call.
        /// </summary>
        private void LoadPropertyFields(ZaoJia_Property property)
        {
            // A fresh GUID is made on every call, so loading the same file twice gives two
            // different GcGuid values.
            property.GcGuid = Guid.NewGuid().ToString();
            DataTable dt = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from [工程属性]", null);
            DataRow[] drs = dt.Select("F_NAME='工程名称'");
            if (drs.Any())
            {
                // The project name is only filled when it is still empty, and only that copy goes
                // through GetInvalidPath; xmmc keeps the raw text.
                if (projectData.m_name == "")//工程标题不做人工判断
                {
                    projectData.m_name = drs[0]["F_VALUE"].ToString().GetInvalidPath();
                }
                property.SetValue("工程概况", "xmmc", drs[0]["F_VALUE"].ToString());
            }
            drs = dt.Select("F_NAME='合同编号'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "htbh", drs[0]["F_VALUE"].ToString());
            }
            drs = dt.Select("F_NAME='证书编号'");
            if (drs.Any())
            {
            }
            drs = dt.Select("F_NAME='工程地址'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "gcdz", drs[0]["F_VALUE"].ToString());
            }
            drs = dt.Select("F_NAME='建设单位'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "jsdw", drs[0]["F_VALUE"].ToString());
            }
            drs = dt.Select("F_NAME='工程造价'");
            if (drs.Any())
            {
                // The value is parsed, rounded to two places and stored as text, e.g. "1234.567"
                // becomes 1234.57; decimal Math.Round rounds a midpoint to the even digit by
                // default.
                property.SetValue("工程概况", "zj", Math.Round(drs[0]["F_VALUE"].ToString().StringToDecimal(), 2).ToString());
            }
            drs = dt.Select("F_NAME='其中分包甲供材'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "sjgf", Math.Round(drs[0]["F_VALUE"].ToString().StringToDecimal(), 2).ToString());
            }
            drs = dt.Select("F_NAME='其中总包供材'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "kthgf", Math.Round(drs[0]["F_VALUE"].ToString().StringToDecimal(), 2).ToString());
            }
            drs = dt.Select("F_NAME='主要材料价总价'");
            if (drs.Any())
            {
                // Unlike the three fields above, this total is copied without rounding.
                property.SetValue("工程概况", "zcjzj", drs[0]["F_VALUE"].ToString());
            }
            drs = dt.Select("F_NAME='工程类别'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "gclb", drs[0]["F_VALUE"].ToString());
                // When a [计价方式] row for 消防安装 is marked 参与 and has a non-empty F_RENAME, this
                // category is replaced by 室内消防安装工程.
                if (drs[0]["F_VALUE"].ToString() == "精装修室内安装工程")
                {
                    DataTable dt1 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from [计价方式] where [F_NAME]='消防安装' and [F_APPLY]='参与' and [F_RENAME]<>''", null);
                    if (dt1.Rows.Count > 0)
                    {
                        property.SetValue("工程概况", "gclb", "室内消防安装工程");
                    }
                }
            }
            // Set to today's date on every load, whatever the file holds.
            property.SetValue("工程概况", "tzsj", DateTime.Now.ToString("yyyy-MM-dd"));

            // Any value other than 定额清单计价, or a missing row, leads to the full-cost mode.
            drs = dt.Select("F_NAME='记价方式'");
            if (drs.Any())
            {
                if (drs[0]["F_VALUE"].ToString() == "定额清单计价")
                {
                    // GetHashCode of an int returns that int, so the stored text is the enum's
                    // integer value.
                    property.SetValue("工程概况", "jsfs", ((int)EnumJSFF.定额清单计价).GetHashCode().ToString());
                }
                else
                {
                    property.SetValue("工程概况", "jsfs", ((int)EnumJSFF.全费用综合单价计价).GetHashCode().ToString());
                }
            }
            else
            {
                property.SetValue("工程概况", "jsfs", ((int)EnumJSFF.全费用综合单价计价).GetHashCode().ToString());
            }
            if (property.GetValue("工程概况", "jsfs") == ((int)EnumJSFF.全费用综合单价计价).GetHashCode().ToString()) //全费用记价先清空 后赋值
            {
                if (property.GetValue("工程概况", "gclb") == "建筑工程")
                {
                    property.SetValue("工程概况", "gclb", "2");
                }
                if (property.GetValue("工程概况", "gclb") == "安装工程")
                {
                    property.SetValue("工程概况", "gclb", "3");
                }
                if (property.GetValue("工程概况", "gclb") == "市政工程")
                {
                    property.SetValue("工程概况", "gclb", "4");
                }
            }
            // The pricing mode is copied to the first gGcList entry, so that list must hold at
            // least one item.
            projectData.gGcList[0].SetValue("Property_Data", "jsfs", property.GetValue("工程概况", "jsfs"));

            if (dt.Rows.Count > 0)
            {
                // Every row is checked, so when a name appears twice the last row wins, unlike the
                // Select lookups, where the first row wins.
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["F_NAME"].ToString() == "支持费用差额")
                    {
                        property.SetValue("GcjkY_Data", "zcfyce", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "不可竞争费")
                    {
                        property.SetValue("GcjkY_Data", "bkjzf", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "规费")
                    {
                        property.SetValue("GcjkY_Data", "gf", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "企业管理费")
                    {
                        property.SetValue("GcjkY_Data", "qygl", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "利润")
                    {
                        property.SetValue("GcjkY_Data", "lr", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "销售税金")
                    {
                        property.SetValue("GcjkY_Data", "xssj", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "现场安全文明施工费")
                    {
                        property.SetValue("GcjkY_Data", "glzjf", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "其他非主要费用")
                    {
                        property.SetValue("GcjkY_Data", "fzy", dr["F_VALUE"].ToString());
                    }
                    if (dr["F_NAME"].ToString() == "输电专项施工措施费")
                    {
                        property.SetValue("GcjkY_Data", "sdzjf", dr["F_VALUE"].ToString());
                    }
                }
            }
            drs = dt.Select("F_NAME='取费模式'");
            if (drs.Any())
            {
                property.SetValue("工程概况", "qfms", drs[0]["F_VALUE"].ToString());
            }
            else
            {
                // Writing an empty string clears any qfms value left over from earlier.
                property.SetValue("工程概况", "qfms", "");
            }
        }
        #endregion
        #region 信息整理
        /// <summary>
        /// The result is passed back by changing zys.Bz, and the string returned is always empty;
        /// the method expects a gDicFbfx item whose Bz contains "zyfxz".
        /// </summary>
        private string ChangeItemIndexFro13(ZaoJia_Property property)
        {
            var zys = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(item => item.Bz.StrContains("zyfxz"));
            // This replaces the whole Bz text, including the "zyfxz" marker that was used to find
            // the item.
            zys.Bz = leadingText + "/" + statusText;

            string clbh = "";
            // The 电气设备经费 check runs first, and the later branches only set a code while clbh is
            // still empty, so 2408 takes priority over 2409.
            DataTable dt = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from [计价方式] where [F_NAME]='电气设备经费' and [F_APPLY]='参与'", null);
            if (dt.Rows.Count > 0)
            {
                if (dt.Rows[0]["F_VALUE"].ToString().Contains("不含设备费") && !dt.Rows[0]["F_VALUE"].ToString().Contains("不竞争"))
                {
                    clbh = "2408";
                }
            }
            DataTable dt1 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from [工程属性]", null);
            DataRow[] drs = dt1.Select("F_NAME='记价方式'");
            if (drs.Any())
            {
                // The 2409 code is only chosen when the [工程属性] row's value is exactly "是".
                if (string.IsNullOrEmpty(clbh) && drs[0]["F_VALUE"].ToString() == "是")
                {
                    clbh = "2409";
                }
            }
            else
            {
                // With no 记价方式 row, any [计价方式] row marked 参与 is enough to choose 2409.
                dt1 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from [计价方式] where [F_APPLY]='参与'", null);
                if (string.IsNullOrEmpty(clbh) && dt1.Rows.Count > 0)
                {
                    clbh = "2409";
                }
            }
            // For example, leadingText "A", statusText "B" and clbh "2409" give "A/B/2409"; with
            // no code chosen the text stays "A/B".
            if (!string.IsNullOrEmpty(clbh))
            {
                zys.Bz = zys.Bz + "/" + clbh;
            }
            return "";
        }
        #endregion
    }
}
