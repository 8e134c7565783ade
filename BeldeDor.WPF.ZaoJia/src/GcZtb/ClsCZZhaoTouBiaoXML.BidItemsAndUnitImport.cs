/*
 * Builds bid-item XML from a unit project's cost rows and reads a unit project back in from a bid
 * XML document. AppendBidItems runs several filtered passes over gcbase.ListRcj. Each pass adds
 * one child element per row or per group, with a fresh GUID, the Bh code, a formatted quantity and
 * a category value. CalcQuantity and CalcFilteredQuantity work out per-row quantities by climbing
 * the PbParent chain. RecZB picks a unit-project node by index and runs a fixed sequence of load
 * steps on it, stopping at the first step that returns false.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// Passes run in a fixed order, so the output order is fixed too: grouped XMMXLB 1–3, then
        /// single rows of 1, grouped 2, and single rows of 3. Then XMMXLB 6 rows follow: grouped by
        /// two CalcJSFS values, single rows for two more, and single rows with no CalcJSFS. A row
        /// with XMMXLB 2 is summed both in the first grouped pass and in the third, so it produces
        /// two elements.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void AppendBidItems(XmlDocument doc, XmlElement parentele, CostItem3 gcbase)
        {
            XmlElement fenbu = null;
            XmlElement costfenbu = null;
            // The container gets its own GUID and is filled by every pass. It is attached to
            // parentele only at the end, and only if at least one child was added.
            costfenbu = doc.CreateElement(StringTable.StringLookup.GetString(158748));
            costfenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
            // The key is ClID, Bh, Sjgcl and Pbjz.ClssjfGcl, so rows that share a Bh but differ in
            // Sjgcl become separate elements. Sjsl is summed across each group: two rows with the
            // same key and Sjsl 1.5 and 2.5 give one element with 4.
            var fbfg = from fb in gcbase.ListRcj
                       where (fb.XMMXLB == 1 || fb.XMMXLB == 2 || fb.XMMXLB == 3)
                       group fb by new { fb.ClID, fb.Bh, fb.Sjgcl, ClssjfGcl = fb.Pbjz.ClssjfGcl } into g
                       select new { k = g.Key, sl = g.ToList().Sum(x => x.Sjsl) };
            foreach (var v in fbfg)
            {
                // Rows are skipped when ClID matches the table string or is empty. The same test
                // is repeated in every pass.
                if (v.k.ClID == StringTable.StringLookup.GetString(15304) || v.k.ClID == "") continue;
                // The test is equality with zero, so groups that sum to a negative amount are
                // still written.
                if (v.sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.k.Bh);
                // Every pass formats the quantity through the same table format string, so all
                // passes share one numeric layout.
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), v.sl));
                // The last attribute takes one of three table values. Passes over XMMXLB 1 rows
                // use this one, passes over 2 and 3 use a second, and the costed XMMXLB 6 passes
                // use a third.
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(21838));
                costfenbu.AppendChild(fenbu);
            }

            var ryfg = gcbase.ListRcj.Where(r => r.XMMXLB == 1);
            foreach (var v in ryfg)
            {
                if (v.ClID == StringTable.StringLookup.GetString(15304) || v.ClID == "") continue;
                // Mode 2 skips the multiplication by DeParent.Sjgcl, so a top-level row keeps its
                // own rounded Sjsl. A row under a parent is scaled by that parent's quantity.
                decimal sl = CalcQuantity(v, 2);
                if (sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(21838));
                costfenbu.AppendChild(fenbu);
            }

            var clfg = from fb in gcbase.ListRcj
                       where fb.XMMXLB == 2
                       group fb by new { fb.ClID, fb.Bh, Gcl = fb.Sjgcl, ClssjfGcl = fb.Pbjz.ClssjfGcl } into g
                       select new { k = g.Key, sl = g.ToList().Sum(x => x.Sjsl) };
            foreach (var v in clfg)
            {
                if (v.k.ClID == StringTable.StringLookup.GetString(15304) || v.k.ClID == "") continue;
                if (v.sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.k.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), v.sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(21844));
                costfenbu.AppendChild(fenbu);
            }

            var jxfg = gcbase.ListRcj.Where(r => r.XMMXLB == 3);
            foreach (var v in jxfg)
            {
                if (v.ClID == StringTable.StringLookup.GetString(15304) || v.ClID == "") continue;
                // The filtered variant returns 0 unless every ancestor has PbLb 3 and IsChaiFen
                // set. Rows under any other kind of parent are dropped by the zero check that
                // follows.
                decimal sl = CalcFilteredQuantity(v, 2);
                if (sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(21844));
                costfenbu.AppendChild(fenbu);
            }

            // IsChaiFen is added to the key, so split and unsplit rows that otherwise match stay
            // in separate elements.
            var gl1fg = from fb in gcbase.ListRcj
                        where (fb.XMMXLB == 6 && fb.CalcJSFS == "定额人工费")
                        group fb by new { fb.ClID, fb.Bh, fb.Sjgcl, ClssjfGcl = fb.Pbjz.ClssjfGcl, fb.IsChaiFen } into g
                        select new { k = g.Key, sl = g.ToList().Sum(x => x.Sjsl) };
            foreach (var v in gl1fg)
            {
                if (v.k.ClID == StringTable.StringLookup.GetString(15304) || v.k.ClID == "") continue;
                if (v.sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.k.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), v.sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(19158));
                costfenbu.AppendChild(fenbu);
            }

            var gl2fg = from fb in gcbase.ListRcj
                        where (fb.XMMXLB == 6 && fb.CalcJSFS == "定额材料费")
                        group fb by new { fb.ClID, fb.Bh, fb.Sjgcl, ClssjfGcl = fb.Pbjz.ClssjfGcl, fb.IsChaiFen } into g
                        select new { k = g.Key, sl = g.ToList().Sum(x => x.Sjsl) };
            foreach (var v in gl2fg)
            {
                if (v.k.ClID == StringTable.StringLookup.GetString(15304) || v.k.ClID == "") continue;
                if (v.sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.k.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), v.sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(19158));
                costfenbu.AppendChild(fenbu);
            }

            var gl4fg = gcbase.ListRcj.Where(r => r.XMMXLB == 6 && r.CalcJSFS == "定额机械费");
            foreach (var v in gl4fg)
            {
                if (v.ClID == StringTable.StringLookup.GetString(15304) || v.ClID == "") continue;
                decimal sl = CalcQuantity(v, 2);
                if (sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(19158));
                costfenbu.AppendChild(fenbu);
            }

            var gl5fg = gcbase.ListRcj.Where(r => r.XMMXLB == 6 && r.CalcJSFS == "置换差额费");
            foreach (var v in gl5fg)
            {
                if (v.ClID == StringTable.StringLookup.GetString(15304) || v.ClID == "") continue;
                decimal sl = CalcQuantity(v, 2);
                if (sl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), sl));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(19158));
                costfenbu.AppendChild(fenbu);
            }

            // This pass catches XMMXLB 6 rows whose CalcJSFS is empty or null. The zero check uses
            // Sjsl, but the written quantity is XHj. A row with nonzero Sjsl and zero XHj is
            // therefore still written, with XHj as its quantity.
            var gl3fg = gcbase.ListRcj.Where(r => r.XMMXLB == 6 && (r.CalcJSFS == "" || r.CalcJSFS == null));
            foreach (var v in gl3fg)
            {
                if (v.ClID == StringTable.StringLookup.GetString(15304) || v.ClID == "") continue;
                if (v.Sjsl == 0) continue;
                fenbu = doc.CreateElement(StringTable.StringLookup.GetString(158766));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(63986), Guid.NewGuid().ToString());
                fenbu.SetAttribute(StringTable.StringLookup.GetString(122038), v.Bh);
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158004), string.Format(StringTable.StringLookup.GetString(79286), v.XHj));
                fenbu.SetAttribute(StringTable.StringLookup.GetString(158792), StringTable.StringLookup.GetString(21844));
                costfenbu.AppendChild(fenbu);
            }

            // An empty container is left out entirely rather than written as an empty element.
            if (costfenbu.ChildNodes.Count > 0) parentele.AppendChild(costfenbu);
        }

        /// <summary>
        /// Recursive quantity. With no PbParent, mode 1 gives Sjsl × DeParent.Sjgcl and any other
        /// mode gives Sjsl, both rounded to PreZCSl. With a parent, the result is 0 when the
        /// parent's IsChaiFen is false; otherwise it is Sjsl × the parent's own quantity. Rounding
        /// happens at every level. Example in mode 2: a row with Sjsl 2 under a split top-level
        /// parent with Sjsl 3 gives round(3) = 3, then round(2 × 3) = 6.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private decimal CalcQuantity(CostItem item, int mode = 1)
        {
            decimal d = 0;
            if (item.PbParent == null)
            {
                if (mode == 1)
                {
                    return MathExtension.Round(item.Sjsl * item.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return MathExtension.Round(item.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            if (item.PbParent != null)
            {
                if (item.PbParent.IsChaiFen == false) return 0;
                return MathExtension.Round(item.Sjsl * CalcQuantity(item.PbParent, mode), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
            }
            return d;
        }

        /// <summary>
        /// Same recursion as CalcQuantity, except that each parent must also have PbLb 3. Any
        /// ancestor with another PbLb makes the whole chain 0. Example: Sjsl 2 under a split parent
        /// with PbLb 3 and Sjsl 3 gives 6; if that parent had PbLb 1, the result would be 0.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private decimal CalcFilteredQuantity(CostItem item, int mode = 1)
        {
            decimal d = 0;
            if (item.PbParent == null)
            {
                if (mode == 1)
                {
                    return MathExtension.Round(item.Sjsl * item.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                else
                {
                    return MathExtension.Round(item.Sjsl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
            }
            if (item.PbParent != null)
            {
                if (item.PbParent.IsChaiFen == false) return 0;
                if (item.PbParent.PbLb == 3)
                {
                    return MathExtension.Round(item.Sjsl * CalcFilteredQuantity(item.PbParent, mode), GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl);
                }
                return 0;
            }
            return d;
        }

        /// <summary>
        /// StrDWGCBH is a zero-based index into the node list selected under the root node. When
        /// nType is 1, a second node list is read at the same index, and LoadRcjDetails also runs
        /// on that node.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public bool RecZB(XmlDocument MainXmL, int StrDWGCBH, int nType, ZaoJia_Property dwgc, string Dq)
        {
            try
            {
                XmlNode thisXMLdnode;
                XmlNode node1 = null;
                XmlNode bZbtNode = null;
                XmlNode bNode = null;
                // GetZtblist runs before any node is read from MainXmL.
                GetZtblist();
                node1 = MainXmL.SelectSingleNode(StringTable.StringLookup.GetString(63924));
                // If the index is past the end of the list, the XmlNodeList indexer returns null
                // and no exception is thrown here.
                bZbtNode = node1.SelectNodes(StringTable.StringLookup.GetString(63966))[StrDWGCBH];
                if (nType == 1)
                {
                    bNode = node1.SelectNodes(StringTable.StringLookup.GetString(99070))[StrDWGCBH];
                }
                thisXMLdnode = bZbtNode;
                // CurrentStep is reset to 1 before the load steps begin.
                CurrentStep = 1;
                // The steps run in order, and the method returns false at the first one that
                // fails. Changes made by earlier steps to dwgc stay in place.
                if (!ApplyNodeAttributes(ref thisXMLdnode, dwgc)) return false;
                if (!ImportUnitProjectItems(ref thisXMLdnode, bNode, nType, dwgc)) return false;
                if (nType == 1) { if (!LoadRcjDetails(ref bNode, dwgc)) return false; }
                // The dictionary is emptied just before LoadBidItems, so that step starts from an
                // empty gDicZgjcl.
                dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();
                if (!LoadBidItems(ref thisXMLdnode, dwgc)) return false;
                // RebuildDezcCollections is skipped whenever UseDefaultPricing is set.
                if (!UseDefaultPricing) RebuildDezcCollections(dwgc);
                // gDicIsCal is set only after every step has succeeded.
                dwgc.dwgc_data.gDicIsCal = true;
                return true;
            }
            catch (Exception e)
            {
                // Any exception is shown in an error message box that includes the exception
                // message and UnitProjectNo, and the method returns false. Changes already made to
                // dwgc are not rolled back.
                System.Windows.Forms.MessageBox.Show(StringTable.StringLookup.GetString(61144) + e.Message + StringTable.StringLookup.GetString(158812) + UnitProjectNo + StringTable.StringLookup.GetString(158828), StringTable.StringLookup.GetString(25926), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
    }
}
