/*
 * Holds one material line (name, code, unit, price, quantity, total) as a serializable model whose
 * backed setters raise OnPropertyChanged only on a change. Sjxh and Xh are auto-properties that
 * notify nothing.
 */
using System;
namespace BeldeDor.WPF.ZaoJia.Models
{
[global::System.Serializable]
public class MaterialItem : ModelBase
{
private string _Mc;
private string _Bh;
private string _Dw;
private decimal _Hj;
private decimal _Dj;
private decimal _Sl;
private string _Cd;
public decimal Sjxh
{
get;
set;
}
public string Xh
{
get;
set;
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
this.OnPropertyChanged("Mc");
}
}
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
this.OnPropertyChanged("Bh");
}
}
}
public string Dw
{
get
{
return _Dw;
}
set
{
if (_Dw != value)
{
_Dw = value;
this.OnPropertyChanged("Dw");
}
}
}
public decimal Dj
{
get
{
return _Dj;
}
set
{
if (_Dj != value)
{
_Dj = value;
this.OnPropertyChanged("Dj");
}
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
_Sl = value;
this.OnPropertyChanged("Sl");
}
}
}
/// <summary>
/// Stored as given, not derived from Dj and Sl.
/// </summary>
public decimal Hj
{
get
{
return _Hj;
}
set
{
if (_Hj != value)
{
_Hj = value;
this.OnPropertyChanged("Hj");
}
}
}
public string Cd
{
get
{
return _Cd;
}
set
{
if (_Cd != value)
{
_Cd = value;
this.OnPropertyChanged("Cd");
}
}
}
}
}
