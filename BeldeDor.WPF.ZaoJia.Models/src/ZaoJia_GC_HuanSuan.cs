using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data;
namespace BeldeDor.WPF.ZaoJia.Models
{
    using UndoRedos;
[global::System.Serializable]
public class ZaoJia_GC_HuanSuan
{
public int Xh
{
get;
set;
}
public int Ysid;//预算对象id，用于区分一个预算
public HuanSuan HsLb;
public DateTime EditTime
{
get;
set;
}
//更改的内容
public List<HuanSuanModel> ListForSer;
public string HuansuanSm { get;   set; }
private ZaoJia_Property CurrentGc;
public ZaoJia_GC_Zhys dezhys;
public ZaoJia_GC_HuanSuan(ZaoJia_Property cur, string _HuansuanSm, DateTime _EditTime, int ysid)
{
ListForSer = new List<HuanSuanModel>();
CurrentGc = cur;
HuansuanSm = _HuansuanSm;
EditTime = _EditTime;
Ysid = ysid;
}
/// <summary>
/// Groups undo entries into one record per budget id. Rcj and Zhys entries must carry ZaoJia_GC_Dezc
/// and CostItem2; other types fall to Ysid 0 and share one record.
/// </summary>
public static List<ZaoJia_GC_HuanSuan> GetHsList(List<UnReData> lst, ZaoJia_Property cur, string _HuansuanSm, DateTime _EditTime, HuanSuan hs)
{
List<ZaoJia_GC_HuanSuan> huansuans = new List<ZaoJia_GC_HuanSuan>();
ObservableCollection<ZaoJia_GC_HuanSuan> curhss = cur.dwgc_data.gZhys.gDicHuanSuan;
foreach (UnReData item in lst)
{
int ysid = 0;
if (item.Lx == ObjType.Rcj) ysid = (item.Proto as ZaoJia_GC_Dezc).Ysid;
if (item.Lx == ObjType.Zhys) ysid = (item.Proto as ZaoJia_GC_Zhys).Ysid;

var h = huansuans.Where(s => s.Ysid == ysid).FirstOrDefault();
if (h == null)
{
h = new ZaoJia_GC_HuanSuan(cur, _HuansuanSm, _EditTime, ysid);
// New records join the project's collection at once, whether or not the caller keeps the returned
// list.
curhss.Add(h);
huansuans.Add(h);
h.HsLb = hs;
}
var value = new HuanSuanModel(item);
h.ListForSer.Add(value);
}
return huansuans;
}
}
}
