/*
 * Builds two report data sets from a project's summary data without editing the summary rows
 * themselves. GetRcjhzList copies each resource summary row into a new, numbered row and blanks
 * its prices when zeroAmounts is set. GetJxcList turns each machine-cost row into a detail row
 * whose fees are quantity times unit price. It gathers those rows under a single JxcalList that
 * also carries an adjustment rate and the unit-price labels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using StringTable;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : DataAccess.IReportBuilder<PrintData>
    {
        private List<RcjRecord> GetRcjhzList(ZaoJia_Property property, RptGcInfo gcInfo, ReportModel reportModel)
        {            
            List<RcjRecord> newRcj = new List<RcjRecord>();
            int i = 1;
            foreach (RcjRecord rcj in property.dwgc_data.gGchz.gDicRcjHz)
            {                
                // A fresh row per source entry, so the price blanking below never reaches the
                // summary collection.
                RcjRecord info = new RcjRecord();
                info.Bh = rcj.Bh;
                info.Mc = rcj.Mc;
                info.Dw = rcj.Dw;
                info.Dej = rcj.Dej;
                info.Xxj = rcj.Xxj;
                info.Sl = rcj.Sl;
                info.Bz = rcj.Bz;
                info.Xxj = rcj.Xxj;
                info.XHj = rcj.XHj;
                newRcj.Add(info);
                // Numbering is 1-based in source order. Setting it after Add still lands in the
                // list because the row is a reference.
                info.Sjxh = i;
                i++;
            }
            // When zeroAmounts is set, the copied rows keep their quantities and numbering but
            // show no prices. The source summary rows are left untouched.
            if (zeroAmounts)
            {
                foreach (RcjRecord info in newRcj)
                {
                    info.Dej = 0;
                    info.Xxj = 0;
                    info.XHj = 0;
                }
            }
            return newRcj;
        }

        private List<JxcalList> GetJxcList(ZaoJia_Property property, RptGcInfo gcInfo, ReportModel reportModel)
        {
            // Only a notice: the method carries on whenever any summary row's Gclx is not the
            // literal 材料.
            if (property.dwgc_data.gGchz.gDicRcjHz.Any(x => x.Gclx != "材料"))
            {
                ShowReportMessage(StringLookup.GetString(154096), StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }

            List<JxcalList> Reportlst = new List<JxcalList>();
            var item = property.dwgc_data.gGchz.gDicJxysj;
            int i = 1;            
            // One container holds every machine row plus shared data, so the report always gets
            // exactly one JxcalList.
            JxcalList jxcjsj = new JxcalList();
            // The adjustment rate read from the project settings. It is applied to each row's Bbhj
            // below.
            jxcjsj.Tzxx = property.GetValue(StringLookup.GetString(23758), StringLookup.GetString(139004)).StringToDecimal();
            foreach (var items in item)
            {                
                Jxxx jxc = new Jxxx();
                jxc.Xh = i.ToString();
                jxc.Mc = items.Mc;
                jxc.Bh = items.Bh;
                jxc.Dw = items.Dw;
                jxc.Tbdj = items.Ysj;
                // Both += operate on a new Jxxx, so they act as plain assignments. With Bbhj 200
                // and Tzxx 0.1, Tzz becomes 20.
                jxc.Bbfy += items.Bbhj;
                jxc.Tzz += items.Bbhj * jxcjsj.Tzxx;
                jxc.Jxgsl = items.Jxg;
                // Each fee is quantity times unit price, e.g. 3 units at 50 gives 150. The same
                // pattern repeats for every resource below.
                jxc.Jxg = items.Jxg * items.JxgXxj;
                // Each label is overwritten by every row with a nonzero price, so the last such
                // row wins. Rows priced at zero leave an earlier label in place.
                if (items.JxgXxj != 0 )jxcjsj.Jxg = items.JxgXxj.ToString() + StringLookup.GetString(154166);
                jxc.Zysl = items.Zy;
                jxc.Zyf = items.Zy * items.ZyXxj;
                if (items.ZyXxj != 0) jxcjsj.Zy = items.ZyXxj.ToString() + StringLookup.GetString(154178);
                jxc.Qysl = items.Qy;
                jxc.Qyf = items.Qy * items.QyXxj;
                if (items.QyXxj != 0) jxcjsj.Qy = items.QyXxj.ToString() + StringLookup.GetString(154178);
                jxc.Meisl = items.Mei;
                jxc.Meif = items.Mei * items.MeiXxj;
                if (items.MeiXxj != 0) jxcjsj.Mei = items.MeiXxj.ToString() + StringLookup.GetString(154190);
                jxc.Diansl = items.Dian;
                jxc.Dianf = items.Dian * items.DianXxj;
                if (items.DianXxj != 0) jxcjsj.Dian = items.DianXxj.ToString() + StringLookup.GetString(154200);
                jxc.Shuisl = items.Shui;
                jxc.Shuif = items.Shui * items.ShuiXxj;
                if (items.ShuiXxj != 0) jxcjsj.Shui = items.ShuiXxj.ToString() + StringLookup.GetString(154216);
                jxc.Cysl = items.Cy;
                jxc.Cyf = items.Cy * items.CyXxj;
                if (items.CyXxj != 0) jxcjsj.Cy = items.CyXxj.ToString() + StringLookup.GetString(154178);
                jxc.Muchaisl = items.Muchai;
                jxc.Muchaif = items.Muchai * items.MuchaiXxj;
                if (items.MuchaiXxj != 0) jxcjsj.Muchai = items.MuchaiXxj.ToString() + StringLookup.GetString(154178);
                jxc.MeiQiSl = items.Mq;
                jxc.MeiQif = items.Mq * items.MqXxj;
                if (items.MqXxj != 0) jxcjsj.MeiQi = items.MqXxj.ToString() + StringLookup.GetString(154178);
                jxc.TrqSl = items.Trq;
                jxc.Trqf = items.Trq * items.TrqXxj;
                if (items.TrqXxj != 0) jxcjsj.Trq = items.TrqXxj.ToString() + StringLookup.GetString(154178);
                jxc.Ylfjccs = items.YlfCcs;
                jxc.Kbfhj = items.KbHj;
                jxcjsj.jxcallist.Add(jxc);
                i++;
            }
            // Added even when gDicJxysj is empty, giving one container with no rows but its rate
            // set.
            Reportlst.Add(jxcjsj);
            return Reportlst;
        }
    }
}
