/*
 * Runs a one-time data upgrade gated by the stored SysUpdateVersion. XiTongSJ2013 reads that
 * number and calls ShengJiData2013 only when it is below 848. That method edits MyConfig.xml and
 * the in-memory DeList, updates one row in each DeList SQLite data file, then records 848 and
 * saves it so later runs skip the work. Both methods report through their string result: empty
 * means success, and anything else is a message ending in a tag that names the method.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public class XiTongShengJi
    {
        /// <summary>
        /// 系统升级，升级版本号小于848时执行升级
        /// </summary>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string XiTongSJ2013()
        {
            
            try
            {
                int iVersion = 0;
                string szRes = string.Empty;
                iVersion = GlobalZaoJia.gSet.Version.SysUpdateVersion;
                // The version is written back as 848 only after every step succeeds, so a failed
                // run stays below 848 and is retried next time.
                if (iVersion < 848)  //848之前的都升级
                {
                    szRes = ShengJiData2013(); //2013年4升级的部分数据
                    if (szRes != "")
                    {
                        return szRes;
                    }
                }

                return szRes;
            }
            catch (Exception ex)
            {
                string szRes = "系统升级失败，请联系示例软件公司咨询原因：" + ex.Message + " [ @#XiTongSJ2013]";
                return szRes;
            }
        }

        /// <summary>
        /// 2013年4月份升级，同步数据库中2008人材机的名称
        /// </summary>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ShengJiData2013()
        {
            try
            {
                string configPath = System.IO.Path.Combine(DirHelper.DataDir, "MyConfig.xml");
                XmlHelper xml = new XmlHelper(configPath, false);
                // Matches the Property element whose Id attribute is 3. If it is absent, neither
                // the XML value nor the DeList name changes, but the file is still saved below.
                XmlElement xmlElm2 = xml.GetNode("/Root/Property[@ Id=3]") as XmlElement;
                if (xmlElm2 != null)
                {
                    xmlElm2.SetAttribute("Value", "2008");//修改冶金为2008.
                    // Keeps the in-memory list consistent with the edited config: the entry whose
                    // DekId is "2008" gets the same name.
                    DeList de = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == "2008");
                    if (de != null)
                    {
                        de.DekMc = "2008";
                    }
                }
                xml.save(false);
                xml = null;

                //修改数据库
                foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList)
                {
                    DBHelper dbHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
                    List<string> lis = new List<string>();
                    if (item != null)
                    {
                        string strData = Path.Combine(DirHelper.DataDir, @"data\" + item.DeFilePath);
                        // Missing data files are skipped before any connection is opened, so they
                        // do not fail the upgrade.
                        if (!File.Exists(strData))
                        {
                            continue;
                        }
                        string szConnStr = "Data Source=" + @strData;
                        // Synchronous=OFF skips waiting for disk flushes and JOURNAL=WAL uses
                        // write-ahead logging, trading durability on a crash for speed.
                        szConnStr += ";version=3;SYNC=0;TEMP_STORE=0;JOURNAL=WAL"; //大数据的高效模式
                        szConnStr += ";Max Pool Size=300;Synchronous=OFF";
                        dbHelper.ConnectionString = szConnStr;
                        dbHelper.OpenConn();
                        //应该是2008版的人材机
                        DataTable dt4 = dbHelper.ExecuteDataTable("SELECT BJ_ID FROM BASE_MEASURESORT WHERE BJ_ID = 1600007006");   //这张表只有1项数据
                        // The UPDATE is queued only when the row exists; otherwise lis stays empty
                        // and no transaction is started.
                        if (dt4.Rows.Count > 0)
                        {
                            lis.Add("UPDATE BASE_MEASURESORT SET Auto ='2008人材机'  WHERE BJ_ID = 1600007006");
                        }
                        if (lis.Any())
                        {
                            // The queued statements run inside one transaction and are committed
                            // together.
                            var obj = dbHelper.connection_sqlite.BeginTransaction();
                            dbHelper.Execute_Trans_SQLite(lis, obj);
                            obj.Commit();
                        }
                        dbHelper.CloseConn();
                    }
                }

                // Reached only after the XML and every existing data file were processed without
                // an exception; SaveVersionInfo then persists the new number.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 848;
                Settings.getInstance().SaveVersionInfo();
                return "";//升级成功

            }
            catch (Exception ex)
            {
                string szRes = "系统升级失败，请联系示例软件公司咨询原因：" + ex.Message + " [ @#XiTongSJ2013]";
                return szRes;
            }
        }

    }
}
