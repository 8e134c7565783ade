/*
 * Runs the three upgrade steps that bring installed data to versions 946, 947 and 948. Each step
 * sends batches of SQL statements from the string table to SQLite databases under the data
 * directory. It does this either for each entry of the loaded DeList or through the shared
 * UpgradeDatabase routine. Each step also edits XML settings files with XmlHelper, copying nodes
 * between documents where needed. A step writes its number to SysUpdateVersion and saves it only
 * after all its other work has run. It returns an empty string on success, or a message built
 * around the caught exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using StringTable;

/// <summary>
/// 系统升级
/// </summary>
namespace BeldeDor.Win.ZaoJia.GcDatas
{
  public partial class XiTongShengJi
  {
    #region  工程数据升级 946 --依定额的设置更新
    /// <summary>
    /// 依定额的设置更新
    /// </summary>
    /// <returns></returns>
    string UpgradeToVersion946()
    {
      // All database and XML work sits in one try, so a failure returns a message instead of
      // propagating. Batches already run by earlier loops are not reverted, and the version number
      // is not advanced.
      try
      {
        #region 单位工程数据升级
        // Non-project entries only, meaning type is not XiangMu. Null entries and entries whose
        // database file does not exist are skipped without error, so a missing file does not fail
        // the upgrade.
        foreach (var d in GlobalZaoJia.gSet.DeData.DeList.Where(x => x.type != (int)ProDataBll.BJLX.XiangMu))
        {
          var strSqls = new List<string>();
          DBHelper DBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
          if (d == null)
            continue;
          // The database path is the data directory joined with a string-table prefix followed
          // directly by the entry's DeFilePath.
          string deDBFile = Path.Combine(DirHelper.DataDir, StringLookup.GetString(68548) + d.DeFilePath);
          if (!File.Exists(deDBFile))
            continue;
          // The connection string is a fixed prefix plus the file path. It must be set before
          // OpenConn.
          DBHelper.ConnectionString = StringLookup.GetString(68520) + deDBFile;
          DBHelper.OpenConn();
          //追加属性列 
          strSqls.Add(StringLookup.GetString(86582));
          // The statements are collected in order and handed together to Execute_Trans_SQLite. A
          // new statement for this pass is appended to this list.
          strSqls.Add(StringLookup.GetString(86720));
          strSqls.Add(StringLookup.GetString(86950));
          strSqls.Add(StringLookup.GetString(87162));
          strSqls.Add(StringLookup.GetString(87352));
          strSqls.Add(StringLookup.GetString(87542));
          strSqls.Add(StringLookup.GetString(87842));
          strSqls.Add(StringLookup.GetString(88104));
          strSqls.Add(StringLookup.GetString(88362));
          strSqls.Add(StringLookup.GetString(88628));
          //执行
          DBHelper.Execute_Trans_SQLite(strSqls);
          // Closing inside the loop releases each file before the next entry's database is opened.
          DBHelper.CloseConn();
        }
        #endregion

        #region 此处为独有升级内容
        // Opens the settings XML and finds the parent node. A child is created only when the query
        // finds no match, so running the step again does not add a duplicate.
        string DefaultXmlpath1 = Path.Combine(DirHelper.DataDir, StringLookup.GetString(23682));
        XmlHelper DefaultXmlHelper1 = new XmlHelper(DefaultXmlpath1, false);
        XmlElement UserDef_XE1 = DefaultXmlHelper1.GetNode(StringLookup.GetString(25778)) as XmlElement;
        XmlNodeList mrsz = UserDef_XE1.SelectNodes(StringLookup.GetString(88912));
        if (mrsz.Count == 0)
        {
          // The new element gets four attributes. The first two are given the same string-table
          // value.
          XmlElement Basic1 = DefaultXmlHelper1.CreateElement(UserDef_XE1, StringLookup.GetString(88960));
          Basic1.SetAttribute(StringLookup.GetString(20154), StringLookup.GetString(5016));
          Basic1.SetAttribute(StringLookup.GetString(25792), StringLookup.GetString(5016));
          Basic1.SetAttribute(StringLookup.GetString(88990), StringLookup.GetString(8502));
          Basic1.SetAttribute(StringLookup.GetString(89014), StringLookup.GetString(89040));
        }

        #endregion
        // The in-memory setting is set to true whether or not the XML node already existed, so the
        // running session matches the file without reloading it.
        GlobalZaoJia.gSet.UserDef.Basic.IsCheckDedwQd = true;
        // Writes the XML change to disk. Clearing the variable only drops the reference.
        DefaultXmlHelper1.save(false);
        DefaultXmlHelper1 = null;

        #region 单位工程数据升级后续操作
        // Second pass over the same non-project entries with the same skipping rules. It runs one
        // further statement after the settings file has been saved.
        foreach (var d in GlobalZaoJia.gSet.DeData.DeList.Where(x => x.type != (int)ProDataBll.BJLX.XiangMu))
        {
          var strSqls = new List<string>();
          DBHelper DBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
          if (d == null)
            continue;
          string deDBFile = Path.Combine(DirHelper.DataDir, StringLookup.GetString(68548) + d.DeFilePath);
          if (!File.Exists(deDBFile))
            continue;
          DBHelper.ConnectionString = StringLookup.GetString(68520) + deDBFile;
          DBHelper.OpenConn();
          //追加属性列 
          strSqls.Add(StringLookup.GetString(89078));
          //执行
          DBHelper.Execute_Trans_SQLite(strSqls);
          DBHelper.CloseConn();
        }
        #endregion

        #region 项目升级
        // Project entries only, meaning type equals XiangMu. Each gets a single statement with the
        // same path, skip and open/close handling as above.
        foreach (var dw in GlobalZaoJia.gSet.DeData.DeList.Where(x => x.type == (int)ProDataBll.BJLX.XiangMu))
        {
          var strSqls = new List<string>();
          DBHelper DBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
          if (dw == null)
            continue;
          string deDBFile = Path.Combine(DirHelper.DataDir, StringLookup.GetString(68548) + dw.DeFilePath);
          if (!File.Exists(deDBFile))
            continue;
          DBHelper.ConnectionString = StringLookup.GetString(68520) + deDBFile;
          DBHelper.OpenConn();
          //追加属性列 
          strSqls.Add(StringLookup.GetString(89182));
          //执行
          DBHelper.Execute_Trans_SQLite(strSqls);
          DBHelper.CloseConn();
        }
        #endregion
        #region 插入新的系数
        // Two documents are opened here. The first receives a node; the second only supplies it
        // and is never saved.
        string deDefaultXmlpath2 = Path.Combine(DirHelper.DataDir, StringLookup.GetString(79494));
        XmlHelper deDefaultXmlHelper2 = new XmlHelper(deDefaultXmlpath2, false);
        string xmXmlFileDefaultpath2 = Path.Combine(DirHelper.DataDir, StringLookup.GetString(89346));
        XmlHelper xmXmlFileDefaultHelper2 = new XmlHelper(xmXmlFileDefaultpath2, false);
        XmlElement deDict2 = deDefaultXmlHelper2.GetNode(StringLookup.GetString(89416)) as XmlElement;
        XmlElement deKeyValue2 = deDefaultXmlHelper2.GetNode(StringLookup.GetString(89498)) as XmlElement;
        XmlNode xmKeyValue2 = xmXmlFileDefaultHelper2.GetNode(StringLookup.GetString(89658));
        // A node from one XmlDocument cannot be inserted into another directly. ImportNode with
        // deep set to true makes a copy owned by the target document, including all descendants.
        XmlNode importedKeyValue2 = deDict2.OwnerDocument.ImportNode(xmKeyValue2, true);
        // The copy is placed immediately after the reference node. This insertion does not check
        // for an existing copy first, unlike the settings edit above.
        deDict2.InsertAfter(importedKeyValue2, deKeyValue2);
        deDefaultXmlHelper2.save(false);
        deDefaultXmlHelper2 = null;
        #endregion

        #region 更新版本
        // The version is recorded only after every part above has completed.
        GlobalZaoJia.gSet.Version.SysUpdateVersion = 946;
        Settings.getInstance().SaveVersionInfo();
        #endregion
        return "";
      }
      catch (Exception ex)
      {
        // The error text is a string-table prefix, then the exception message, then a suffix.
        return StringLookup.GetString(89828) + ex.Message + StringLookup.GetString(68496);
      }
    }
    #endregion
    #region 新增加件库文件
    string UpgradeToVersion947()
    {
      try
      {
        #region 单位工程数据升级
        var strSqls = new List<string>();
        // A fixed database file under the data directory, not one taken from DeList.
        string deDBFile = Path.Combine(DirHelper.DataDir, StringLookup.GetString(78880) + StringLookup.GetString(89858));
        strSqls.Clear();
        strSqls.Add(StringLookup.GetString(89900));
        strSqls.Add(StringLookup.GetString(90060));
        strSqls.Add(StringLookup.GetString(90220));
        strSqls.Add(StringLookup.GetString(90380));
        strSqls.Add(StringLookup.GetString(90540));
        // A non-empty result from UpgradeDatabase is returned as-is, which stops this step before
        // any of the later work runs.
        string rt = UpgradeDatabase(deDBFile, strSqls, StringLookup.GetString(90700), StringLookup.GetString(90712), false, false, false, true);
        if (rt != "")
          return rt;
        //量价内人材机,内人材机
        foreach (var d in GlobalZaoJia.gSet.DeData.DeList.Where(x => x.type != (int)ProDataBll.BJLX.XiangMu))
        {
          // Per-entry pass over non-project databases, adding three statements each, with the same
          // skip rules as in the 946 step.
          var strSqls1 = new List<string>();
          DBHelper DBHelper = new DBHelper("", DBHelper.ProviderType.SQLite);
          if (d == null)
            continue;
          string deDBFile1 = Path.Combine(DirHelper.DataDir, StringLookup.GetString(68548) + d.DeFilePath);
          if (!File.Exists(deDBFile1))
            continue;
          DBHelper.ConnectionString = StringLookup.GetString(68520) + deDBFile1;
          DBHelper.OpenConn();
          //追加属性列 
          strSqls1.Add(StringLookup.GetString(90722));
          strSqls1.Add(StringLookup.GetString(90846));
          strSqls1.Add(StringLookup.GetString(90970));
          //执行
          DBHelper.Execute_Trans_SQLite(strSqls1);
          DBHelper.CloseConn();
        }
        #endregion
        strSqls.Clear();
        string errInfo = string.Empty;
        // A separate database at a fixed name under the same prefix. Its statements are run in one
        // batch below.
        DBHelper sqlhelp = new DBHelper("", DBHelper.ProviderType.SQLite);
        string tmpDBFiles = Path.Combine(DirHelper.DataDir, StringLookup.GetString(68548) + StringLookup.GetString(91116));
        sqlhelp.ConnectionString = StringLookup.GetString(68520) + tmpDBFiles;
        sqlhelp.OpenConn();
        strSqls.Clear();
        // tableName is spliced into the second statement of each pair below.
        string tableName = StringLookup.GetString(91136);

        // The statements are added in seven pairs. Each pair is a standalone statement followed by
        // one built from a prefix, tableName and a shared suffix. errInfo is reused only to hold
        // each statement text.
        errInfo = StringLookup.GetString(91514);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(91608) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);

        errInfo = StringLookup.GetString(91870);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(91964) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);

        errInfo = StringLookup.GetString(92198);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(92292) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);

        errInfo = StringLookup.GetString(92526);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(92620) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);

        errInfo = StringLookup.GetString(92854);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(92948) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);

        errInfo = StringLookup.GetString(93182);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(93276) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);

        errInfo = StringLookup.GetString(93510);
        strSqls.Add(errInfo);
        errInfo = StringLookup.GetString(93602) + tableName + StringLookup.GetString(91842);
        strSqls.Add(errInfo);
        // The fourteen paired statements run together. The next statement is executed on its own,
        // after the batch.
        sqlhelp.Execute_Trans_SQLite(strSqls);
        sqlhelp.ExecuteNonQuery(StringLookup.GetString(93834));
        sqlhelp.CloseConn();
        #region 插入系统数据
        // The first document receives nodes; the second only supplies them.
        string xitongdedbDefaultXmlpath = Path.Combine(DirHelper.DataDir, StringLookup.GetString(85892));
        XmlHelper xitongdedbDefaultXmlHelper = new XmlHelper(xitongdedbDefaultXmlpath, false);
        string guanliqiDefaultXmlpath = Path.Combine(DirHelper.DataDir, StringLookup.GetString(93854));
        XmlHelper guanliqiDefaultXmlHelper = new XmlHelper(guanliqiDefaultXmlpath, false);
        #region 存量工程全面计价
        XmlElement xitongdeDict = xitongdedbDefaultXmlHelper.GetNode(StringLookup.GetString(86364)) as XmlElement;
        XmlElement guanliqiDict = guanliqiDefaultXmlHelper.GetNode(StringLookup.GetString(86476)) as XmlElement;
        // Every node the query selects under the source node is deep-imported and appended at the
        // end of the target node.
        XmlNodeList tilist = guanliqiDict.SelectNodes(StringLookup.GetString(86504));
        foreach (XmlNode ti in tilist)
        {
          XmlNode ri0 = xitongdeDict.OwnerDocument.ImportNode(ti, true);
          xitongdeDict.AppendChild(ri0);
        }
        #endregion
        #region 存量工程单价结果表
        // The same source node and query are used again. The same set of nodes is therefore copied
        // a second time, into a different target node.
        xitongdeDict = xitongdedbDefaultXmlHelper.GetNode(StringLookup.GetString(86004)) as XmlElement;
        guanliqiDict = guanliqiDefaultXmlHelper.GetNode(StringLookup.GetString(86476)) as XmlElement;
        tilist = guanliqiDict.SelectNodes(StringLookup.GetString(86504));
        foreach (XmlNode ti in tilist)
        {
          XmlNode ri0 = xitongdeDict.OwnerDocument.ImportNode(ti, true);
          xitongdeDict.AppendChild(ri0);
        }
        #endregion
        // Only the receiving file is saved. GetDEDataFLInfo is called after the save.
        xitongdedbDefaultXmlHelper.save(false);
        xitongdedbDefaultXmlHelper = null;
        Settings.getInstance().GetDEDataFLInfo();
        #endregion
        #region 更新版本
        GlobalZaoJia.gSet.Version.SysUpdateVersion = 947;
        Settings.getInstance().SaveVersionInfo();
        #endregion
        return "";
      }
      catch (Exception ex)
      {
        // Same message shape as the other steps, with a different prefix.
        return StringLookup.GetString(93922) + ex.Message + StringLookup.GetString(68496);
      }
    }
    #endregion
    #region   系统升级
    /// <summary>
    /// 项目设置 单位工程是否允许单独计算
    /// </summary>
    /// <returns></returns>
    string UpgradeToVersion948()
    {
      try
      {
        var strSqls = new List<string>();
        // A fixed database file, upgraded through UpgradeDatabase. Its last flag is false here but
        // true in the 947 step.
        string deDBFile = Path.Combine(DirHelper.DataDir, StringLookup.GetString(78880) + StringLookup.GetString(93952));
        strSqls.Clear();
        strSqls.Add(StringLookup.GetString(93990));
        strSqls.Add(StringLookup.GetString(94092));
        strSqls.Add(StringLookup.GetString(94260));
        string rt = UpgradeDatabase(deDBFile, strSqls, StringLookup.GetString(79444), StringLookup.GetString(94430), false, false, false, false);
        // A failure message stops the step before the settings file or version is touched.
        if (rt != "")
          return rt;
        // Same settings file and parent node as in the 946 step, with a different query and
        // element name. The element is created only when absent.
        string DefaultXmlpath1 = Path.Combine(DirHelper.DataDir, StringLookup.GetString(23682));
        XmlHelper DefaultXmlHelper1 = new XmlHelper(DefaultXmlpath1, false);
        XmlElement UserDef_XE1 = DefaultXmlHelper1.GetNode(StringLookup.GetString(25778)) as XmlElement;
        XmlNodeList mrsz = UserDef_XE1.SelectNodes(StringLookup.GetString(94440));
        if (mrsz.Count == 0)
        {
          // The first two attributes share one value. The third uses the same string-table entry
          // as in the 946 step.
          XmlElement Basic1 = DefaultXmlHelper1.CreateElement(UserDef_XE1, StringLookup.GetString(94488));
          Basic1.SetAttribute(StringLookup.GetString(20154), StringLookup.GetString(35522));
          Basic1.SetAttribute(StringLookup.GetString(25792), StringLookup.GetString(35522));
          Basic1.SetAttribute(StringLookup.GetString(88990), StringLookup.GetString(8502));
          Basic1.SetAttribute(StringLookup.GetString(89014), StringLookup.GetString(94518));
        }
        // The in-memory setting is set to false regardless of whether the node already existed.
        GlobalZaoJia.gSet.UserDef.Basic.IsJssExpanded = false;
        DefaultXmlHelper1.save(false);
        DefaultXmlHelper1 = null;
        #region 更新版本
        // Stored only after the database and settings changes have completed.
        GlobalZaoJia.gSet.Version.SysUpdateVersion = 948;
        Settings.getInstance().SaveVersionInfo();
        #endregion
        return "";
      }
      catch (Exception ex)
      {
        // Error text is a prefix, then the exception message, then the shared suffix.
        return StringLookup.GetString(94538)+ ex.Message + StringLookup.GetString(68496);
      }
    }
    #endregion
  }
}
