using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
#endif
using System.IO;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
[global::System.Serializable]
public partial class ZaoJia_GC_Gcljss : ModelBase, IDefGroupRow
{
private string _Bh;
private string _Wz;
private string _Lc;
private string _Mc;
private string _Jss;
private decimal _Xtsl;
private decimal _Sl;
private bool _IsCaogao;
private bool _IsBt;
private ZaoJia_GC_Gcljss _parent;
private int _width;
private bool _isexpand;
private bool _isvisible;
private int _Cch;
private bool _Isxj;
private string _Bl;
private bool _IsJiSuan;
private bool _IsLock;
private string _Color;
public int Ysid
{
get;
set;
}
public string Bh
{
get
{
return _Bh;
}
set
{
if (_Bh != value)
{
_Bh = value;
OnPropertyChanged("Bh");
}
}
}
public List<ZaoJia_GC_Gcljss> Children
{
get;
set;
}
/// <summary>
/// Always derived from Children; the setter discards its value, so a count read from a stream
/// rebuilds no children.
/// </summary>
public int Count
{
get
{
if (Children == null)
return 0;
else
return Children.Count;
}
set
{
}
}
public bool IsBt
{
get
{
return _IsBt;
}
set
{
if (_IsBt != value)
{
_IsBt = value;
OnPropertyChanged("IsBt");
}
}
}
/// <summary>
/// Changing this cascades visibility through the whole subtree via Expand.
/// </summary>
public bool IsExpand
{
get
{
return _isexpand;
}
set
{
if (value == _isexpand)
{
return;
}
_isexpand = value;
Expand(this, _isexpand);
OnPropertyChanged("IsExpand");
}
}
public bool IsVisible
{
get
{
return _isvisible;
}
set
{
if (_isvisible == value)
{
return;
}
else
{
_isvisible = value;
OnPropertyChanged("IsVisible");
}
}
}
public bool IsCaogao
{
get
{
return _IsCaogao;
}
set
{
if (_IsCaogao != value)
{
_IsCaogao = value;
OnPropertyChanged("IsCaogao");
}
}
}
public string Jss
{
get
{
return _Jss;
}
set
{
if (_Jss != value)
{
_Jss = value;
OnPropertyChanged("Jss");
}
}
}
public string Lc
{
get
{
return _Lc;
}
set
{
if (_Lc != value)
{
_Lc = value;
OnPropertyChanged("Lc");
}
}
}
public string Mc
{
get
{
return _Mc;
}
set
{
if (_Mc != value)
{
_Mc = value;
OnPropertyChanged("Mc");
}
}
}
/// <summary>
/// Visibility follows the new parent's expanded state at the moment of attaching.
/// </summary>
public ZaoJia_GC_Gcljss Parent
{
get
{
return _parent;
}
set
{
if (value == _parent)
{
return;
}
_parent = value;
if (_parent == null || _parent.IsExpand == true)
{
IsVisible = true;
}
else
{
IsVisible = false;
}
OnPropertyChanged("Parent");
}
}
/// <summary>
/// Wz and property set each other; the loop ends because Wz returns once the value already matches.
/// </summary>
public object property
{
get
{
return this.Wz;
}
set
{
this.Wz = value == null ? null : value.ToString();
OnPropertyChanged("property");
}
}
public decimal Sl
{
get
{
return _Sl;
}
set
{
if (_Sl != value)
{
// Rounded to 4 places, midpoint away from zero: 2.00005 becomes 2.0001.
_Sl = decimal.Round(value, 4, MidpointRounding.AwayFromZero);
OnPropertyChanged("Sl");
}
}
}
/// <summary>
/// Only a root uses its stored width; each level adds 12, so with the default root width 12 a
/// grandchild gets 36.
/// </summary>
public int Width
{
get
{
if (_parent == null)
{
return _width;
}
else
{
return _parent.Width + 12;
}
}
set
{
if (_width == value)
{
return;
}
else
{
_width = value;
OnPropertyChanged("Width");
}
}
}
public string Wz
{
get
{
return _Wz;
}
set
{
if (_Wz != value)
{
_Wz = value;
property = value;
OnPropertyChanged("Wz");
}
}
}
public decimal Xtsl
{
get
{
return _Xtsl;
}
set
{
if (_Xtsl != value)
{
_Xtsl = value.Round(3);
OnPropertyChanged("Xtsl");
}
}
}
/// <summary>
/// Reflection sets string properties to "" only when the instance is exactly ProjectCalcDetail;
/// setter exceptions are swallowed.
/// </summary>
public ZaoJia_GC_Gcljss()
{
_width = 12;
_isexpand = true;
_isvisible = true;
this.Color = "";
this.IsLock = false;
Children = new List<ZaoJia_GC_Gcljss>();
PropertyInfo[] ps = typeof(ZaoJia_GC_Gcljss).GetProperties();
foreach (PropertyInfo item in ps.Where(o => o.DeclaringType == this.GetType()))
{
try
{
if (item.PropertyType.ToString() == "System.String")
{
item.SetValue(this, "", null);
}
}
catch
{
}
}
}
public int Cch
{
get
{
return _Cch;
}
set
{
if (_Cch != value)
{
_Cch = value;
OnPropertyChanged("Cch");
}
}
}
public bool Isxj
{
get
{
return _Isxj;
}
set
{
if (_Isxj != value)
{
_Isxj = value;
OnPropertyChanged("Isxj");
}
}
}
public string Bl
{
get
{
return _Bl;
}
set
{
if (_Bl != value)
{
_Bl = value;
OnPropertyChanged("Bl");
}
}
}
public bool IsJiSuan
{
get
{
return _IsJiSuan;
}
set
{
if (_IsJiSuan != value)
{
_IsJiSuan = value;
OnPropertyChanged("IsJiSuan");
}
}
}
public string Color
{
get
{
return _Color;
}
set
{
if (_Color != value)
{
_Color = value;
OnPropertyChanged("Color");
}
}
}
public bool IsLock
{
get
{
return _IsLock;
}
set
{
if (_IsLock != value)
{
_IsLock = value;
OnPropertyChanged("IsLock");
}
}
}
/// <summary>
/// data must be a ProjectCalcDetail. Collapsing hides the whole subtree; expanding shows children
/// and recurses with each child's own IsExpand, so collapsed branches stay hidden.
/// </summary>
public void Expand(IDefGroupRow data, bool IsExpand)
{
foreach (ZaoJia_GC_Gcljss item in (data as ZaoJia_GC_Gcljss).Children)
{
if (!IsExpand)
{
item.IsVisible = false;
Expand(item, false);
}
else
{
item.IsVisible = true;
Expand(item, item.IsExpand);
}
}
}
/// <summary>
/// Field order must match ReadFromStream exactly. Null strings are written as empty, and children
/// are not written, only their count.
/// </summary>
public static void WriteToStream(ZaoJia_GC_Gcljss toWrite, BinaryWriter writer)
{
writer.Write(toWrite.Ysid);
writer.Write(toWrite.Bh ?? String.Empty);
writer.Write(toWrite.Count);
writer.Write(toWrite.IsBt);
writer.Write(toWrite.IsExpand);
writer.Write(toWrite.IsVisible);
writer.Write(toWrite.IsCaogao);
writer.Write(toWrite.Jss ?? String.Empty);
writer.Write(toWrite.Lc ?? String.Empty);
writer.Write(toWrite.Mc ?? String.Empty);
writer.Write(toWrite.Sl);
writer.Write(toWrite.Width);
writer.Write(toWrite.Wz ?? String.Empty);
writer.Write(toWrite.Xtsl);
writer.Write(toWrite.Cch);
writer.Write(toWrite.Isxj);
writer.Write(toWrite.Bl ?? String.Empty);
writer.Write(toWrite.IsJiSuan);
writer.Write(toWrite.Color ?? String.Empty);
writer.Write(toWrite.IsLock);
}
public static ZaoJia_GC_Gcljss ReadFromStream(BinaryReader reader, int intbanben)
{
ZaoJia_GC_Gcljss readValue = new ZaoJia_GC_Gcljss();
readValue.Ysid = reader.ReadInt32();
readValue.Bh = reader.ReadString();
readValue.Count = reader.ReadInt32();
readValue.IsBt = reader.ReadBoolean();
readValue.IsExpand = reader.ReadBoolean();
readValue.IsVisible = reader.ReadBoolean();
readValue.IsCaogao = reader.ReadBoolean();
readValue.Jss = reader.ReadString();
readValue.Lc = reader.ReadString();
readValue.Mc = reader.ReadString();
readValue.Sl = reader.ReadDecimal();
readValue.Width = reader.ReadInt32();
readValue.Wz = reader.ReadString();
readValue.Xtsl = reader.ReadDecimal();
readValue.Cch = reader.ReadInt32();
readValue.Isxj = reader.ReadBoolean();
readValue.Bl = reader.ReadString();
readValue.IsJiSuan = reader.ReadBoolean();
readValue.Color = reader.ReadString();
readValue.IsLock = reader.ReadBoolean();

if (intbanben < 800)
{
return readValue;
}
if (intbanben < 801)
{
return readValue;
}
return readValue;
}
}
}
