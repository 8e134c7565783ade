/*
 * Static entry points for opening and saving a road-engineering project and its individual work
 * sites. Each method forwards its arguments to the matching method on GcOpenSaveInterface and
 * returns that method's success flag. Only project deserialization adds a step: once loading
 * succeeds, it attaches a fresh CostCalculator built from the loaded project. LoadDwgcDataByTread
 * and WaitLoadData hand work-site loading and waiting to the same interface.
 */
using BeldeDor.WPF.ConvertData.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 路工程打开及保存类
    /// </summary>
    public class GcOpenSave
    {
        #region 项目文件打开及保存

        /// <summary>
        /// 打开XmProject类，加载该类的数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DeserializeXmProject(string strfilePath, ref XmProject_Data xmproject, bool bolTishi = true, bool bolSj = true, bool bolShowProcess = false)
        {
            // xmproject is passed by ref, so the interface may replace the caller's instance, and
            // its result flag decides whether the calculator is attached.
            bool b= GcOpenSaveInterface.DeserializeXmProject_Inter(strfilePath, ref xmproject, bolTishi, bolSj, bolShowProcess);
            // On failure the project is left as the interface left it, and no new calculator is
            // assigned.
            if (!b) return b;
            // Building the calculator after loading means it is constructed from the newly loaded
            // data, and it overwrites any calculator already held in cal.
            xmproject.cal = new CostCalculator(xmproject);
            return true;
        }


        /// <summary>
        /// 打开项目文件工点，读取项目工点数据。
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DeserializeDWGC(ZaoJia_Property zaojiaCurrent, bool bolBf=true, bool bolTreadOpen=false ,bool bolTishi=true)
        {
            // The three flags pass through unchanged, and the interface's result is returned as
            // is.
            bool b = GcOpenSaveInterface.DeserializeDWGC_Inter(zaojiaCurrent, bolBf, bolTreadOpen, bolTishi);
            return b;
        }

        /// <summary>
        /// 保存路工程项目，等价于保存路工程、路基土石方（路工程项目中全部的独立工点）
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SerializeXmProject(string strfilePath, XmProject_Data xmprojectdata, bool isZdbf = false, bool isSdbf = false, bool bolShowProcess = false)
        {
            return GcOpenSaveInterface.SerializeXmProject_Inter(strfilePath, xmprojectdata, isZdbf, isSdbf, bolShowProcess);
        }

        /// <summary>
        ///  保存路工程项目中的单独工点
        /// </summary>
        /// <param name="xmprojectdata">路工程项目类。</param>
        /// <param name="dwgc">路工程项目工点类</param>
        /// <returns>保存是否成功</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SerializeDWGC(XmProject_Data xmprojectdata, ZaoJia_Property dwgc, bool bolShowProcess = false, bool bolBF=true,bool bolTishi=true)
        {
            // The final argument given to the interface is the literal true, independent of the
            // caller's parameters.
            return GcOpenSaveInterface.SerializeDWGC_Inter(xmprojectdata, dwgc, bolBF, bolTishi, true);
        }

        /// <summary>
        /// 等待数据加载完成
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void WaitLoadData(XmProject_Data xmprojectdata, ZaoJia_Property dwgc)
        {
            GcOpenSaveInterface.WaitLoadData(xmprojectdata, dwgc);
        }

        /// <summary>
        /// 线程加载工点数据
        /// </summary>
        /// <param name="intLx">0:只加载文件类 1:加载全部数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool LoadDwgcDataByTread(XmProject_Data xmprojectdata,ZaoJia_Property dwgc, int intLx = 1)
        {
            // intLx is forwarded unchanged, so the 0 or 1 choice is interpreted by the interface.
            return GcOpenSaveInterface.LoadDwgcDataByTread_Inter(xmprojectdata, dwgc, intLx);
        }

        #endregion 项目文件打开及保存
    }
}
