using System.Collections.Generic;
using System.Linq;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
#endif
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

// Methods and static names the WPF program (BeldeDor.WPF.ZaoJia) calls on the models in the forms it calls them.
namespace BeldeDor.WPF.ZaoJia.Models
{
    public static class ModelExtensions
    {
        /// <summary>A deep copy of a model row (binary serialization).</summary>
        public static T DeepCopyObject<T>(this T source)
        {
            return EntityHelper.DeepCopyObjectWithSerializable(source);
        }

        /// <summary>A deep copy of a model row, as the type asked for.</summary>
        public static T DeepCopy<T>(this object source)
        {
            return (T)EntityHelper.DeepCopyObjectWithSerializable(source);
        }

        /// <summary>注释: the text an operation is listed under in the undo list (its name).</summary>
        public static string ZhuShi(this Operate op)
        {
            return op.ToString();
        }
    }

    public partial class ZaoJia_Property
    {
        /// <summary>Group of the project information that the new-project dialog writes (hidden key: its name).</summary>
        public const string NewLineGUID = "NewLineGUID";

        /// <summary>Entries of that group, written by number.</summary>
        public enum e_BaseInfo { SGWJ, gcmc, htbh, bzlx, jjyj, dq, jsff, czzt, createDate, modifidedDate, lastSaveTime }

        public enum e_LockInfo { lockTime, unlockTime, updateDate }

        public enum e_yjLockInfo { lockTime, unlockTime }

        /// <summary>Node kinds (Lb): project, single project, unit project, and a unit project's sub-budget.</summary>
        public enum LbItems { xm = 1, dxgc = 2, dwgc = 3, ynbd = 4 }

        /// <summary>保存工程信息 of the entry with that number in the group.</summary>
        public bool SetValue(string key, int bm, string value)
        {
            return SetValue(key, bm.ToString(), value);
        }

        /// <summary>保存工程信息 of a value that is not text (stored as its invariant text); with no group named, the first entry with that code in any group.</summary>
        public bool SetValue(string key, string bm, object value)
        {
            string text = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            return key == null ? SetValue(bm, text) : SetValue(key, bm, text);
        }

        /// <summary>Writes the entry with that code (the value as invariant text), adding it in a group of its own name when no group holds it.</summary>
        public void AddAttribute(string bm, object value)
        {
            _Property p = DicProperty.Values.SelectMany(s => s).FirstOrDefault(s => s.Bm == bm);
            if (p == null)
            {
                p = new _Property { Bm = bm };
                if (!DicProperty.ContainsKey(bm)) DicProperty[bm] = new List<_Property>();
                DicProperty[bm].Add(p);
            }
            p.Value = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
