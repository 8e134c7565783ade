using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>发送文件列表 (NewXm.SendList).</summary>
    public delegate void SendfileList(List<fileinfo> filelist);

    /// <summary>发送文件打开工程: hands the loaded files to each view of a document window (receicefile).</summary>
    public delegate void SendfileList1(List<fileinfo> filelist);

    /// <summary>显示/隐藏项目: the names of the items each view shows (PdXs, ApplyFilter...).</summary>
    public delegate void ShowPlane(List<string> IsXs);

    /// <summary>刷新定额编号: reloads the item grid with or without its rate lines.</summary>
    public delegate void UpdateDingEBh(bool _showDinge);

    /// <summary>选择分部分项: selects a section in the item grid.</summary>
    public delegate void SeletFbfx(string sel, List<string> liststr);

    /// <summary>比较两个对象是否相同 (Compare&lt;T&gt;).</summary>
    public delegate bool CompareDelegate<T>(T x, T y);

    /// <summary>
    /// One row of the unit-project selection grid (SelectHgcz): its grid row, the unit project's
    /// GUID, level (Lb) and name.
    /// </summary>
    public class RecordInfo
    {
        public int RowId { get; set; }
        public string Guid { get; set; }
        public int Category { get; set; }
        public string Code { get; set; }
    }
}
