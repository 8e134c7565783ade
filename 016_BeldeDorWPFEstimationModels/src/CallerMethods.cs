using System.Collections.Generic;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
#endif
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

// Methods and static names the WPF program (004) calls on the models in the forms it calls them.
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
    }
}
