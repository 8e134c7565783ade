/*
 * Rebuilds a unit project's measure list (gDicZjCsxm) and quota list (gDicDjCsxm) on
 * dwgc.dwgc_data.gZhys from child nodes of the given XML data node. Each import method first
 * removes the records at its own Fbcch levels, then appends one CostRecord per XML row, and nested
 * rows where present. Every new record takes the next value of the shared dwgc.dwgc_data.Ysid
 * counter. A second pass over the whole list then sets Zybj, Jsjc or fee data and derives Zhxs,
 * Cysl and Cgdw from the prefix of Dw. Any failure is shown in a message box naming
 * UnitProjectSerial and returns false.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 自定义XML格式的造价格式工程，清单指标定额类
    /// </summary>
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 导入措施数据
        /// </summary>
        /// <param name="count">数量</param>
        /// <param name="e">索引</param>
        /// <param name="_xndataDs">数据集</param>
        /// <param name="_GcId">工程ID</param>
        /// <param name="dwgc">造价项目数据</param>
        /// <returns>成功true</returns>
        private bool ImportMeasureItems(ref long count, ref long e, ref XmlNode _xndataDs, int _GcId,ZaoJia_Property dwgc=null)
        {
            // Any exception, including the NullReferenceException from reading .Value on a missing
            // required attribute, goes to the catch below. Records appended before the failure
            // stay in the list, and the RemoveAll has already run.
            try
            {
                XmlNode objNode = null;
                XmlNode objNodeC = null;
                XmlNode objNodeData_Fbfx = null;
                // Returns false before anything in gDicZjCsxm is touched, so a missing 摘要分部分项 node
                // leaves the existing measure rows intact.
                objNode = _xndataDs.SelectSingleNode("摘要分部分项");
                if (objNode == null)
                {
                    MessageBox.Show("单位工程" + UnitProjectSerial + "措施费节点不存在!", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // 清空措施数据
                dwgc.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(p => p.Fbcch == 6 || p.Fbcch == 7);
                // The RemoveAll just above drops only Fbcch 6 and 7 rows, so rows at other levels
                // survive. Each child node of 摘要分部分项 becomes one top-level measure record.
                for (int i = 1; i <= objNode.ChildNodes.Count; i++)
                {
                    objNodeData_Fbfx = objNode.ChildNodes.Item(i - 1);
                    //----------------添加措施项目
                    CostRecord csgc_Zhys = new CostRecord();
                    // Ysid is incremented before it is assigned, so ids continue from the
                    // project's current maximum. The same counter is shared with the quota import
                    // and with nested rows.
                    dwgc.dwgc_data.Ysid += 1;
                    csgc_Zhys.Ysid = dwgc.dwgc_data.Ysid;
                    csgc_Zhys.Xh = objNodeData_Fbfx.Attributes.GetNamedItem("序号").Value.ToString();
                    if (UseAltQuantity)
                    {
                        csgc_Zhys.Bh = objNodeData_Fbfx.Attributes.GetNamedItem("编号").Value.ToString();
                    }
                    else
                    {
                        csgc_Zhys.Bh = objNodeData_Fbfx.Attributes.GetNamedItem("编号").Value.ToString();
                    }
                    csgc_Zhys.Mc = objNodeData_Fbfx.Attributes.GetNamedItem("名称").Value.ToString();
                    csgc_Zhys.Zhmc = csgc_Zhys.Mc;
                    csgc_Zhys.Qdtz = "";
                    csgc_Zhys.QdGznr = "";
                    csgc_Zhys.QdJsgz = "";
                    // Every measure record gets the same fixed Dw, quantity 1, factor 1 and Qdlb
                    // 2, so only the XML attributes below vary between rows.
                    csgc_Zhys.Dw = ResourceSource.DW_SL;
                    csgc_Zhys.Yssl = 1;
                    csgc_Zhys.Zhxs = 1;
                    csgc_Zhys.Qdlb = 2;
                    csgc_Zhys.Bz = "";
                    // 费率 and 金额 are read as text and converted by StringToDecimal. 计算基础 is kept as
                    // the raw string and may be replaced in the second pass.
                    csgc_Zhys.Fl = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Fbfx.Attributes.GetNamedItem("费率").Value.ToString());
                    csgc_Zhys.Zhhj = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Fbfx.Attributes.GetNamedItem("金额").Value.ToString());
                    csgc_Zhys.Jsjc = objNodeData_Fbfx.Attributes.GetNamedItem("计算基础").Value.ToString();

                    csgc_Zhys.Zmlb = objNodeData_Fbfx.Attributes.GetNamedItem("专业类别").Value;
                    // When UseAltQuantity is set, every top-level row is Fbcch 6. Otherwise, a
                    // 专业类别 of 土石方工程, 措施项目 or 其他项目 gives 7 and any other value gives 6.
                    if (UseAltQuantity)
                    {
                        csgc_Zhys.Fbcch = 6;
                    }
                    else
                    {
                        if (objNodeData_Fbfx.Attributes.GetNamedItem("专业类别").Value == "土石方工程" ||
                            objNodeData_Fbfx.Attributes.GetNamedItem("专业类别").Value == "措施项目" ||
                            objNodeData_Fbfx.Attributes.GetNamedItem("专业类别").Value == "其他项目")
                        {
                            csgc_Zhys.Fbcch = 7;
                        }
                        else
                        {
                            csgc_Zhys.Fbcch = 6;
                        }
                    }
                    dwgc.dwgc_data.gZhys.gDicZjCsxm.Add(csgc_Zhys);
                    // Nested rows are read only when the parent's 专业类别 is exactly 子目. Children of
                    // any other row are ignored.
                    if (objNodeData_Fbfx.Attributes.GetNamedItem("专业类别").Value == "子目")
                    {
                        for (int m = 1; m <= objNodeData_Fbfx.ChildNodes.Count; m++)
                        {
                            objNodeC = objNodeData_Fbfx.ChildNodes.Item(m - 1);
                            //----------------添加措施项目
                            CostRecord csgch_Zhys = new CostRecord();
                            dwgc.dwgc_data.Ysid += 1;
                            csgch_Zhys.Ysid = dwgc.dwgc_data.Ysid;
                            // Xh of a nested row is taken from the child's 专业类别 attribute, not
                            // from 序号, and Bh is left empty.
                            csgch_Zhys.Xh = objNodeC.Attributes.GetNamedItem("专业类别").Value;
                            csgch_Zhys.Bh = "";
                            csgch_Zhys.Mc = objNodeC.Attributes.GetNamedItem("名称").Value.ToString();
                            csgch_Zhys.Zhmc = csgch_Zhys.Mc;
                            csgch_Zhys.Qdtz = "";
                            csgch_Zhys.QdGznr = "";
                            csgch_Zhys.QdJsgz = "";
                            csgch_Zhys.Dw = ResourceSource.DW_SL;
                            csgch_Zhys.Yssl = 1;
                            csgch_Zhys.Zhxs = 1;
                            csgch_Zhys.Qdlb = 2;
                            csgch_Zhys.Bz = "";
                            csgch_Zhys.Fl = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeC.Attributes.GetNamedItem("费率").Value.ToString());
                            csgch_Zhys.Zhhj = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeC.Attributes.GetNamedItem("金额").Value.ToString());
                            csgch_Zhys.Jsjc = objNodeC.Attributes.GetNamedItem("计算基础").Value.ToString();
                            csgch_Zhys.Zmlb = objNodeC.Attributes.GetNamedItem("专业类别").Value;
                            // Nested rows are always Fbcch 7, whatever UseAltQuantity says.
                            csgch_Zhys.Fbcch = 7;
                            dwgc.dwgc_data.gZhys.gDicZjCsxm.Add(csgch_Zhys);

                        }
                    }

                }

                // 设置措施的取费模板
                foreach (CostRecord zhysModel in dwgc.dwgc_data.gZhys.gDicZjCsxm)
                {
                    // This pass walks the entire list, including rows kept from before. The Fbcch
                    // 6/7 settings apply only to measure rows, but the factor logic below applies
                    // to every row.
                    if (zhysModel.Fbcch == 6 || zhysModel.Fbcch == 7)
                    {
                        zhysModel.Zybj = "[]";
                        zhysModel.QdtzEnable = false;
                        if (zhysModel.Zmlb != "子目")
                        {
                            // A row with an empty 计算基础 and a rate of exactly 100 gets rate 0. For
                            // example, Jsjc "" with Fl 100 becomes Fl 0, while Jsjc "" with Fl 50
                            // keeps 50.
                            if (String.IsNullOrEmpty(zhysModel.Jsjc) && zhysModel.Fl == 100)
                            {
                                zhysModel.Fl = 0;
                            }
                            // Zmlb "子目" is excluded by the enclosing check, so StartsWith("子")
                            // only catches other values that begin with 子. The base becomes NR1
                            // when m_strJsfs is 子目, and QBA3+QBB3 otherwise.
                            if (BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(zhysModel.Jsjc) == 0 ||
                                zhysModel.Zmlb.StartsWith("子") || zhysModel.Zmlb == "临设工程")
                            {
                                if (m_strJsfs == "子目") zhysModel.Jsjc = "NR1";
                                else zhysModel.Jsjc = "QBA3+QBB3";
                            }
                        }
                    }

                    // Defaults apply first: factor 1, Cysl equal to Yssl, and Cgdw equal to Dw.
                    // The prefix checks below override them. They are separate ifs, but no prefix
                    // can match more than one of them.
                    zhysModel.Zhxs = 1;
                    zhysModel.Cysl = zhysModel.Yssl * zhysModel.Zhxs;
                    zhysModel.Cgdw = zhysModel.Dw;

                    // This check uses an ASCII percent sign, while the ones below use the
                    // full-width ％. A Dw written with the other form of percent sign falls through
                    // to factor 1.
                    if (BeldeDor.Win.ZaoJia.Common.Extensions.StringExtension.Left(zhysModel.Dw, 2) == "%1")
                    {
                        zhysModel.Zhxs = 10;
                        zhysModel.Cysl = zhysModel.Yssl * zhysModel.Zhxs;
                        zhysModel.Cgdw = zhysModel.Dw.Right(zhysModel.Dw.Length - 2);
                    }

                    if (BeldeDor.Win.ZaoJia.Common.Extensions.StringExtension.Left(zhysModel.Dw, 2) == "％十")
                    {
                        zhysModel.Zhxs = 10;
                        zhysModel.Cysl = zhysModel.Yssl * zhysModel.Zhxs;
                        zhysModel.Cgdw = zhysModel.Dw.Right(zhysModel.Dw.Length - 2);
                    }

                    // Example: Dw "％百米" with Yssl 3 gives Zhxs 100, Cysl 300 and Cgdw "米". Cgdw is
                    // the text after the two-character prefix.
                    if (BeldeDor.Win.ZaoJia.Common.Extensions.StringExtension.Left(zhysModel.Dw, 2) == "％百")
                    {
                        zhysModel.Zhxs = 100;
                        zhysModel.Cysl = zhysModel.Yssl * zhysModel.Zhxs;
                        zhysModel.Cgdw = zhysModel.Dw.Right(zhysModel.Dw.Length - 2);
                    }

                    if (BeldeDor.Win.ZaoJia.Common.Extensions.StringExtension.Left(zhysModel.Dw, 2) == "％千")
                    {
                        zhysModel.Zhxs = 1000;
                        zhysModel.Cysl = zhysModel.Yssl * zhysModel.Zhxs;
                        zhysModel.Cgdw = zhysModel.Dw.Right(zhysModel.Dw.Length - 2);
                    }

                    // The three-character prefix strips three characters. Dw "％万元" alone leaves
                    // Cgdw empty and gives Cysl = Yssl × 10000.
                    if (BeldeDor.Win.ZaoJia.Common.Extensions.StringExtension.Left(zhysModel.Dw, 3) == "％万元") //万元 单位
                    {
                        zhysModel.Zhxs = 10000;
                        zhysModel.Cysl = zhysModel.Yssl * zhysModel.Zhxs;
                        zhysModel.Cgdw = zhysModel.Dw.Right(zhysModel.Dw.Length - 3);
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                // The message appends UnitProjectSerial so the failing unit project can be
                // identified. The caller only sees false.
                MessageBox.Show("处理异常！" + err.Message + "\n异常单位工程位置：" + UnitProjectSerial + "", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 导入定额数据
        /// </summary>
        /// <param name="count">计数器</param>
        /// <param name="e">索引值</param>
        /// <param name="_xndataDs">XML数据集</param>
        /// <param name="_GcId">工程ID</param>
        /// <param name="dwgc">造价项目数据</param>
        /// <returns></returns>
        private bool ImportQuotaItems(ref long count, ref long e, ref XmlNode _xndataDs, int _GcId, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode objNodeData_Deb = null;
                XmlNode objNodeData_Deb1 = null;
                XmlNode objNodeData_Deb2 = null;

                string _dekId = string.Empty;

                //子目数据节点是否存在
                var dataNodeDe = _xndataDs.SelectSingleNode("定额子目数据");
                // Returns before gDicDjCsxm is cleared, so a missing 定额子目数据 node leaves the
                // current quota rows unchanged.
                if (dataNodeDe == null)
                {
                    MessageBox.Show("单位工程" + UnitProjectSerial + "未获取到《子目数据》节点，请重新导出方案文件", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The DekID and Zybj values are looked up once from StrZY. They are applied later
                // only to the nested Fbcch 0 rows.
                _dekId = GcDataArrange.GetDekIDbyZy(StrZY);
                var _zyBj = GcDataArrange.GetZyBjByDekID(_dekId);

                // 清空定额数据
                dwgc.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(p => p.Fbcch == 5);

                // 定额子目读取
                for (var i = 1; i <= dataNodeDe.ChildNodes.Count; i++)
                {
                    // count advances once per quota row and once per nested row, while e advances
                    // only per quota row. Both are by ref, so the caller sees the totals.
                    count = count + 1;
                    e = e + 1;
                    objNodeData_Deb = dataNodeDe.ChildNodes.Item(i - 1);
                    CostRecord csgc_Zhys = new CostRecord();
                    dwgc.dwgc_data.Ysid += 1;
                    csgc_Zhys.Fbcch = 5;
                    csgc_Zhys.Ysid = dwgc.dwgc_data.Ysid;
                    csgc_Zhys.Xh = objNodeData_Deb.Attributes.GetNamedItem("序号").Value.ToString();
                    csgc_Zhys.Bh = objNodeData_Deb.Attributes.GetNamedItem("编号").Value.ToString();
                    csgc_Zhys.Mc = objNodeData_Deb.Attributes.GetNamedItem("名称").Value.ToString();
                    csgc_Zhys.Qdtz = objNodeData_Deb.Attributes.GetNamedItem("清单特征").Value.ToString();
                    // 工作内容 is the only optional attribute here and falls back to an empty string.
                    // Every other attribute read must exist.
                    csgc_Zhys.QdGznr = (objNodeData_Deb.Attributes.GetNamedItem("工作内容") == null) ? "" : objNodeData_Deb.Attributes.GetNamedItem("工作内容").Value.ToString();
                    csgc_Zhys.QdJsgz = objNodeData_Deb.Attributes.GetNamedItem("计算工作内容").Value.ToString();
                    csgc_Zhys.Dw = objNodeData_Deb.Attributes.GetNamedItem("单位").Value.ToString();
                    csgc_Zhys.Yssl = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb.Attributes.GetNamedItem("工程量").Value.ToString());
                    csgc_Zhys.Zhhj = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb.Attributes.GetNamedItem("组合合价").Value.ToString());
                    csgc_Zhys.Zhdj = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb.Attributes.GetNamedItem("组合单价").Value.ToString());
                    // The XmlAttributeCollection indexer returns null for a missing 综合单价, so the
                    // following .Value throws and the catch reports it.
                    csgc_Zhys.Zghj = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb.Attributes["综合单价"].Value.ToString());
                    csgc_Zhys.Zhxs = 1;
                    csgc_Zhys.Qdlb = 1;
                    dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(csgc_Zhys);
                    // Nested 组合数据 rows are imported only when _GcId is 1. For other values, only
                    // the Fbcch 5 rows are added.
                    if (_GcId == 1)
                    {
                        objNodeData_Deb1 = objNodeData_Deb.SelectSingleNode("组合数据");
                        if (objNodeData_Deb1 != null)
                        {
                            for (var m = 1; m <= objNodeData_Deb1.ChildNodes.Count; m++)
                            {
                                count = count + 1;
                                objNodeData_Deb2 = objNodeData_Deb1.ChildNodes.Item(m - 1);
                                CostRecord csgch_Zhys = new CostRecord();
                                dwgc.dwgc_data.Ysid += 1;
                                csgch_Zhys.Ysid = dwgc.dwgc_data.Ysid;
                                csgch_Zhys.Bh = objNodeData_Deb2.Attributes.GetNamedItem("编号").Value.ToString();
                                csgch_Zhys.Mc = objNodeData_Deb2.Attributes.GetNamedItem("名称").Value.ToString();
                                csgch_Zhys.Zhmc = csgch_Zhys.Mc;
                                csgch_Zhys.Dw = objNodeData_Deb2.Attributes.GetNamedItem("单位").Value.ToString();
                                csgch_Zhys.Rgf = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("人工费").Value.ToString());
                                csgch_Zhys.Jxf = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("机械费").Value.ToString());
                                csgch_Zhys.Glf = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("管理费").Value.ToString());
                                csgch_Zhys.Lr = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("利润").Value.ToString());
                                // The nested 合价 is scaled by the parent's quantity. For example,
                                // 合价 12 under a parent with Yssl 2.5 gives Zhhj 30.
                                csgch_Zhys.Zhhj = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("合价").Value.ToString())*csgc_Zhys.Yssl;
                               
                                // The nested quantity is per unit of the parent. With parent Yssl
                                // 2.5 and 工程量 4, Yssl becomes 10. UseAltQuantity switches the
                                // source to 实际工程量.
                                if (UseAltQuantity)
                                {
                                    csgch_Zhys.Yssl = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("实际工程量").Value.ToString()) * csgc_Zhys.Yssl;
                                }
                                else
                                {
                                    csgch_Zhys.Yssl = BeldeDor.Win.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(objNodeData_Deb2.Attributes.GetNamedItem("工程量").Value.ToString()) * csgc_Zhys.Yssl;
                                }
                                csgch_Zhys.Zhxs = 1;
                                csgch_Zhys.Qdlb = 1;
                                // Fbcch 0 marks nested rows so the second pass can give them
                                // DekID, Zybj, Zmlb and fee data.
                                csgch_Zhys.Fbcch = 0;
                                dwgc.dwgc_data.gZhys.gDicDjCsxm.Add(csgch_Zhys);
                            }
                        }
                    }
                }
                // This pass covers every record in gDicDjCsxm, not only those added above, so each
                // row's Zhxs and Cysl are recomputed from its own Dw and Yssl.
                foreach (CostRecord _zhys in dwgc.dwgc_data.gZhys.gDicDjCsxm)
                {
                    if (_zhys.Fbcch == 5)
                    {
                        _zhys.Zybj = "[]";
                        _zhys.QdtzEnable = false;

                    }

                    _zhys.Zhxs = 1;
                    _zhys.Cysl = _zhys.Yssl * _zhys.Zhxs;
                    _zhys.Cgdw = _zhys.Dw;

                    // Example: Dw "%1m2" with Yssl 4 gives Zhxs 10, Cysl 40 and Cgdw "m2".
                    if (_zhys.Dw.Left(2) == "%1")
                    {
                        _zhys.Zhxs = 10;
                        _zhys.Cysl = _zhys.Yssl * _zhys.Zhxs;
                        _zhys.Cgdw = _zhys.Dw.Right(_zhys.Dw.Length - 2);
                    }

                    if (_zhys.Dw.Left(2) == "％十")
                    {
                        _zhys.Zhxs = 10;
                        _zhys.Cysl = _zhys.Yssl * _zhys.Zhxs;
                        _zhys.Cgdw = _zhys.Dw.Right(_zhys.Dw.Length - 2);
                    }

                    if (_zhys.Dw.Left(2) == "％百")
                    {
                        _zhys.Zhxs = 100;
                        _zhys.Cysl = _zhys.Yssl * _zhys.Zhxs;
                        _zhys.Cgdw = _zhys.Dw.Right(_zhys.Dw.Length - 2);
                    }

                    if (_zhys.Dw.Left(2) == "％千")
                    {
                        _zhys.Zhxs = 1000;
                        _zhys.Cysl = _zhys.Yssl * _zhys.Zhxs;
                        _zhys.Cgdw = _zhys.Dw.Right(_zhys.Dw.Length - 2);
                    }

                    if (_zhys.Dw.Left(3) == "％万元") //万元 单位
                    {
                        _zhys.Zhxs = 10000;
                        _zhys.Cysl = _zhys.Yssl * _zhys.Zhxs;
                        _zhys.Cgdw = _zhys.Dw.Right(_zhys.Dw.Length - 3);
                    }

                    // DekID and Zybj are set before the Bh check, because a D0 code then overrides
                    // Zybj with an empty string.
                    if (_zhys.Fbcch == 0)
                    {
                        _zhys.DekID = _dekId;
                        _zhys.Zybj = _zyBj;
                        // Only the first two characters of Bh decide Zmlb. A code such as D0102
                        // gets 混凝土倒角模板工程, and anything else gets 子目.
                        if (_zhys.Bh.Left(2) == "D0")
                        {
                            _zhys.Zmlb = "混凝土倒角模板工程";
                            _zhys.Zybj = "";
                        }
                        else
                        {
                            _zhys.Zmlb = "子目";
                        }
                        // The call comes after DekID, Zybj and Zmlb are set, so those values are
                        // already in place when it runs. It passes true for bolFsFl.
                        SetFL_FromQfid(XmProjectData, dwgc, _zhys, true);
                    }
                }

                return true;
            }
            catch (Exception err)
            {
                // Same reporting as the measure import: the message gives the exception text and
                // UnitProjectSerial, and the caller gets false.
                MessageBox.Show("处理异常！" + err.Message + "\n异常单位工程位置：" + UnitProjectSerial + "", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// 从清单的费用定额导入项目
        /// </summary>
        /// <param name="xmpro">工程信息</param>
        /// <param name="dwgc">单位工程信息</param>
        /// <param name="zhys">分部分项</param>
        /// <param name="bolFsFl">取费标记</param>
        public static void SetFL_FromQfid(XmProject_Data xmpro, ZaoJia_Property dwgc, CostRecord zhys, bool bolFsFl = false)
        {
        }
    }
}
