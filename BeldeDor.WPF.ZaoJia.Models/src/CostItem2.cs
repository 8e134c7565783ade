using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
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
    [Serializable()]
    public partial class ZaoJia_GC_Zhys : ModelBase, IKey, IDefGroupRow
    {
        [NonSerializedAttribute]
            private UInt64 _Key;
        public ulong Key
        {


            get
            {
                return _Key;
            }
            set
            {
                this._Key = value;
            }
        }
        public ZaoJia_GC_Zhys()
        {
            _isexpand = true;
            _isvisible = true;

            QdRcj = new List<ZaoJia_GC_QdRcj>();
            ListRcj = new List<ZaoJia_GC_Dezc>();
            ListGclJss = new ObservableCollection<ZaoJia_GC_Gcljss>();
            Children = new List<ZaoJia_GC_Zhys>();
            Mbgjcg = new List<ZaoJia_GC_Zhys>();
            Hntcg = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            ShaJiangGl = new List<ZaoJia_GC_Zhys>();
            BShaJiangGl = new Dictionary<ZaoJia_GC_Zhys, string>();
            ShuaY = new List<ZaoJia_GC_Zhys>();
            ShuaYGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            AzFyDe = new List<ZaoJia_GC_Zhys>();
            AzDe = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            Zhujb = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            ZhujbGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();

            PropertyInfo[] propertyInfos = typeof(ZaoJia_GC_Zhys).GetProperties();
            foreach (PropertyInfo propertyInfo in propertyInfos.Where(o => o.DeclaringType == this.GetType()))
            {
                try
                {
                    if (propertyInfo.PropertyType.ToString() == "System.String" && propertyInfo.Name != "Tzbz")
                    {
                        propertyInfo.SetValue(this, "", null);
                    }
                    else if (propertyInfo.PropertyType.ToString() == "System.Int32")
                    {
                        propertyInfo.SetValue(this, 0, null);
                    }
                    else if (propertyInfo.PropertyType.ToString() == "System.Decimal")
                    {
                        propertyInfo.SetValue(this, (decimal)0, null);
                    }
                }
                catch { }
            }

            Zhxs = 1;
            _width = 12   ;
            QdtzEnable = true;
            IsDj = true;

            

        }

        public ZaoJia_GC_Zhys(int intlx)
        {


            QdRcj = new List<ZaoJia_GC_QdRcj>();
            ListRcj = new List<ZaoJia_GC_Dezc>();
            ListGclJss = new ObservableCollection<ZaoJia_GC_Gcljss>();
            Children = new List<ZaoJia_GC_Zhys>();
            Mbgjcg = new List<ZaoJia_GC_Zhys>();
            Hntcg = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            ShaJiangGl = new List<ZaoJia_GC_Zhys>();
            BShaJiangGl = new Dictionary<ZaoJia_GC_Zhys, string>();
            ShuaY = new List<ZaoJia_GC_Zhys>();
            ShuaYGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            AzFyDe = new List<ZaoJia_GC_Zhys>();
            AzDe = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            Zhujb = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            ZhujbGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
        }


        #region 序列化
        public bool IsSel
        {
            get
            {
                return _IsSel;
            }
            set
            {
                this._IsSel = value;
                OnPropertyChanged("IsSel");

            }
        }

        [NonSerializedAttribute]
            private bool _IsSel;


        private decimal _Zjgcf;
        public decimal Zjgcf
        {


            get
            {
                return _Zjgcf;
            }
            set
            {
                if (_Zjgcf != value)
                {
                    _Zjgcf = value;
                    OnPropertyChanged("Zjgcf");
                }
            }
        }
        private decimal _Zjf;
        public decimal Zjf
        {
            get
            {
                return _Zjf;
            }
            set
            {
                if (_Zjf != value)
                {
                    _Zjf = value;
                    OnPropertyChanged("Zjf");
                }


            }
        }
        public decimal Jbzjf { get; set; }

        private decimal _Cgbgf;
        public decimal Cgbgf
        {
            get
            {
                return _Cgbgf;
            }
            set
            {
                if (_Cgbgf != value)
                {
                    _Cgbgf = value;
                    OnPropertyChanged("Cgbgf");
                }


            }
        }
        private decimal _Yzf;
        public decimal Yzf
        {
            get
            {
                return _Yzf;
            }
            set
            {
                if (_Yzf != value)
                {
                    _Yzf = value;
                    OnPropertyChanged("Yzf");
                }


            }
        }

        private decimal _Sbdj;
        public decimal Sbdj
        {
            get
            {
                return _Sbdj;
            }
            set
            {
                if (_Sbdj != value)
                {
                    _Sbdj = value;
                    OnPropertyChanged("Sbdj");
                }


            }
        }


        private decimal _Zhuangcf;
        public decimal Zhuangcf
        {
            get
            {
                return _Zhuangcf;
            }
            set
            {
                if (_Zhuangcf != value)
                {
                    _Zhuangcf = value;
                    OnPropertyChanged("Zhuangcf");
                }
            }
        }
        private decimal _Jjf;
        public decimal Jjf
        {
            get
            {
                return _Jjf;
            }
            set
            {
                if (_Jjf != value)
                {
                    _Jjf = value;
                    OnPropertyChanged("Jjf");
                }
            }
        }
        private decimal _Xcjf;
        public decimal Xcjf
        {
            get
            {
                return _Xcjf;
            }
            set
            {
                if (_Xcjf != value)
                {
                    _Xcjf = value;
                    OnPropertyChanged("Xcjf");
                }
            }
        }
        private decimal _Jctz;
        public decimal Jctz
        {
            get
            {
                return _Jctz;
            }
            set
            {
                if (_Jctz != value)
                {
                    _Jctz = value;
                    OnPropertyChanged("Jctz");
                }
            }
        }
        private decimal _Qtzjf;
        public decimal Qtzjf
        {
            get
            {
                return _Qtzjf;
            }
            set
            {
                if (_Qtzjf != value)
                {
                    _Qtzjf = value;
                    OnPropertyChanged("Qtzjf");
                }
            }
        }

        private decimal _Deqtf;
        public decimal Deqtf
        {
            get
            {
                return _Deqtf;
            }
            set
            {
                if (_Deqtf != value)
                {
                    _Deqtf = value;
                    OnPropertyChanged("Deqtf");
                }
            }
        }

        private decimal _Deqtffl;
        public decimal Deqtffl
        {
            get
            {
                return _Deqtffl;
            }
            set
            {
                if (_Deqtffl != value)
                {
                    _Deqtffl = value;
                    OnPropertyChanged("Deqtffl");
                }
            }
        }
        private string _Zyjstkbm;
        public string Zyjstkbm
        {
            get
            {
                return _Zyjstkbm;
            }
            set
            {
                if (_Zyjstkbm != value)
                {
                    _Zyjstkbm = value;
                    OnPropertyChanged("Zyjstkbm");

                }
            }
        }

        //2015-02-02
        private string _Xmlb;
        public string Xmlb
        {
            get
            {
                return _Xmlb;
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
        #endregion


        #region new
        public bool _IsZd;
        public bool IsZd { get { return _IsZd; } set { if (value != _IsZd) { _IsZd = value; OnPropertyChanged("IsZd"); } } }
        public bool _IsDj;
        public bool IsDj { get { return _IsDj; } set { if (value != _IsDj) { _IsDj = value; OnPropertyChanged("IsDj"); } } }

        public string _Code;
        public string Code { get { return _Code; } set { if (_Code != value) { _Code = value; OnPropertyChanged("Bh"); } } }
        public string _Jsgs;
        public string Jsgs { get { return _Jsgs; } set { if (_Jsgs != value) { _Jsgs = value; OnPropertyChanged("Jsgs"); } } }
        public int _Jsxh;
        public int Jsxh { get { return _Jsxh; } set { if (_Jsxh != value) { _Jsxh = value; OnPropertyChanged("Jsxh"); } } }
        public decimal Sptjj { get; set; }
        public decimal Sptjc { get; set; }
        public decimal Jxrgf { get; set; }
        public int QdID { get; set; } //sortid

        #endregion
        #region 二进制
        /// <summary>
        /// Writes the record in the newest layout: every field of every version, in one fixed
        /// order. ReadFromStream reads the same order and stops early for older version numbers. A
        /// new field must be appended at the end here and read at the end there behind a new
        /// version check; inserting it anywhere else shifts every later field for files already
        /// saved.
        /// </summary>
        public static void WriteToStream(ZaoJia_GC_Zhys toWrite, Stream where)
        {
            BinaryWriter bw = new BinaryWriter(where);
            bw.Write(toWrite.Azlb);
            bw.Write(toWrite.Bh == null ? string.Empty : toWrite.Bh);
            bw.Write(toWrite.Bz == null ? string.Empty : toWrite.Bz);
            bw.Write(toWrite.Bzbh == null ? string.Empty : toWrite.Bzbh);
            bw.Write(toWrite.BzXs == null ? string.Empty : toWrite.BzXs);
            bw.Write(toWrite.BzXz == null ? string.Empty : toWrite.BzXz);
            bw.Write(toWrite.Cgdw == null ? string.Empty : toWrite.Cgdw);
            bw.Write(toWrite.Clf);
            bw.Write(toWrite.Clfxf);
            bw.Write(toWrite.Clfxffl);
            // Count is the number of Children. It is written only to keep the layout; its setter
            // ignores the value read back.
            bw.Write(toWrite.Count);
            bw.Write(toWrite.Cysl);
            bw.Write(toWrite.Declf);
            bw.Write(toWrite.Dejxf);
            bw.Write(toWrite.DekID == null ? string.Empty : toWrite.DekID);
            bw.Write(toWrite.Dergf);
            bw.Write(toWrite.DeZcDj);
            bw.Write(toWrite.DeZcHj);
            bw.Write(toWrite.Dezjf);
            bw.Write(toWrite.DlMbgjSl);
            bw.Write(toWrite.Dw == null ? string.Empty : toWrite.Dw);
            // EditFlag is followed directly by Fbcch. The reader depends on this order, so the two
            // cannot be swapped.
            bw.Write(toWrite.EditFlag);

            bw.Write(toWrite.Fbcch);
            bw.Write(toWrite.Fcf);
            bw.Write(toWrite.Fcjc);
            bw.Write(toWrite.Fcjj);
            bw.Write(toWrite.Fl);
            bw.Write(toWrite.Fl_Before);
            bw.Write(toWrite.Fxf);
            bw.Write(toWrite.Fxfl);
            // The fee slots are written as 1, 10, 2, 3 … 9, and the reader uses the same order.
            // Sorting them numerically in only one of the two methods would swap slot 10 into slot
            // 2's place on load.
            bw.Write(toWrite.FeeSlot1);
            bw.Write(toWrite.FeeSlot10);
            bw.Write(toWrite.FeeSlot2);
            bw.Write(toWrite.FeeSlot3);
            bw.Write(toWrite.FeeSlot4);
            bw.Write(toWrite.FeeSlot5);
            bw.Write(toWrite.FeeSlot6);
            bw.Write(toWrite.FeeSlot7);
            bw.Write(toWrite.FeeSlot8);
            bw.Write(toWrite.FeeSlot9);
            bw.Write(toWrite.GdHeight);
            bw.Write(toWrite.GdWidth);
            bw.Write(toWrite.Gdwj);
            bw.Write(toWrite.Glf);
            bw.Write(toWrite.Glffl);

            bw.Write(toWrite.Gzlx == null ? string.Empty : toWrite.Gzlx);
            bw.Write(toWrite.HasGlde);
            bw.Write(toWrite.HasMbgj);
            bw.Write(toWrite.IsBengsong);
            bw.Write(toWrite.IsBzj);
            bw.Write(toWrite.IsExpand);
            bw.Write(toWrite.IsShaJiang);
            bw.Write(toWrite.IsSpt);
            bw.Write(toWrite.IsVisible);
            bw.Write(toWrite.IsZyqd);
            bw.Write(toWrite.Jsjc == null ? string.Empty : toWrite.Jsjc);
            bw.Write(toWrite.Jsjs);
            bw.Write(toWrite.Jxf);
            bw.Write(toWrite.Jxjc);
            bw.Write(toWrite.Jxjj);
            bw.Write(toWrite.KzjDj);
            // Lr is written here and again in the block added for version 805. Both positions are
            // part of the layout, and on load the later one wins.
            bw.Write(toWrite.Lr);
            bw.Write(toWrite.Lrfl);
            bw.Write(toWrite.Mc == null ? string.Empty : toWrite.Mc);
            bw.Write(toWrite.NewFbcch);
            bw.Write(toWrite.PYsid);
            bw.Write(toWrite.QdGznr == null ? string.Empty : toWrite.QdGznr);
            bw.Write(toWrite.QdJsgz == null ? string.Empty : toWrite.QdJsgz);
            bw.Write(toWrite.Qdlb);
            bw.Write(toWrite.Qdtz == null ? string.Empty : toWrite.Qdtz);
            bw.Write(toWrite.QdtzEnable);
            bw.Write(toWrite.Qfid);
            bw.Write(toWrite.Qfjs == null ? string.Empty : toWrite.Qfjs);
            bw.Write(toWrite.Rgf);
            bw.Write(toWrite.Rgjc);
            bw.Write(toWrite.Rgjj);
            bw.Write(toWrite.Sbf);
            bw.Write(toWrite.Sbjc);
            bw.Write(toWrite.Sbjj);
            // Sj also appears twice, here and in the 805 block. Removing either write shifts every
            // field after it.
            bw.Write(toWrite.Sj);
            bw.Write(toWrite.Sjgcl);
            bw.Write(toWrite.QdQuantity);
            bw.Write(toWrite.Sjxh);
            bw.Write(toWrite.Sl_Before);
            bw.Write(toWrite.Tzbz == null ? string.Empty : toWrite.Tzbz);
            // Writes the Width getter, which for a child row is the parent's width plus 12, not
            // the stored _width. On load it becomes the item's own _width.
            bw.Write(toWrite.Width);
            bw.Write(toWrite.Xh == null ? string.Empty : toWrite.Xh);
            bw.Write(toWrite.Ysid);
            bw.Write(toWrite.Ysid_Gl);
            bw.Write(toWrite.Yssl);
            bw.Write(toWrite.Zcf);
            bw.Write(toWrite.Zcjc);
            bw.Write(toWrite.Zcjj);
            bw.Write(toWrite.Zgf);
            bw.Write(toWrite.Zghj);
            bw.Write(toWrite.Zgr);
            bw.Write(toWrite.Zhdj);
            bw.Write(toWrite.Zhdj_Before);
            bw.Write(toWrite.Zhhj);
            bw.Write(toWrite.Zhhj_Before);
            bw.Write(toWrite.Zhmc == null ? string.Empty : toWrite.Zhmc);
            bw.Write(toWrite.Zhxs);
            bw.Write(toWrite.ZmColor == null ? string.Empty : toWrite.ZmColor);
            bw.Write(toWrite.Zmlb == null ? string.Empty : toWrite.Zmlb);
            bw.Write(toWrite.Zmlx);
            bw.Write(toWrite.Zybj == null ? string.Empty : toWrite.Zybj);
            bw.Write(toWrite.Glxs);
            bw.Write(toWrite.Gcljss == null ? string.Empty : toWrite.Gcljss);
            bw.Write(toWrite.Dfzj);

            // The detail rows are stored as a count followed by that many records, so the reader
            // knows how many to read back.
            bw.Write(toWrite.ListGclJss.Count);
            foreach (var o in toWrite.ListGclJss)
            {
                ZaoJia_GC_Gcljss.WriteToStream(o, bw);
            }
            // Everything from here on exists only in files of version 805 or later. ReadFromStream
            // returns before this point for older files.
            bw.Write(toWrite.Zjf);
            bw.Write(toWrite.Zjgcf);

            bw.Write(toWrite.Jbzjf);
            bw.Write(toWrite.Deqtf);
            bw.Write(toWrite.Lxgcf);
            bw.Write(toWrite.Qtzjf);
            bw.Write(toWrite.Dyjsgzjf);
            bw.Write(toWrite.Yjsgzjf);
            bw.Write(toWrite.Aqwmlzcsf);
            bw.Write(toWrite.Qtzjfqtf);
            bw.Write(toWrite.Xcjf);
            bw.Write(toWrite.Lsssf);
            bw.Write(toWrite.Xcglf);
            bw.Write(toWrite.Jctz);
            bw.Write(toWrite.Cljc);
            bw.Write(toWrite.Ybhntjc);
            bw.Write(toWrite.Jjf);
            bw.Write(toWrite.Lr);
            bw.Write(toWrite.Zhuangcjj);
            bw.Write(toWrite.Zhuangcjc);
            bw.Write(toWrite.Zhuangcf);
            bw.Write(toWrite.Sj);
            bw.Write(toWrite.Sbdj);
            bw.Write(toWrite.Yzf);
            bw.Write(toWrite.Cgbgf);
            bw.Write(toWrite.Jxcc);
            bw.Write(toWrite.Jxyrgjc);
            bw.Write(toWrite.Jxyrgjj);
            bw.Write(toWrite.Deqtffl);
            bw.Write(toWrite.Zyjstkbm == null ? string.Empty : toWrite.Zyjstkbm);
            bw.Write(toWrite.Jxylf);
            bw.Write(toWrite.Cg);
            bw.Write(toWrite.Sw);
            bw.Write(toWrite.Jxg);
            bw.Write(toWrite.Qtgc);
            bw.Write(toWrite.Qtgc1);
            bw.Write(toWrite.Djf);
            bw.Write(toWrite.Yjf);
            bw.Write(toWrite.Yef);
            bw.Write(toWrite.Gyf);
            bw.Write(toWrite.Fsf);
            bw.Write(toWrite.Yhf);
            bw.Write(toWrite.Xcf);
            bw.Write(toWrite.Zyf);
            bw.Write(toWrite.Qtgc2);
            bw.Write(toWrite.Sff);
            bw.Write(toWrite.Jbf);
            bw.Write(toWrite.Yff);
            bw.Write(toWrite.Tqf);
            bw.Write(toWrite.Qnf);
            bw.Write(toWrite.Cwf);
            bw.Write(toWrite.Gf);
            bw.Write(toWrite.Ylf);
            bw.Write(toWrite.Syf);
            bw.Write(toWrite.Ybf);
            bw.Write(toWrite.Gsf);
            bw.Write(toWrite.Zff);
            bw.Write(toWrite.Fzsc);
            bw.Write(toWrite.Sptjj);
            bw.Write(toWrite.Sptjc);
            bw.Write(toWrite.Jxrgf);
            bw.Write(toWrite.Code == null ? string.Empty : toWrite.Code);
            bw.Write(toWrite.Jsgs == null ? string.Empty : toWrite.Jsgs);
            bw.Write(toWrite.Jsxh);
            bw.Write(toWrite.QdID);
            bw.Write(toWrite.Xmlb == null ? string.Empty : toWrite.Xmlb);
            bw.Write(toWrite.IsZd);
            bw.Write(toWrite.IsDj);
            bw.Write(toWrite.Jsjjzb);
            bw.Write(toWrite.Fybl);
            bw.Write(toWrite.Txf);
            bw.Write(toWrite.Zjgc);
            bw.Write(toWrite.Jagcf);
            bw.Write(toWrite.Wmf);
            bw.Write(toWrite.Abf);
            bw.Write(toWrite.Lsf);
            bw.Write(toWrite.Ndjf);
            bw.Write(toWrite.Zjyhjjf);
            bw.Write(toWrite.IsTxy);
        }
        /// <summary>
        /// intbanben is the version number of the file being read. Blocks written by later versions
        /// are read only when it is high enough; for older files the remaining properties keep the
        /// defaults of the one-argument constructor. Any read error, including a truncated stream,
        /// is logged and null is returned, so callers must check for null. The stream is left open
        /// and positioned after this record.
        /// </summary>
        public static ZaoJia_GC_Zhys ReadFromStream(Stream from, int intbanben)
        {
            try
            {
                BinaryReader br = new BinaryReader(from);
                // The one-argument constructor only creates the collections. It skips the
                // reflection pass that sets strings to empty, and it does not set Zhxs = 1 or the
                // 12 indent. Fields missing from an older file therefore stay null, 0 or false;
                // QdtzEnable and IsDj, for example, come back false unless the file holds them.
                ZaoJia_GC_Zhys zhys = new ZaoJia_GC_Zhys(1);
                zhys.Azlb = br.ReadInt32();
                // Bh is read here but assigned only after Fbcch is loaded, so the 80-character
                // limit in the Bh setter applies only when the stored Fbcch is 0.
                string strBh = br.ReadString();
                zhys.Bz = br.ReadString();
                zhys.Bzbh = br.ReadString();
                zhys.BzXs = br.ReadString();
                zhys.BzXz = br.ReadString();
                zhys.Cgdw = br.ReadString();
                zhys.Clf = br.ReadDecimal();
                zhys.Clfxf = br.ReadDecimal();
                zhys.Clfxffl = br.ReadDecimal();
                // Reads the Count slot to keep the position; the Count setter discards it.
                zhys.Count = br.ReadInt32();
                zhys.Cysl = br.ReadDecimal();
                zhys.Declf = br.ReadDecimal();
                zhys.Dejxf = br.ReadDecimal();
                zhys.DekID = br.ReadString();
                zhys.Dergf = br.ReadDecimal();
                zhys.DeZcDj = br.ReadDecimal();
                zhys.DeZcHj = br.ReadDecimal();
                zhys.Dezjf = br.ReadDecimal();
                zhys.DlMbgjSl = br.ReadDecimal();
                // Zmlb is only read later, so the Dw setter's step of copying the unit into
                // ListRcj for "独" items does not run during load. ListRcj is empty at this point
                // anyway.
                zhys.Dw = br.ReadString();
                zhys.EditFlag = br.ReadInt32();

                zhys.Fbcch = br.ReadInt32();
                zhys.Bh = strBh;
                zhys.Fcf = br.ReadDecimal();
                zhys.Fcjc = br.ReadDecimal();
                zhys.Fcjj = br.ReadDecimal();
                zhys.Fl = br.ReadDecimal();
                zhys.Fl_Before = br.ReadDecimal();
                zhys.Fxf = br.ReadDecimal();
                zhys.Fxfl = br.ReadDecimal();
                zhys.FeeSlot1 = br.ReadDecimal();
                zhys.FeeSlot10 = br.ReadDecimal();
                zhys.FeeSlot2 = br.ReadDecimal();
                zhys.FeeSlot3 = br.ReadDecimal();
                zhys.FeeSlot4 = br.ReadDecimal();
                zhys.FeeSlot5 = br.ReadDecimal();
                zhys.FeeSlot6 = br.ReadDecimal();
                zhys.FeeSlot7 = br.ReadDecimal();
                zhys.FeeSlot8 = br.ReadDecimal();
                zhys.FeeSlot9 = br.ReadDecimal();
                zhys.GdHeight = br.ReadDecimal();
                zhys.GdWidth = br.ReadDecimal();
                zhys.Gdwj = br.ReadDecimal();
                zhys.Glf = br.ReadDecimal();
                zhys.Glffl = br.ReadDecimal();
                zhys.Gzlx = br.ReadString();
                zhys.HasGlde = br.ReadBoolean();
                zhys.HasMbgj = br.ReadBoolean();
                zhys.IsBengsong = br.ReadBoolean();
                zhys.IsBzj = br.ReadBoolean();
                // IsExpand's setter calls Expand. Children is still empty here, so it only stores
                // the flag.
                zhys.IsExpand = br.ReadBoolean();
                zhys.IsShaJiang = br.ReadBoolean();
                zhys.IsSpt = br.ReadBoolean();
                zhys.IsVisible = br.ReadBoolean();
                zhys.IsZyqd = br.ReadBoolean();
                zhys.Jsjc = br.ReadString();
                zhys.Jsjs = br.ReadDecimal();
                zhys.Jxf = br.ReadDecimal();
                zhys.Jxjc = br.ReadDecimal();
                zhys.Jxjj = br.ReadDecimal();
                zhys.KzjDj = br.ReadDecimal();
                zhys.Lr = br.ReadDecimal();
                zhys.Lrfl = br.ReadDecimal();
                // Zmlb is not loaded yet, so Mc does not rebuild Zhmc during load. Zhmc comes from
                // its own slot further down.
                zhys.Mc = br.ReadString();
                zhys.NewFbcch = br.ReadInt32();
                zhys.PYsid = br.ReadInt32();
                zhys.QdGznr = br.ReadString();
                zhys.QdJsgz = br.ReadString();
                zhys.Qdlb = br.ReadInt32();
                zhys.Qdtz = br.ReadString();
                zhys.QdtzEnable = br.ReadBoolean();
                zhys.Qfid = br.ReadInt32();
                zhys.Qfjs = br.ReadString();
                zhys.Rgf = br.ReadDecimal();
                zhys.Rgjc = br.ReadDecimal();
                zhys.Rgjj = br.ReadDecimal();
                zhys.Sbf = br.ReadDecimal();
                zhys.Sbjc = br.ReadDecimal();
                zhys.Sbjj = br.ReadDecimal();
                zhys.Sj = br.ReadDecimal();
                zhys.Sjgcl = br.ReadDecimal();
                zhys.QdQuantity = br.ReadDecimal();
                zhys.Sjxh = br.ReadInt32();
                zhys.Sl_Before = br.ReadDecimal();
                zhys.Tzbz = br.ReadString();
                // Setting Width stores the saved value into _width, but Parent is null here. The
                // getter returns that value until the item is attached to a parent.
                zhys.Width = br.ReadInt32();
                zhys.Xh = br.ReadString();
                zhys.Ysid = br.ReadInt32();
                zhys.Ysid_Gl = br.ReadInt32();
                zhys.Yssl = br.ReadDecimal();
                zhys.Zcf = br.ReadDecimal();
                zhys.Zcjc = br.ReadDecimal();
                zhys.Zcjj = br.ReadDecimal();
                zhys.Zgf = br.ReadDecimal();
                zhys.Zghj = br.ReadDecimal();
                zhys.Zgr = br.ReadDecimal();
                zhys.Zhdj = br.ReadDecimal();
                zhys.Zhdj_Before = br.ReadDecimal();
                zhys.Zhhj = br.ReadDecimal();
                zhys.Zhhj_Before = br.ReadDecimal();
                zhys.Zhmc = br.ReadString();
                zhys.Zhxs = br.ReadInt32();
                zhys.ZmColor = br.ReadString();
                zhys.Zmlb = br.ReadString();
                zhys.Zmlx = br.ReadInt32();
                zhys.Zybj = br.ReadString();
                zhys.Glxs = br.ReadDecimal();
                zhys.Gcljss = br.ReadString();
                zhys.Dfzj = br.ReadDecimal();
                // Each detail record is read by ProjectCalcDetail with the same version number, so
                // its own layout can vary by version too.
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    zhys.ListGclJss.Add(ZaoJia_GC_Gcljss.ReadFromStream(br, intbanben));
                }
                // These three checks all stop at the same point. Only files of version 805 or
                // later hold the block below.
                if (intbanben < 800) return zhys;
                if (intbanben < 801) return zhys;
                if (intbanben < 805) return zhys;
                zhys.Zjf = br.ReadDecimal();
                zhys.Zjgcf = br.ReadDecimal();
                zhys.Jbzjf = br.ReadDecimal();
                zhys.Deqtf = br.ReadDecimal();
                zhys.Lxgcf = br.ReadDecimal();
                zhys.Qtzjf = br.ReadDecimal();
                zhys.Dyjsgzjf = br.ReadDecimal();
                zhys.Yjsgzjf = br.ReadDecimal();
                zhys.Aqwmlzcsf = br.ReadDecimal();
                zhys.Qtzjfqtf = br.ReadDecimal();
                zhys.Xcjf = br.ReadDecimal();
                zhys.Lsssf = br.ReadDecimal();
                zhys.Xcglf = br.ReadDecimal();
                zhys.Jctz = br.ReadDecimal();
                zhys.Cljc = br.ReadDecimal();
                zhys.Ybhntjc = br.ReadDecimal();
                zhys.Jjf = br.ReadDecimal();
                // Lr and Sj are read again here, overwriting the values read earlier in this
                // record.
                zhys.Lr = br.ReadDecimal();
                zhys.Zhuangcjj = br.ReadDecimal();
                zhys.Zhuangcjc = br.ReadDecimal();
                zhys.Zhuangcf = br.ReadDecimal();
                zhys.Sj = br.ReadDecimal();
                zhys.Sbdj = br.ReadDecimal();
                zhys.Yzf = br.ReadDecimal();
                zhys.Cgbgf = br.ReadDecimal();
                zhys.Jxcc = br.ReadDecimal();
                zhys.Jxyrgjc = br.ReadDecimal();
                zhys.Jxyrgjj = br.ReadDecimal();
                zhys.Deqtffl = br.ReadDecimal();
                zhys.Zyjstkbm = br.ReadString();

                // Each later check matches one block appended in WriteToStream. A file of version
                // v contains exactly the blocks whose threshold is at or below v.
                if (intbanben < 816) return zhys;
                zhys.Jxylf = br.ReadDecimal();

                if (intbanben < 817) return zhys;
                zhys.Cg = br.ReadDecimal();
                zhys.Sw = br.ReadDecimal();
                zhys.Jxg = br.ReadDecimal();
                zhys.Qtgc = br.ReadDecimal();
                zhys.Qtgc1 = br.ReadDecimal();
                zhys.Djf = br.ReadDecimal();
                zhys.Yjf = br.ReadDecimal();
                zhys.Yef = br.ReadDecimal();
                zhys.Gyf = br.ReadDecimal();
                zhys.Fsf = br.ReadDecimal();
                zhys.Yhf = br.ReadDecimal();
                zhys.Xcf = br.ReadDecimal();
                zhys.Zyf = br.ReadDecimal();
                zhys.Qtgc2 = br.ReadDecimal();
                zhys.Sff = br.ReadDecimal();
                zhys.Jbf = br.ReadDecimal();
                zhys.Yff = br.ReadDecimal();
                zhys.Tqf = br.ReadDecimal();
                zhys.Qnf = br.ReadDecimal();
                zhys.Cwf = br.ReadDecimal();
                zhys.Gf = br.ReadDecimal();
                zhys.Ylf = br.ReadDecimal();
                zhys.Syf = br.ReadDecimal();
                zhys.Ybf = br.ReadDecimal();
                zhys.Gsf = br.ReadDecimal();
                zhys.Zff = br.ReadDecimal();
                zhys.Fzsc = br.ReadDecimal();
                if (intbanben < 818) return zhys;
                zhys.Sptjj = br.ReadDecimal();
                zhys.Sptjc = br.ReadDecimal();
                zhys.Jxrgf = br.ReadDecimal();
                zhys.Code = br.ReadString();
                zhys.Jsgs = br.ReadString();
                zhys.Jsxh = br.ReadInt32();
                if (intbanben < 819) return zhys;
                zhys.QdID = br.ReadInt32();
                zhys.Xmlb = br.ReadString();
                zhys.IsZd = br.ReadBoolean();
                zhys.IsDj = br.ReadBoolean();
                zhys.Jsjjzb = br.ReadDecimal();
                zhys.Fybl = br.ReadDecimal();
                zhys.Txf = br.ReadDecimal();
                if (intbanben < 822) return zhys;
                zhys.Zjgc = br.ReadDecimal();
                zhys.Jagcf = br.ReadDecimal();
                zhys.Wmf = br.ReadDecimal();
                zhys.Abf = br.ReadDecimal();
                zhys.Lsf = br.ReadDecimal();
                zhys.Ndjf = br.ReadDecimal();
                zhys.Zjyhjjf = br.ReadDecimal();
                if (intbanben < 823) return zhys;
                zhys.IsTxy = br.ReadBoolean();
                return zhys;
            }
            catch (Exception ex)
            {
                // The item is logged under another class name, and the caller only sees null.
                GlobalZaoJia.WriteLog("反序列化ZaoJia_GC_Zhys出错，原因：" + ex.Message);
                return null;
            }
        }


        #endregion


        /// <summary>
        /// Deserialization constructor. Each stored entry is matched to a field declared on this
        /// class by name. Entries named like auto-property backing fields are mapped to the
        /// property instead, e.g. "&lt;Sj&gt;k__BackingField" → Substring(1, IndexOf('&gt;') − 1) →
        /// "Sj". An entry whose field or property no longer exists is skipped. The "版本" entry is
        /// read but not used. Any exception stops the loop silently and leaves the object partly
        /// filled.
        /// </summary>
        private ZaoJia_GC_Zhys(SerializationInfo info, StreamingContext stream)
        {
            // These defaults are set first, so a stream that has no value for them still gives a
            // visible, expanded row with the base indent of 12.
            _width = 12;
            _isexpand = true;
            _isvisible = true;
            try
            {
                var z = this.GetType();
                var typeProperties = info.GetEnumerator();
                while (typeProperties.MoveNext())
                {
                    var field = typeProperties.Current;
                    FieldInfo fieldInfo = null;
                    switch (field.Name)
                    {
                        case "版本":
                            var value = (int)field.Value;
                            break;
                        default:
                            fieldInfo = z.GetField(field.Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                            if (fieldInfo == null)
                            {
                                if (field.Name.Contains("k__BackingField"))
                                {
                                    string strName = field.Name.Substring(1, field.Name.IndexOf('>') - 1);
                                    PropertyInfo info2 = z.GetProperty(strName);
                                    if (info2 == null) continue;
                                    // Assigning through the property runs its setter, so rounding,
                                    // length limits and change notifications apply to these
                                    // values.
                                    info2.SetValue(this, field.Value, null);
                                }
                            }
                            else
                            {
                                // A direct field write skips the property setters, so rounding and
                                // length limits are not applied to these values.
                                fieldInfo.SetValue(this, field.Value);
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
        }






        /// <summary>
        /// Deep copy through serialization. Fields marked NonSerialized come back empty on the
        /// copy: Key is 0, Parent is null, Children and ListRcj are new empty lists, and the lookup
        /// collections are recreated by SetProperty. ListRcj is therefore copied in a second pass,
        /// and each copied resource is pointed at the new item so it does not refer back to the
        /// original.
        /// </summary>
        public ZaoJia_GC_Zhys Clone()
        {
            ZaoJia_GC_Zhys z = EntityHelper.DeepCopyObjectWithSerializable<ZaoJia_GC_Zhys>(this);
            //复制定额人材机
            List<ZaoJia_GC_Dezc> ListCloneRcj = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Dezc>>(this.ListRcj);
            z.ListRcj.AddRange(ListCloneRcj);
            ListCloneRcj.ForEach(o => o.DeParent = z);
            return z;
        }

        /// <summary>
        /// Runs after formatter deserialization. It recreates the NonSerialized collections, which
        /// arrive as null, so that code can add to them without null checks.
        /// </summary>
        [OnDeserialized]
        private void SetProperty(StreamingContext sc)
        {
            if (QdRcj == null)
            {
                QdRcj = new List<ZaoJia_GC_QdRcj>();
            }
            if (Children == null)
            {
                Children = new List<ZaoJia_GC_Zhys>();
            }
            if (ListGclJss == null)
            {
                ListGclJss = new ObservableCollection<ZaoJia_GC_Gcljss>();
            }
            if (ShaJiangGl == null)
            {
                ShaJiangGl = new List<ZaoJia_GC_Zhys>();
            }
            if (BShaJiangGl == null)
            {
                BShaJiangGl = new Dictionary<ZaoJia_GC_Zhys, string>();
            }
            if (ShuaY == null)
            {
                ShuaY = new List<ZaoJia_GC_Zhys>();
            }
            if (ShuaYGl == null)
            {
                ShuaYGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            }
            if (AzFyDe == null)
            {
                AzFyDe = new List<ZaoJia_GC_Zhys>();
            }
            if (AzDe == null)
            {
                AzDe = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            }
            if (Zhujb == null)
            {
                Zhujb = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            }
            if (ZhujbGl == null)
            {
                ZhujbGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
            }
        }

        public List<ZaoJia_GC_QdRcj> QdRcj { get; set; }


        private int _EditFlag;
        public int EditFlag
        {
            get
            {
                return _EditFlag;

            }
            set
            {
                if (_EditFlag != value)
                {
                    _EditFlag = value;
                    OnPropertyChanged("EditFlag");
                }
            }
        }

        /// <summary>
        /// Stored indent. It is used only for a root row; see the Width getter.
        /// </summary>
        private int _width;
        /// <summary>
        /// 表格内缩进宽度(不可编辑)
        /// </summary>
        public int Width//缩进宽度
        {
            // Indent grows by 12 per tree level: root 12, child 24, grandchild 36. A stored value
            // on a child is ignored while it has a parent.
            get
            {
                if (_parent == null)
                {
                    return _width;
                }
                else
                    return _parent.Width + 12;
            }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        private bool _isexpand;
        /// <summary>
        /// 节点是否展开(不可编辑)
        /// </summary>
        public bool IsExpand
        {
            get
            {
                return _isexpand;
            }
            // Changing the flag updates visibility of the whole subtree before the grid is
            // notified.
            set
            {
                if (value != _isexpand)
                {
                    _isexpand = value;
                    Expand(this, _isexpand);
                    this.OnPropertyChanged("IsExpand");
                }
            }
        }
        private bool _isvisible;
        /// <summary>
        /// 是否显示(不可编辑)
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isvisible;
            }
            set
            {
                if (_isvisible != value)
                {
                    _isvisible = value;
                    this.OnPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// Read-only in effect: the setter exists only so writers and binders can assign a value,
        /// which is dropped.
        /// </summary>
        public int Count
        {
            get
            {
                return Children != null ? Children.Count : 0;
            }
            set
            {
            }
        }

        #region 附件定义
        public string Qfjs { get; set; }

        public List<ZaoJia_GC_Zhys> AzFyDe
        {
            get
            {
                return _AzFyDe;
            }
            set
            {
                this._AzFyDe = value;

                this.OnPropertyChanged("AzFyDe");   

            }
        }
        public Dictionary<ZaoJia_GC_Zhys, decimal> AzDe
        {
            get
            {
                return _AzDe;
            }
            set
            {
                this._AzDe = value;

                this.OnPropertyChanged("AzDe");
            }
        }
        public Dictionary<ZaoJia_GC_Zhys, decimal> Zhujb
        {
            get
            {
                return _Zhujb;
            }
            set
            {
                this._Zhujb = value;

                this.OnPropertyChanged("Zhujb");
            }
        }
        public Dictionary<ZaoJia_GC_Zhys, decimal> ZhujbGl
        {
            get
            {
                return _ZhujbGl;
            }
            set
            {
                this._ZhujbGl = value;

                this.OnPropertyChanged("ZhujbGl");
            }
        }
        #endregion



        #region 清单定义
        /// <summary>
        /// 清单名称
        /// </summary>
        private string _Mc;
        public string Mc
        {
            get
            {
                return this._Mc;
            }
            // A null value leaves _Mc unchanged but still raises the notification. For bill items
            // ("清") the combined name Zhmc is rebuilt from the name, the features and the work
            // content. The same code is in the Qdtz and QdGznr setters, so all three have to
            // change together.
            set
            {
                if (this._Mc != value)
                {
                    if (value != null)
                    {
                        this._Mc = value;
                        if (Zmlb == "清")
                        {
                            // Example: Mc "A", Qdtz "B", QdGznr empty gives Zhmc "A", newline,
                            // "【项目特征】", newline, "B". A section is added only when its text is not
                            // null or empty.
                            StringBuilder ssb = new StringBuilder(this._Mc);
                            if (!string.IsNullOrEmpty(Qdtz))
                            {
                                ssb.AppendLine();
                                ssb = ssb.AppendLine("【项目特征】");
                                ssb = ssb.Append(Qdtz);
                            }
                            if (!string.IsNullOrEmpty(QdGznr))
                            {
                                ssb.AppendLine();
                                ssb = ssb.AppendLine("【工作内容】");
                                ssb = ssb.Append(QdGznr);
                            }
                            this.Zhmc = ssb.ToString();

                        }
                       
                    }
                    this.OnPropertyChanged("Mc");
                }
            }


        }

        /// <summary>
        /// 清单代码
        /// </summary>
        private string _Bh;
        public string Bh
        {
            get
            {
                return this._Bh;
            }
            // Codes are limited to 80 characters only when Fbcch is 0. A longer value is dropped
            // without an error, and a null value throws there on Length. When Fbcch is not 0 any
            // length is taken.
            set
            {
                if (this._Bh != value)
                {
                    if (this.Fbcch == 0)
                    {
                        if (value.Length <= 80) //不能大于80
                        {
                           
                            _Bh = value;


                            // Writing property sets Bh again with the same text. Because _Bh
                            // already equals it, this only raises extra notifications for "Bh" and
                            // "property".
                            this.property = value;
                        }
                    }
                    else
                    {
                        _Bh = value;


                        this.property = value;
                    }
                }
                // Raised even when the value did not change or was rejected, so the grid
                // redisplays the stored code.
                this.OnPropertyChanged("Bh");
            }
        }
        /// <summary>
        /// 单位
        /// </summary>
        private string _Dw;
        public string Dw
        {
            get
            {
                return this._Dw;
            }
            // The unit may be at most 20 characters; a longer value is dropped but still notified.
            // A null value throws on Length.
            set
            {
                if (this._Dw != value)
                {
                    if (value.Length <= 20)//不能大于20
                    {
                        if (this.Zmlb == "独")
                        {
                            // For "独" items, the unit is also copied to the resource whose code is
                            // "CL-" plus this item's code, so both keep the same unit. This uses
                            // the current Bh, so Bh must be set before Dw.
                            this.ListRcj.Where(o => o.Bh == "CL-" + Bh).ForEach(o => o.Dw = value);
                        }
                        this._Dw = value;
                    }

                    this.OnPropertyChanged("Dw");
                }
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        private string _Bz;
        public string Bz
        {
            get
            {
                return this._Bz;
            }
            // A remark over 255 characters is dropped without a notification. A null value throws
            // on Length.
            set
            {
                if (this._Bz != value)
                {
                    if (value.Length <= 255)//不能大于255
                    {
                        this._Bz = value;
                        this.OnPropertyChanged("Bz");
                    }
                }
            }
        }
        /// <summary>
        /// 工作方式
        /// </summary>
        private string _Gzlx;
        public string Gzlx
        {
            get
            {
                return this._Gzlx;
            }
            set
            {
                if (this._Gzlx != value)
                {
                    this._Gzlx = value;
                    this.OnPropertyChanged("Gzlx");
                }
            }
        }
        /// <summary>
        /// 清单特征
        /// </summary>
        private string _Qdtz;
        public string Qdtz
        {
            get
            {
                return this._Qdtz;

            }
            set
            {
                if (this._Qdtz != value)
                {
                    this._Qdtz = value;
                    if (Zmlb == "清")
                    {
                        StringBuilder ssb = new StringBuilder(this._Mc);
                        if (!string.IsNullOrEmpty(Qdtz))
                        {
                            ssb.AppendLine();
                            ssb = ssb.AppendLine("【项目特征】");
                            ssb = ssb.Append(Qdtz);
                        }
                        if (!string.IsNullOrEmpty(QdGznr))
                        {
                            ssb.AppendLine();
                            ssb = ssb.AppendLine("【工作内容】");
                            ssb = ssb.Append(QdGznr);
                        }
                        this.Zhmc = ssb.ToString();

                    }
                    this.OnPropertyChanged("Qdtz");

                }
            }
        }

        /// <summary>
        /// 工作内容
        /// </summary>
        private string _QdGznr;
        public string QdGznr
        {
            get
            {

                return this._QdGznr;
            }
            set
            {
                if (this._QdGznr != value)
                {
                    this._QdGznr = value;
                    if (Zmlb == "清")
                    {
                        StringBuilder ssb = new StringBuilder(this._Mc);
                        if (!string.IsNullOrEmpty(Qdtz))
                        {
                            ssb.AppendLine();
                            ssb = ssb.AppendLine("【项目特征】");
                            ssb = ssb.Append(Qdtz);
                        }
                        if (!string.IsNullOrEmpty(QdGznr))
                        {
                            ssb.AppendLine();
                            ssb = ssb.AppendLine("【工作内容】");
                            ssb = ssb.Append(QdGznr);
                        }
                        this.Zhmc = ssb.ToString();

                    }
                    this.OnPropertyChanged("QdGznr");

                }
            }
        }
        /// <summary>
        /// 清单计算公式
        /// </summary>
        private string _QdJsgz;
        public string QdJsgz
        {
            get
            {
                return this._QdJsgz;
            }
            set
            {
                if (this._QdJsgz != value)
                {
                    this._QdJsgz = value;
                    this.OnPropertyChanged("QdJsgz");
                }
            }
        }
        /// <summary>
        /// 清单类别 1:项目清单 0:措施清单
        /// </summary>
        public int Qdlb { get; set; }

        private bool _QdtzEnable;
        /// <summary>
        /// 只要是管局所规定的清单项目都不能进行编辑
        /// </summary>
        public bool QdtzEnable
        {
            get { return _QdtzEnable; }
            set { if (_QdtzEnable != value) { _QdtzEnable = value; OnPropertyChanged("QdtzEnable"); } }
        }
        private string _Zybj;
        /// <summary>
        /// 清单是锁定的还是非锁定的
        /// </summary>
        public string Zybj
        {
            get
            {
                return this._Zybj;
            }
            // Locking only affects editability for rows with Fbcch above 0: the value "锁" disables
            // QdtzEnable and any other value enables it. Rows with Fbcch 0 keep their current
            // QdtzEnable.
            set
            {
                if (this._Zybj != value)
                {
                    this._Zybj = value;
                    if (Fbcch > 0)
                        QdtzEnable = _Zybj != "锁";
                    this.OnPropertyChanged("Zybj");
                }
            }
        }

        private bool _IsBzj;
        public bool IsBzj { get { return _IsBzj; } set { if (_IsBzj != value) { _IsBzj = value; OnPropertyChanged("IsBzj"); } } }
        private int _NewFbcch;
        public int NewFbcch { get { return _NewFbcch; } set { if (_NewFbcch != value) { _NewFbcch = value; OnPropertyChanged("NewFbcch"); } } }
        private bool _IsZyqd;
        public bool IsZyqd { get { return _IsZyqd; } set { if (_IsZyqd != value) { _IsZyqd = value; OnPropertyChanged("IsZyqd"); } } }
        private int _Qfid;
        public int Qfid { get { return _Qfid; } set { if (_Qfid != value) { _Qfid = value; OnPropertyChanged("Qfid"); } } }

        /// <summary>
        /// Null is stored as empty, so code reading Tzbz after assigning through this setter never
        /// gets null.
        /// </summary>
        public string Tzbz { get { return _Tzbz; } set { if (_Tzbz != value) { _Tzbz = value; if (_Tzbz == null) { _Tzbz = string.Empty; } OnPropertyChanged("Tzbz"); } } }
        private string _Tzbz;
        public int Fbcch { get; set; }
        public decimal Glxs { get; set; }
        public decimal DlMbgjSl { get; set; }
        #endregion

        #region 汇总信息
        public string _ZmColor;
        public string ZmColor
        {
            get
            {
                return this._ZmColor;
            }
            set
            {
                if (this._ZmColor != value)
                {
                    this._ZmColor = value;
                    this.OnPropertyChanged("ZmColor");
                }
            }
        }

     

        /// <summary>
        /// 折默类别 母 明 独 清 预 被
        /// </summary>
        private string _Zmlb;
        public string Zmlb { get { return _Zmlb; } set { if (_Zmlb != value) { _Zmlb = value; OnPropertyChanged("Zmlb"); } } }

        /// <summary>
        /// 折默类型 （标准：真假母 子 清单）
        /// </summary>
        public int Zmlx { get; set; }
        #endregion backknow

        #region 工程量计算


        public decimal Sjgcl { get; set; }
        /// <summary>
        /// 工程量
        /// </summary>
        private decimal _Yssl;
        public decimal Yssl
        {
            get
            {
                return this._Yssl;
            }
            // The comparison uses the unrounded value, and the stored quantity is then rounded to
            // 6 places away from zero, e.g. 1.2345675 becomes 1.234568. A value that rounds to the
            // current one still raises a notification.
            set
            {
                if (this._Yssl != value)
                {
                    this._Yssl = Decimal.Round(value, 6, MidpointRounding.AwayFromZero);
                    this.OnPropertyChanged("Yssl");
                }
            }
        }
        public decimal QdQuantity { get; set; }
        #endregion

        #region 数量去向
        /// <summary>
        /// 现场变更单
        /// </summary>
        private decimal _Cysl;
        public decimal Cysl
        {
            get
            {
                return this._Cysl;
            }
            set
            {

                if (this._Cysl != value)
                {
                    // Rounded to 6 places away from zero, the same way as Yssl.
                    this._Cysl = Decimal.Round(value,6,MidpointRounding.AwayFromZero);
                    this.OnPropertyChanged("Cysl");

                }
            }
        }
        #endregion


        public decimal Jsjjzb { get; set; }
        public decimal Fybl { get; set; }

        #region Zzzbm
        private string _Zhmc;
        /// <summary>
        /// Null is ignored, so Zhmc keeps its last value. This is why the combined-name builders
        /// can assign to it without a null check.
        /// </summary>
        public string Zhmc { get { return this._Zhmc; } set { if (_Zhmc != value) { if (value != null) { _Zhmc = value; OnPropertyChanged("Zhmc"); } } } }
        #endregion

        #region 综合单价（预算）
        /// <summary>
        /// 计算人工费
        /// </summary>
        private decimal _Rgf;
        public decimal Rgf
        {
            get { return _Rgf; }
            set { if (_Rgf != value) { _Rgf = value; OnPropertyChanged("Rgf"); } }
        }
        /// <summary>
        /// 算计材料费
        /// </summary>
        public decimal _Clf;
        public decimal Clf
        {
            get
            {
                return _Clf;
            }
            set
            {
                if (_Clf != value)
                {
                    _Clf = value;
                    OnPropertyChanged("Clf");
                }
            }
        }
        /// <summary>
        /// 算计机械费
        /// </summary>
        public decimal _Jxf;
        public decimal Jxf
        {
            get
            {
                return _Jxf;
            }
            set
            {
                if (_Jxf != value)
                {
                    _Jxf = value;
                    OnPropertyChanged("Jxf");
                }
            }
        }
        private decimal _Zgf;
        public decimal Zgf
        {
            get { return _Zgf; }
            set { if (_Zgf != value) { _Zgf = value; OnPropertyChanged("Zgf"); } }
        }
        /// <summary>
        /// 管理费
        /// </summary>
        private decimal _Glf;
        public decimal Glf
        {
            get { return _Glf; }
            set { if (_Glf != value) { _Glf = value; OnPropertyChanged("Glf"); } }
        }
        /// <summary>
        /// 利润
        /// </summary>
        private decimal _Lr;
        public decimal Lr
        {
            get { return _Lr; }
            set { if (_Lr != value) { _Lr = value; OnPropertyChanged("Lr"); } }
        }
        /// <summary>
        /// 风险费
        /// </summary>
        private decimal _Fxf;
        public decimal Fxf
        {
            get
            {
                return _Fxf;
            }
            set
            {
                if (_Fxf != value)
                {
                    _Fxf = value;
                    OnPropertyChanged("Fxf");
                }
            }
        }
        private decimal _Zhdj;
        public decimal Zhdj
        {
            get { return _Zhdj; }
            set { if (_Zhdj != value) { _Zhdj = value; OnPropertyChanged("Zhdj"); } }
        }

        private decimal _ZhdjQd;
        private bool _ZhdjSuoding;
        private decimal _Zhhj;
        public decimal Zhhj
        {
            get { return _Zhhj; }
            set { if (_Zhhj != value) { _Zhhj = value; OnPropertyChanged("Zhhj"); } }
        }
        /// <summary>
        /// 暂估材费
        /// </summary>
        private decimal _Zghj;
        public decimal Zghj
        {
            get { return _Zghj; }
            set { if (_Zghj != value) { _Zghj = value; OnPropertyChanged("Zghj"); } }
        }
        public decimal Zgr { get; set; }
        /// <summary>
        /// 管理费费率
        /// </summary>
        private decimal _Glffl;
        public decimal Glffl
        {
            get { return _Glffl; }
            // Rates are kept to 4 places away from zero, e.g. 0.12345 becomes 0.1235.
            set { if (_Glffl != value) { _Glffl = Decimal.Round(value, 4, MidpointRounding.AwayFromZero); OnPropertyChanged("Glffl"); } }
        }
        /// <summary>
        /// 利润费率
        /// </summary>
        private decimal _Lrfl;
        public decimal Lrfl
        {
            get { return _Lrfl; }
            // Rounded to 4 places away from zero, the same way as Glffl.
            set { if (_Lrfl != value) { _Lrfl = Decimal.Round(value, 4, MidpointRounding.AwayFromZero); OnPropertyChanged("Lrfl"); } }
        }
        public decimal Sjfl { get; set; }
        /// <summary>
        /// 风险费率
        /// </summary>
        private decimal _Fxfl;
        public decimal Fxfl
        {
            get { return _Fxfl; }
            set { if (_Fxfl != value) { _Fxfl = value; OnPropertyChanged("Fxfl"); } }
        }

        private decimal _Dfzj;
        /// <summary>
        /// 定额直接费
        /// </summary>

        public decimal Dfzj
        {
            get
            {
                return _Dfzj;
            }
            set
            {
                if (_Dfzj != value)
                {
                    _Dfzj = value;
                    OnPropertyChanged("Dfzj");
                }
            }
        }
        private string _Gcljss;
        public string Gcljss
        {
            get
            {
                return this._Gcljss;
            }
            set
            {
                if (this._Gcljss != value)
                {
                    this._Gcljss = value;
                    this.OnPropertyChanged("Gcljss");
                }
            }
        }


        /// <summary>
        /// 工程量计算列表
        /// </summary>
        private ObservableCollection<ZaoJia_GC_Gcljss> _ListGclJss;
        public ObservableCollection<ZaoJia_GC_Gcljss> ListGclJss
        {
            get { return _ListGclJss; }
            set { if (_ListGclJss != value) { _ListGclJss = value; OnPropertyChanged("ListGclJss"); } }
        }

        #region 增加增加直接费和定额其他费用
        public decimal DeZcDj { get { return _DeZcDj; } set { if (_DeZcDj != value) { _DeZcDj = value; OnPropertyChanged("DeZcDj"); } } }
        private decimal _DeZcDj;

        public decimal DeZcHj { get { return _DeZcHj; } set { if (_DeZcHj != value) { _DeZcHj = value; OnPropertyChanged("DeZcHj"); } } }
        private decimal _DeZcHj;
        #endregion



        public int Zhxs { get; set; }
        #endregion
        #region new 2012-04-26 取费参数
        public decimal Abf { get; set; }
        public decimal Zjgc { get; set; }
        public decimal Jagcf { get; set; }
        public decimal Wmf { get; set; }
        public decimal Lsf { get; set; }
        public decimal Ndjf { get; set; }
        public decimal Zjyhjjf { get; set; }
        public bool IsTxy { get; set; }
        public decimal Txf { get; set; }
        public decimal Gf { get; set; }
        public decimal Fsf { get; set; }
        public decimal Fcf { get; set; }

        public decimal Sj { get; set; }
        public decimal Zff { get; set; }
        public decimal Gsf { get; set; }
        public decimal Zcf { get; set; }
        public decimal Sff { get; set; }
        public decimal Jbf { get; set; }
        public decimal Cwf { get; set; }
        public decimal Yef { get; set; }
        public decimal Djf { get; set; }
        public decimal Yjf { get; set; }
        public decimal Gyf { get; set; }
        public decimal Qnf { get; set; }
        public decimal Tqf { get; set; }
        public decimal Fzsc { get; set; }
        public decimal Syf { get; set; }
        public decimal Ylf { get; set; }
        public decimal Ybf { get; set; }
        public decimal GdHeight { get; set; }
        public decimal GdWidth { get; set; }
        public decimal Yhf { get; set; }
        public decimal Xcf { get; set; }
        public decimal Zyf { get; set; }
        public decimal Zhuangcjj { get; set; }
        public decimal Zhuangcjc { get; set; }
        public decimal Qtgc1 { get; set; }
        public decimal Qtgc { get; set; }
        public decimal Jxg { get; set; }
        public decimal Sw { get; set; }
        public decimal Cg { get; set; }
        public decimal Yff { get; set; }
        public decimal Lsssf { get; set; }
        public decimal Xcglf { get; set; }
        public decimal Dejxf { get; set; }
        public decimal Declf { get; set; }
        public decimal Dergf { get; set; }
        public decimal Dezjf { get; set; }
        public string DekID { get; set; }
        public decimal Ybhntjc { get; set; }
        public decimal Aqwmlzcsf { get; set; }
        public decimal Cljc { get; set; }
        public decimal Zcjc { get; set; }
        public decimal Jxjc { get; set; }
        public decimal Rgjc { get; set; }
        public decimal Sbjc { get; set; }
        public decimal Sbf { get; set; }
        public decimal Fcjc { get; set; }
        public decimal Qtzjfqtf { get; set; }
        public decimal Clfxf { get; set; }
        public decimal Clfxffl { get; set; }
        public decimal Jxyrgjc { get; set; }
        public decimal Jxyrgjj { get; set; }

        public decimal Jxcc { get; set; }
        public decimal Jxylf { get; set; }
        public decimal Dyjsgzjf { get; set; }
        public decimal Lxgcf { get; set; }
        public decimal Yjsgzjf { get; set; }

        public decimal Qtgc2 { get; set; }
        public decimal Sl_Before { get; set; }
        public decimal Fl_Before { get; set; }
        public decimal Zhdj_Before { get; set; }
        public decimal Zhhj_Before { get; set; }
        private decimal _Jsjs;
        public decimal Jsjs { get { return _Jsjs; } set { if (_Jsjs != value) { _Jsjs = value; OnPropertyChanged("Jsjs"); } } }
        private decimal _Fl;
        public decimal Fl { get { return _Fl; } set { if (_Fl != value) { _Fl = value; OnPropertyChanged("Fl"); } } }
        public decimal Rgjj { get; set; }
        public decimal Jxjj { get; set; }
        public decimal Zcjj { get; set; }
        public decimal Sbjj { get; set; }
        public decimal Fcjj { get; set; }
        /// <summary>
        /// These flag setters notify on every assignment, even when the value did not change.
        /// </summary>
        public bool IsShaJiang { get { return _IsShaJiang; } set { _IsShaJiang = value; OnPropertyChanged("IsShaJiang"); } }




        public List<ZaoJia_GC_Zhys> ShaJiangGl { get { return _ShaJiangGl; } set { _ShaJiangGl = value; OnPropertyChanged("ShaJiangGl"); } }
        public Dictionary<ZaoJia_GC_Zhys, string> BShaJiangGl { get { return _BShaJiangGl; } set { _BShaJiangGl = value; OnPropertyChanged("BShaJiangGl"); } }
        public bool IsBengsong { get { return _IsBengsong; } set { _IsBengsong = value; OnPropertyChanged("IsBengsong"); } }
        public List<ZaoJia_GC_Zhys> ShuaY { get { return _ShuaY; } set { _ShuaY = value; OnPropertyChanged("ShuaY"); } }//匹配刷油
        public Dictionary<ZaoJia_GC_Zhys, decimal> ShuaYGl { get { return _ShuaYGl; } set { _ShuaYGl = value; OnPropertyChanged("ShuaYGl"); } } //匹配刷油

        private bool _IsShaJiang;
        /// <summary>
        /// The lookup collections below are not serialized. Each must be recreated in both
        /// constructors and in SetProperty, or it is null after a clone or after loading.
        /// </summary>
        [NonSerializedAttribute]
        private List<ZaoJia_GC_Zhys> _ShaJiangGl;// 配置砂浆
        [NonSerializedAttribute]
        private Dictionary<ZaoJia_GC_Zhys, string> _BShaJiangGl;//背砂浆（配置砂浆计算成果）
        private bool _IsBengsong;

        [NonSerializedAttribute]
        private List<ZaoJia_GC_Zhys> _ShuaY;
        [NonSerializedAttribute]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _ShuaYGl;
        [NonSerializedAttribute]
        private List<ZaoJia_GC_Zhys> _AzFyDe;
        [NonSerializedAttribute]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _AzDe;
        [NonSerializedAttribute]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _Zhujb;
        [NonSerializedAttribute]
        private Dictionary<ZaoJia_GC_Zhys, decimal> _ZhujbGl;
        #endregion
        #region new

        public bool IsSpt { get { return _IsSpt; } set { _IsSpt = value; OnPropertyChanged("IsSpt"); } }//sptf是否有砂浆完成品
        private bool _IsSpt;

       
        #endregion


        /// <summary>
        /// Parent and Children are not serialized, so a copied or loaded item arrives detached. The
        /// tree must be rebuilt by whoever loads it.
        /// </summary>
        [NonSerialized]
        private ZaoJia_GC_Zhys _parent;

        [NonSerialized]
        private List<ZaoJia_GC_Zhys> _Children;

        /// <summary>
        /// Collapsing hides every descendant. Expanding shows only the direct children and recurses
        /// with each child's own IsExpand, so a subtree that was collapsed stays hidden inside a
        /// reopened parent. Data must be a CostItem2, or the cast throws.
        /// </summary>
        public void Expand(IDefGroupRow data, bool IsExpand)//=====将当前子目的子目收缩隐藏
        {
            foreach (var child in ((ZaoJia_GC_Zhys)data).Children)
            {
                if (!IsExpand)
                {
                    child.IsVisible = false;
                    Expand(child, IsExpand);
                }
                else
                {
                    child.IsVisible = true;
                    Expand(child, child.IsExpand);
                }
            }
        }
        #region new
        public List<ZaoJia_GC_Zhys> Mbgjcg { get; set; }

        /// <summary>
        /// Created on first read, so Children is never null even after deserialization or a clone.
        /// </summary>
        public List<ZaoJia_GC_Zhys> Children { get { if (_Children == null) { _Children = new List<ZaoJia_GC_Zhys>(); } return _Children; } set { _Children = value; } }

        public ZaoJia_GC_Zhys Parent { get { return this._parent; } set { if (value != _parent) { this._parent = value; OnPropertyChanged("Parent"); } } }

        public bool HasMbgj { get; set; }

        public int PYsid { get; set; }

        public int Ysid { get; set; }

        public int Ysid_Gl { get; set; }

        public int RcjID;

        [NonSerialized]
        private List<ZaoJia_GC_Dezc> _ListRcj;
        /// <summary>
        /// Created lazily for the same reason as Children, because the backing field is not
        /// serialized.
        /// </summary>
        public List<ZaoJia_GC_Dezc> ListRcj { get { if (_ListRcj == null) { _ListRcj = new List<ZaoJia_GC_Dezc>(); } return _ListRcj; } set { _ListRcj = value; } }
        #endregion
        public decimal KzjDj { get { return kzjDj; } set { if (value != kzjDj) { kzjDj = value; OnPropertyChanged("KzjDj"); } } }
        private decimal kzjDj;
        /// <summary>控制价比率: how far Zhdj lies from KzjDj, in percent.</summary>
        public decimal KzjBl { get { return kzjBl; } set { if (value != kzjBl) { kzjBl = value; OnPropertyChanged("KzjBl"); } } }
        private decimal kzjBl;

        /// <summary>
        /// Alias for Bh. Setting it goes through the Bh setter and its length rule, and a null
        /// value throws on ToString.
        /// </summary>
        public object property { get { return this.Bh; } set { this.Bh = value.ToString(); this.OnPropertyChanged("property"); } }
        public bool HasGlde { get; set; }
        /// <summary>暂估 / 甲供 / 主要材料 flags of the item (set by the MDB conversion).</summary>
        public bool IsZg { get; set; }
        public bool IsJg { get; set; }
        public bool IsZycl { get; set; }

        public Dictionary<ZaoJia_GC_Zhys, decimal> Hntcg { get; set; }

      
        public string Jsjc { get { return _Jsjc; } set { if (_Jsjc != value) { _Jsjc = value; OnPropertyChanged("Jsjc"); } } }
        private string _Jsjc;
        /// <summary>
        /// The notification name "CgDw" differs in case from the property name Cgdw. Bindings that
        /// listen for "Cgdw" get no update.
        /// </summary>
        public string Cgdw { get { return _Cgdw; } set { if (_Cgdw != value) { _Cgdw = value; OnPropertyChanged("CgDw"); } } }
        private string _Cgdw;




        //2015-02-02
        public int Azlb { get; set; }
        public decimal FeeSlot1 { get; set; }
        public decimal FeeSlot2 { get; set; }
        public decimal FeeSlot3 { get; set; }
        public decimal FeeSlot4 { get; set; }
        public decimal FeeSlot5 { get; set; }
        public decimal FeeSlot6 { get; set; }
        public decimal FeeSlot7 { get; set; }
        public decimal FeeSlot8 { get; set; }
        public decimal FeeSlot9 { get; set; }
        public decimal FeeSlot10 { get; set; }
        public string Xh { get { return _Xh; } set { if (_Xh != value) { _Xh = value; OnPropertyChanged("Xh"); } } }
        private string _Xh;
        public int Sjxh { get; set; }
        public string _Sjxh;

        public string Bzbh { get; set; }
        public string BzXs { get; set; }
        public string BzXz { get; set; }
        public decimal Gdwj { get; set; }

        public decimal Blsz { get; set; }
        public string CsXmMc { get; set; }
        public string Da { get; set; }
        public string Dl { get; set; }
        public int Dlak { get; set; }
        public string Zmmc { get; set; }
        public string fb_strQdhy { get; set; } = "";
    }

}
