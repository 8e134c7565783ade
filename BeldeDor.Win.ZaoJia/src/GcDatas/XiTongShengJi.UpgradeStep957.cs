/*
 * Upgrades the installed data to system version 957 and returns an empty string on success or an
 * error text otherwise. It first edits attributes in one XML file, then copies a SQLite database
 * under the root directory and runs statements built from that copy's rows against the database of
 * one selected DeList entry. It then applies a shared database upgrade and three fixed statements
 * to every DeList database with the 2019 export type. Next it inserts a new element into a
 * settings XML file and copies node children from a second XML file into a dictionary XML file,
 * reloading the matching in-memory settings after each save. The new version is written only at
 * the very end.
 */
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Data;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        /// <summary>
        /// An early return or a caught exception leaves SysUpdateVersion unchanged. Files already
        /// saved by earlier stages stay as written, because each stage saves its own file as soon
        /// as it finishes.
        /// </summary>
        private string UpgradeTo957()
        {
            try
            {
                // Every stage in this method builds its file paths from DirHelper.DataDir, except
                // the database backup copy.
                string mXmlPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(79494));
                XmlHelper mXmlHelper = new XmlHelper(mXmlPath, false);

                // Each of these six blocks sets the same attribute name on a different node. A
                // node that is missing is skipped without error, so a file that lacks some of them
                // still upgrades. The last three nodes all receive the same value.
                XmlElement mXmlEui = mXmlHelper.GetNode(StringTable.StringLookup.GetString(120492)) as XmlElement;
                if (mXmlEui != null)
                {
                    mXmlEui.SetAttribute(StringTable.StringLookup.GetString(120640), StringTable.StringLookup.GetString(120656));
                }

                mXmlEui = mXmlHelper.GetNode(StringTable.StringLookup.GetString(120918)) as XmlElement;
                if (mXmlEui != null)
                {
                    mXmlEui.SetAttribute(StringTable.StringLookup.GetString(120640), StringTable.StringLookup.GetString(121074));
                }

                mXmlEui = mXmlHelper.GetNode(StringTable.StringLookup.GetString(121418)) as XmlElement;
                if (mXmlEui != null)
                {
                    mXmlEui.SetAttribute(StringTable.StringLookup.GetString(120640), StringTable.StringLookup.GetString(121560));
                }

                mXmlEui = mXmlHelper.GetNode(StringTable.StringLookup.GetString(121620)) as XmlElement;
                if (mXmlEui != null)
                {
                    mXmlEui.SetAttribute(StringTable.StringLookup.GetString(120640), StringTable.StringLookup.GetString(121770));
                }

                mXmlEui = mXmlHelper.GetNode(StringTable.StringLookup.GetString(121836)) as XmlElement;
                if (mXmlEui != null)
                {
                    mXmlEui.SetAttribute(StringTable.StringLookup.GetString(120640), StringTable.StringLookup.GetString(121770));
                }

                mXmlEui = mXmlHelper.GetNode(StringTable.StringLookup.GetString(121990)) as XmlElement;
                if (mXmlEui != null)
                {
                    mXmlEui.SetAttribute(StringTable.StringLookup.GetString(120640), StringTable.StringLookup.GetString(121770));
                }

                // The file is saved once, after all six edits.
                mXmlHelper.save(false);
                mXmlHelper = null;

                // This helper's connection string stays empty unless the database file below
                // exists. If the file is missing, the whole attach-and-transfer stage is skipped
                // and the method goes on to the 2019 stage.
                DBHelper mDBEui01 = new DBHelper("", DBHelper.ProviderType.SQLite);
                string mPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(122140));
                if (File.Exists(mPath))
                {
                    // The stage works on a copy rather than the original file. The GUID makes the
                    // name unique on each run, and overwrite is allowed. Reassigning mPath points
                    // every later statement on mDBEui01 at the copy.
                    string backPath = DirHelper.RootDir + StringTable.StringLookup.GetString(5208) + Guid.NewGuid().ToString() + StringTable.StringLookup.GetString(68510);
                    File.Copy(mPath, backPath, true);
                    mPath = backPath;
                    mDBEui01.ConnectionString = StringTable.StringLookup.GetString(68520) + mPath;
                    mDBEui01.OpenConn();
                    List<string> mSqlList = new List<string>();

                    DBHelper mDbhDeData = new DBHelper("", DBHelper.ProviderType.SQLite);
                    // Only the first DeList entry matching both keys is used. With no match,
                    // nothing is executed in this stage.
                    DeList deEntity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(d => d.DeKey == CSM.GetCnMsg(0x01355D6C) && d.DeGroupKey == CSM.GetCnMsg(0x01355D94));
                    if (deEntity != null)
                    {
                        // DeFilePath is joined to the lookup prefix by plain concatenation, so it
                        // forms a single path segment together with the prefix.
                        mPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + deEntity.DeFilePath);
                        mDbhDeData.ConnectionString = StringTable.StringLookup.GetString(68520) + mPath;
                        mDbhDeData.OpenConn();

                        mSqlList.Clear();
                        // This takes the trimmed text after the first occurrence of the lookup
                        // separator in the connection string. For example, with the separator at
                        // index 4 in a 20-character string, Substring(5, 15) returns the last 15
                        // characters. If the separator is absent, IndexOf returns -1 and the whole
                        // string is taken. The extracted text is wrapped in two lookup strings to
                        // form a statement that runs on the copy.
                        int mRe = mDbhDeData.ConnectionString.IndexOf(StringTable.StringLookup.GetString(20072));
                        string mRe01 = StringTable.StringLookup.GetString(68932) + mDbhDeData.ConnectionString.Substring(mRe + 1, mDbhDeData.ConnectionString.Length - mRe - 1).Trim() + StringTable.StringLookup.GetString(68970);
                        mDBEui01.ExecuteNonQuery(mRe01);

                        // This statement runs alone in its own transaction. The list is then
                        // cleared so that only the statements built below go into the final batch.
                        mRe01 = StringTable.StringLookup.GetString(76590);
                        mSqlList.Add(mRe01);
                        mDBEui01.Execute_Trans_SQLite(mSqlList);
                        mSqlList.Clear();

                        // Each row's column value is split on ';', and empty pieces are skipped.
                        // The statements built here and in the second query come from the copy's
                        // rows but are executed against the DeData database.
                        DataTable dataTable50TransTableList = mDBEui01.ExecuteDataTable(StringTable.StringLookup.GetString(122186));
                        if (dataTable50TransTableList.Rows.Count > 0)
                        {
                            foreach (DataRow drDelist in dataTable50TransTableList.Rows)
                            {
                                string mDeTable = drDelist[StringTable.StringLookup.GetString(122240)].ToString();
                                if (!string.IsNullOrEmpty(mDeTable))
                                {
                                    foreach (string sTables in mDeTable.Split(';'))
                                    {
                                        if (string.IsNullOrEmpty(sTables))
                                        {
                                            continue;
                                        }

                                        // A piece containing the range marker is split on '~',
                                        // with blank parts dropped. Unless exactly two parts
                                        // remain, the piece produces nothing.
                                        if (sTables.Contains(StringTable.StringLookup.GetString(66578)))
                                        {
                                            List<string> ts_Format = sTables.Split('~').Where(d => !string.IsNullOrEmpty(d.Trim())).ToList();
                                            if (ts_Format.Count == 2)
                                            {
                                                // Each part is split on '-': the text before the
                                                // first '-' of the start part is the prefix, and the
                                                // numbers come from the text after the first '-'.
                                                // For example, "T-3~T-5" produces three statements,
                                                // for T, separator, 3 through 5. A part with no '-'
                                                // throws IndexOutOfRangeException, which the outer
                                                // catch turns into the returned message.
                                                int ts_L_Format = MathExtension.StringToInt(ts_Format[0].Split('-')[1]);
                                                for (; ts_L_Format <= MathExtension.StringToInt(ts_Format[1].Split('-')[1]); ts_L_Format++)
                                                {
                                                    // The same row column is inserted twice into each
                                                    // statement, once for each of its two slots.
                                                    mSqlList.Add(StringTable.StringLookup.GetString(115530) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(115658) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(115702) + ts_Format[0].Split('-')[0] + StringTable.StringLookup.GetString(20060) + ts_L_Format.ToString() + StringTable.StringLookup.GetString(67798));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A piece without the range marker is inserted into
                                            // the statement as it stands.
                                            mSqlList.Add(StringTable.StringLookup.GetString(115530) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(115658) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(115702) + sTables + StringTable.StringLookup.GetString(67798));
                                        }
                                    }
                                }
                            }
                        }

                        // For each row of the second query, one statement built from another
                        // column comes first. After it come two statements for each table name, or
                        // for each number in a range, using the same splitting rules as above.
                        dataTable50TransTableList = mDBEui01.ExecuteDataTable(StringTable.StringLookup.GetString(122252));
                        if (dataTable50TransTableList.Rows.Count > 0)
                        {
                            foreach (DataRow drDelist in dataTable50TransTableList.Rows)
                            {
                                mSqlList.Add(StringTable.StringLookup.GetString(122314) + drDelist[StringTable.StringLookup.GetString(122390)] + StringTable.StringLookup.GetString(67798));
                                string mDeTable = drDelist[StringTable.StringLookup.GetString(122240)].ToString();
                                if (!string.IsNullOrEmpty(mDeTable))
                                {
                                    foreach (string sTables in mDeTable.Split(';'))
                                    {
                                        if (string.IsNullOrEmpty(sTables))
                                        {
                                            continue;
                                        }

                                        if (sTables.Contains(StringTable.StringLookup.GetString(66578)))
                                        {
                                            List<string> ts_Format = sTables.Split('~').Where(d => !string.IsNullOrEmpty(d.Trim())).ToList();
                                            if (ts_Format.Count == 2)
                                            {
                                                int ts_L_Format = MathExtension.StringToInt(ts_Format[0].Split('-')[1]);
                                                for (; ts_L_Format <= MathExtension.StringToInt(ts_Format[1].Split('-')[1]); ts_L_Format++)
                                                {
                                                    // The two statements for each range number are added
                                                    // in a fixed order, the first lookup before the
                                                    // second.
                                                    mSqlList.Add(StringTable.StringLookup.GetString(122402) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(122492) + ts_Format[0].Split('-')[0] + StringTable.StringLookup.GetString(20060) + ts_L_Format.ToString() + StringTable.StringLookup.GetString(67798));
                                                    mSqlList.Add(StringTable.StringLookup.GetString(122532) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(122492) + ts_Format[0].Split('-')[0] + StringTable.StringLookup.GetString(20060) + ts_L_Format.ToString() + StringTable.StringLookup.GetString(67798));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            mSqlList.Add(StringTable.StringLookup.GetString(122620) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(122712) + sTables + StringTable.StringLookup.GetString(67798));
                                            mSqlList.Add(StringTable.StringLookup.GetString(122754) + drDelist[StringTable.StringLookup.GetString(115646)] + StringTable.StringLookup.GetString(122712) + sTables + StringTable.StringLookup.GetString(67798));
                                        }
                                    }
                                }
                            }
                        }

                        // These five fixed statements are appended last, so they follow every
                        // per-row statement in the same batch.
                        mSqlList.Add(StringTable.StringLookup.GetString(122844));
                        mSqlList.Add(StringTable.StringLookup.GetString(123066));
                        mSqlList.Add(StringTable.StringLookup.GetString(123242));
                        mSqlList.Add(StringTable.StringLookup.GetString(123394));
                        mSqlList.Add(StringTable.StringLookup.GetString(123652));

                        // The whole list goes to the DeData database in one call. Afterwards a
                        // final statement runs on the copy, and both connections are closed.
                        mDbhDeData.Execute_Trans_SQLite(mSqlList);
                        mDBEui01.ExecuteNonQuery(StringTable.StringLookup.GetString(78814));

                        mDBEui01.CloseConn();
                        mDbhDeData.CloseConn();
                    }
                }

                // The list is passed empty, so only UpgradeDatabase's own work and flags apply.
                // Any non-empty result is returned immediately, which skips every later stage and
                // the version update.
                List<string> mSqlListData2019 = new List<string>();
                string mPathData2019 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(78880) + StringTable.StringLookup.GetString(123910));
                mSqlListData2019.Clear();
                string mResult2019 = UpgradeDatabase(mPathData2019, mSqlListData2019, StringTable.StringLookup.GetString(79444), StringTable.StringLookup.GetString(123956), false, true, false, false);
                if (mResult2019 != "")
                {
                    return mResult2019;
                }
                // Entries are matched by comparing DeExportType with the enum member's name as
                // returned by ToString.
                foreach (var mDeEntity in GlobalZaoJia.gSet.DeData.DeList.Where(d => d.DeExportType == Caption.ExportExcelType导出Excel类型2019.ToString()))
                {
                    List<string> mSqlList2019 = new List<string>();
                    // A new helper and a new statement list are created for each entry, so
                    // statements never carry over between databases.
                    DBHelper mDBEui2019 = new DBHelper("", DBHelper.ProviderType.SQLite);
                    if (mDeEntity != null)
                    {
                        string dePath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(68548) + mDeEntity.DeFilePath);
                        // An entry whose database file does not exist is skipped without error.
                        if (File.Exists(dePath))
                        {
                            mDBEui2019.ConnectionString = StringTable.StringLookup.GetString(68520) + dePath;
                            mDBEui2019.OpenConn();
                            // The same three statements are applied to each matching database in a
                            // single call.
                            mSqlList2019.Add(StringTable.StringLookup.GetString(123966));
                            mSqlList2019.Add(StringTable.StringLookup.GetString(124362));
                            mSqlList2019.Add(StringTable.StringLookup.GetString(124746));

                            mDBEui2019.Execute_Trans_SQLite(mSqlList2019);
                            mDBEui2019.CloseConn();
                        }
                    }
                }

                string mSetPath = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(125142));
                XmlHelper mSetXmlHelper = new XmlHelper(mSetPath, false);
                // The new element gets four attributes, and two of them share the same lookup
                // value. It is inserted into mSetNodeRow directly after the reference node found
                // below.
                XmlElement mSetNodeRow = mSetXmlHelper.GetNode(StringTable.StringLookup.GetString(125172)) as XmlElement;
                XmlElement mSetNode = mSetXmlHelper.doc.CreateElement(StringTable.StringLookup.GetString(125210));
                mSetNode.SetAttribute(StringTable.StringLookup.GetString(125228), StringTable.StringLookup.GetString(125244));
                mSetNode.SetAttribute(StringTable.StringLookup.GetString(125258), StringTable.StringLookup.GetString(1404));
                mSetNode.SetAttribute(StringTable.StringLookup.GetString(125272), StringTable.StringLookup.GetString(1404));
                mSetNode.SetAttribute(StringTable.StringLookup.GetString(8502), StringTable.StringLookup.GetString(5016));
                XmlElement mSetNodeRowList = mSetXmlHelper.GetNode(StringTable.StringLookup.GetString(125286)) as XmlElement;

                // When the reference node is missing, nothing is inserted but the file is still
                // saved. InsertAfter throws ArgumentException if the reference node is not a child
                // of mSetNodeRow, and a null mSetNodeRow throws NullReferenceException. The outer
                // catch reports both. No check for an existing element is made, so each run
                // inserts another one.
                if (mSetNodeRowList != null)
                {
                    mSetNodeRow.InsertAfter(mSetNode, mSetNodeRowList);
                }

                mSetXmlHelper.save(false);
                mSetXmlHelper = null;

                // Reloads the UI settings from the file that was just saved.
                Settings.getInstance().GetUIInfo();

                string mXmlPathDBDic = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(85892));
                XmlHelper mXmlHelperDBDic = new XmlHelper(mXmlPathDBDic, false);

                // The second file serves only as a source. It is read here and never saved.
                string mXmlPath02 = Path.Combine(DirHelper.DataDir, StringTable.StringLookup.GetString(125384));
                XmlHelper mXmlHelper02 = new XmlHelper(mXmlPath02, false);

                XmlElement mXmlEuiNodeRow = mXmlHelperDBDic.GetNode(StringTable.StringLookup.GetString(86364)) as XmlElement;
                XmlElement mXmlNodeRow02 = mXmlHelper02.GetNode(StringTable.StringLookup.GetString(86476)) as XmlElement;
                // The same XPath selects the children under both source nodes. If a node lookup
                // returns null, the resulting NullReferenceException is caught by the outer
                // handler.
                XmlNodeList mXmlList02 = mXmlNodeRow02.SelectNodes(StringTable.StringLookup.GetString(86504));
                foreach (XmlNode mXmlNode02 in mXmlList02
)
                {
                    // ImportNode with deep set to true is needed because the source node belongs
                    // to another XmlDocument. Appending it without importing would throw
                    // ArgumentException, and the deep copy brings along all descendants.
                    XmlNode mXmlNodeList02 = mXmlEuiNodeRow.OwnerDocument.ImportNode(mXmlNode02, true);
                    mXmlEuiNodeRow.AppendChild(mXmlNodeList02);
                }

                // The second target and source pair is handled the same way, under different node
                // paths.
                mXmlEuiNodeRow = mXmlHelperDBDic.GetNode(StringTable.StringLookup.GetString(86004)) as XmlElement;
                mXmlNodeRow02 = mXmlHelper02.GetNode(StringTable.StringLookup.GetString(86520)) as XmlElement;
                mXmlList02 = mXmlNodeRow02.SelectNodes(StringTable.StringLookup.GetString(86504));
                foreach (XmlNode mXmlNode02 in mXmlList02)
                {
                    XmlNode mXmlNodeList02 = mXmlEuiNodeRow.OwnerDocument.ImportNode(mXmlNode02, true);
                    mXmlEuiNodeRow.AppendChild(mXmlNodeList02);
                }

                // Only the dictionary file is saved. Its reload follows once the helper is
                // released.
                mXmlHelperDBDic.save(false);
                mXmlHelperDBDic = null;

                Settings.getInstance().GetDEDataFLInfo();

                // The version is set and persisted last, so an earlier failure never records 957.
                GlobalZaoJia.gSet.Version.SysUpdateVersion = 957;
                Settings.getInstance().SaveVersionInfo();

                return "";
            }
            catch (Exception ex)
            {
                // The exception message is wrapped between two lookup strings. A non-empty return
                // value is how the caller sees the failure.
                return StringTable.StringLookup.GetString(125452) + ex.Message + StringTable.StringLookup.GetString(68496);
            }
        }
    }
}
