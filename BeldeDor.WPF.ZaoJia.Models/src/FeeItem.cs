/*
 * Holds one fee line as a bindable, serializable model. Each backed setter stores a changed value
 * and raises OnPropertyChanged, so bound views refresh. Some setters normalize or filter their
 * input (rate rounding, length caps). Equals compares the descriptive and calculation fields to
 * tell whether two fee lines match.
 */
using System;
namespace BeldeDor.WPF.ZaoJia.Models
{
[global::System.Serializable]
public class FeeItem : ModelBase, IKey
{
/// <summary>
/// Excluded from serialization, so Key comes back as 0 after deserializing.
/// </summary>
[NonSerialized]
private ulong _Key;
private string _Sjxh;
private string _Xh;
private string _FyBh;
private string _FyMc;
private string _Jsyj;
private string _Jsgs;
private decimal _Jsjs;
private decimal _Fl;
private decimal _Je;
private string _Xmlb;
public decimal Fl
{
get
{
return this._Fl;
}
set
{
if (_Fl != value)
{
// The comparison uses the unrounded value; 0.12345 is stored as 0.1235.
_Fl = decimal.Round(value, 4, MidpointRounding.AwayFromZero);
OnPropertyChanged("Fl");

}
}
}
public string FyBh
{
get
{
return this._FyBh;
}
set
{
if (_FyBh != value)
{
_FyBh = value;
OnPropertyChanged("FyBh");
}
}
}
public string FyMc
{
get
{
return this._FyMc;
}
set
{
// Names over 255 characters are silently dropped and the old value is kept.
if (_FyMc != value && (value == null || value.Length <= 255))
_FyMc = value;
OnPropertyChanged("FyMc");
}
}
public bool IsDel
{
get;
set;
}
public bool IsUnJg
{
get;
set;
}
public decimal Je
{
get
{
return this._Je;
}
set
{
if (_Je != value)
{
_Je = value;
OnPropertyChanged("Je");
}
}
}
public string Jsgs
{
get
{
return this._Jsgs;
}
set
{
if (_Jsgs != value)
{
_Jsgs = value;
OnPropertyChanged("Jsgs");
}
}
}
public decimal Jsjs
{
get
{
return this._Jsjs;
}
set
{
if (_Jsjs != value)
{
_Jsjs = value;
OnPropertyChanged("Jsjs");
}
}
}
public int Jsxh
{
get;
set;
}
public string Jsyj
{
get
{
return this._Jsyj;
}
set
{
if (_Jsyj != value)
{
_Jsyj = value;
OnPropertyChanged("Jsyj");
}
}
}
public ulong Key
{
get
{
return this._Key;
}
set
{
_Key = value;
}
}
public int Qfid
{
get;
set;
}
public string Sjxh
{
get
{
return this._Sjxh;
}
set
{
if (_Sjxh != value)
{
_Sjxh = value;
OnPropertyChanged("Sjxh");
}
}
}
public string Xh
{
get
{
return this._Xh;
}
set
{
// Values longer than 10 characters are ignored and leave the old value.
if (_Xh != value && (value == null || value.Length <= 10))
{
_Xh = value;
OnPropertyChanged("Xh");
}
}
}
public string Xmlb
{
get
{
return this._Xmlb;
}
set
{
if (_Xmlb != value)
{
_Xmlb = value;
OnPropertyChanged("Xmlb");
}
}
}
public FeeItem()
{
Xh = "";
Sjxh = "";
Xh = "";
FyBh = "";
FyMc = "";
Jsyj = "";
Jsgs = "";
}
/// <summary>
/// This is an overload, not an override, so calls typed as object use the default Equals. Sjxh, Je,
/// Key and the flags are not compared.
/// </summary>
public bool Equals(FeeItem obj)
{
if (obj == null) return false;
if (Xh == obj.Xh
&& FyBh == obj.FyBh
&& FyMc == obj.FyMc
&& Jsyj == obj.Jsyj
&& Jsgs == obj.Jsgs
&& Jsjs == obj.Jsjs
&& Fl == obj.Fl
&& Xmlb == obj.Xmlb
)
{
return true;
}

return false;
}
}
}
