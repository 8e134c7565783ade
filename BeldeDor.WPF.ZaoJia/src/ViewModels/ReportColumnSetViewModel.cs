/*
 * Loads a report's layout from an XML file and exposes it for editing: the report title, one
 * ColumnSet per data column and one per header or footer section. It also builds fixed choice
 * lists for accuracy and alignment. All loading happens in the constructor. Unlike the other view
 * models shown, these properties raise change notification on every set, even when the value is
 * unchanged.
 */
using ActiproSoftware.Windows.Controls.Docking.Serialization;
using C1.WPF.Excel;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ReportColumnSetViewModel : ModelBase
    {
        private ReportColumnSetView _ReportColumnSetView = null;

        public string Reporttitle
        {
            get { return _Reporttitle; }
            set { _Reporttitle = value; OnPropertyChanged("Reporttitle"); }
        }
        public List<string> ListAccuracy
        {
            get { return _ListAccuracy; }
            set { _ListAccuracy = value; OnPropertyChanged("ListAccuracy"); }
        }

        public List<string> ListAlignment
        {
            get { return _ListAlignment; }
            set { _ListAlignment = value; OnPropertyChanged("ListAlignment"); }
        }

        public ObservableCollection<ColumnSet> collection
        {
            get { return _collection; }
            set { _collection = value; OnPropertyChanged("collection"); }
        }
        public ObservableCollection<ColumnSet> collectionBt
        {
            get { return _collectionBt; }
            set { _collectionBt = value; OnPropertyChanged("collectionBt"); }
        }
        public ReportColumnSetViewModel(ReportColumnSetView v ,ReportModel model)
        {
            this._ReportColumnSetView = v;
            // The file path is DataDir joined with "/Reports/" and the model's ReportPath.
            string xmlPath = DirHelper.DataDir + "/Reports/" + model.ReportPath;
            ReportData xmldata = new ReportData();

            // xmldata's own fields are passed by ref, so GetXmlData fills the four tables in place
            // on that same object.
            xmldata.GetXmlData(xmlPath, ref xmldata._templateHashtable,
                ref xmldata._columnHashtable, ref xmldata._columnList, ref xmldata._titleList);

            // A missing "title" entry makes ToString fail on null, and the exception leaves the
            // constructor.
            Reporttitle = xmldata._templateHashtable["title"].ToString();

            //从数据文件读取列表内容
            collection = new ObservableCollection<ColumnSet>();
            // Every column entry needs all seven keys, ID, Display, ColumnName, Accuracy, Width,
            // Alignment and retention; a missing key or an unparsable value throws out of the
            // constructor.
            foreach (Hashtable temp in xmldata._columnList)
            {
                ColumnSet column = new ColumnSet();
                column.ID = Convert.ToInt32( temp["ID"].ToString());
                column.IsDis = Convert.ToBoolean(temp["Display"].ToString());
                column.DisName = temp["ColumnName"].ToString();
                column.Accuracy = temp["Accuracy"].ToString();
                column.Width = Convert.ToDouble(temp["Width"].ToString());
                column.Alignment = Convert.ToInt32(temp["Alignment"].ToString());
                column.Remark = temp["retention"].ToString();

                collection.Add(column);
            }

            //从数据文件读取表头列表内容
            collectionBt = new ObservableCollection<ColumnSet>();
            foreach (Hashtable temp in xmldata._titleList)
            {
                ColumnSet titleColumn = new ColumnSet();

                string DisName = string.Empty;
                // The match ignores case, so "Header1" becomes 第二表头; any value other than header0
                // to header2 becomes 表尾.
                switch (temp["PlacewhichDoc"].ToString().ToLower())
                {
                    case "header0":
                        DisName = "基本表头";
                        break;
                    case "header1":
                        DisName = "第二表头";
                        break;
                    case "header2":
                        DisName = "第三表头";
                        break;
                    default:
                        DisName = "表尾";
                        break;
                }
                // Keeps the lowercased section key, because DisName alone loses which section an
                // entry came from once everything else falls into 表尾.
                titleColumn.Remark = temp["PlacewhichDoc"].ToString().ToLower();
                titleColumn.DisName = DisName;
                // Title entries read only PlacewhichDoc and Width, and Width must parse as a
                // number just as it does for columns.
                titleColumn.Width = Convert.ToDouble(temp["Width"].ToString());
                collectionBt.Add(titleColumn);

            }

            //精度集合
            ListAccuracy = new List<string>(){
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8"
            };
            //对齐方式
            ListAlignment = new List<string>() { "默认", "左对齐", "右对齐" };
        }
        private string _Reporttitle;
        private List<string> _ListAccuracy;
        private List<string> _ListAlignment;
        private ObservableCollection<ColumnSet> _collection;
        private ObservableCollection<ColumnSet> _collectionBt;

    }
}
