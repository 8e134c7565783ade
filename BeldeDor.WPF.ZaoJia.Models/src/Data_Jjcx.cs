/*
 * Holds economic-indicator data: an observable list for the view, a list used for saving, a count
 * list, a category list, and a filter flag. The constructor creates all four collections empty.
 * Dispose sets them to null, so the instance must not be used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public partial class Data_Jjcx : IDisposable
    {
        /// <summary>
        /// 经济指标分类
        /// </summary>
        public bool IsQueryFiltered = false;

        /// <summary>
        /// 经济指标软件列表-界面获取数据
        /// </summary>
        public ObservableCollection<ZaoJia_GC_JjcxList> gJjcxList;
        /// <summary>
        /// 经济指标-保存用
        /// </summary>
        public List<ZaoJia_GC_Jjcx> gJjcx;
        /// <summary>
        /// 分部分项项目数量类表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_QfflList> QfList;
        /// <summary>
        /// 实体数量类
        /// </summary>
        public List<JjcxFl> Listcsfl;
        public Data_Jjcx()
        {
            gJjcxList = new ObservableCollection<ZaoJia_GC_JjcxList>();
            gJjcx = new List<ZaoJia_GC_Jjcx>();
            QfList = new ObservableCollection<ZaoJia_GC_QfflList>();
            Listcsfl = new List<JjcxFl>();
        }

        /// <summary>
        /// 调价系数项目 分部分项类
        /// </summary>
        public void initQfList()
        {
        }



        #region IDisposable 成员

        /// <summary>
        /// Releases only references. IsQueryFiltered keeps its value, and views still bound to the
        /// old collections keep their own references.
        /// </summary>
        public void Dispose()
        {
            gJjcxList = null;
            gJjcx = null;
            QfList = null;
            Listcsfl = null;
        }

        #endregion
    }
}
