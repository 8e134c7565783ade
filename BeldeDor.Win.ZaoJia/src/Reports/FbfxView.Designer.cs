using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJia.OperateViews;

namespace BeldeDor.Win.ZaoJia.Reports
{
    public partial class FbfxView
    {
        private System.ComponentModel.IContainer components = null;
        private C1FlexGrid grid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FbfxView));
            this.grid = new C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.ColumnInfo = resources.GetString("grid.ColumnInfo");
            this.grid.Dock = DockStyle.Fill;
            this.grid.Location = new Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Rows.DefaultSize = 20;
            this.grid.Size = new Size(1123, 759);
            this.grid.TabIndex = 0;
            // 
            // FbfxView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ActiveCaption;
            this.Controls.Add(this.grid);
            this.Name = "FbfxView";
            this.Size = new Size(1123, 759);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        public class FbfxList
        {
            /// <summary>
            /// 前景性质为修改项目的部分分项表
            /// </summary>
            public List<FbfxItem> FbfxCz_List;
            /// <summary>
            /// 变更文件1部分分项表
            /// </summary>
            public List<FbfxItem> FbfxDb1_List;
            /// <summary>
            /// 变更文件2部分分项表
            /// </summary>
            public List<FbfxItem> FbfxDb2_List;
            /// <summary>
            /// 变更文件3部分分项表
            /// </summary>
            public List<FbfxItem> FbfxDb3_List;
            public FbfxList()
            {
                FbfxCz_List = new List<FbfxItem>();
                FbfxDb1_List = new List<FbfxItem>();
                FbfxDb2_List = new List<FbfxItem>();
                FbfxDb3_List = new List<FbfxItem>();
            }
        }
        [Serializable]
        public class FbfxItem
        {
            /// <summary>
            /// 序号
            /// </summary>
            public string OriginalSeq { get; set; }
            /// <summary>
            /// 清单编号
            /// </summary>
            public string OriginalCode { get; set; }
            /// <summary>
            /// 清单名称
            /// </summary>
            public string OriginalName { get; set; }
            /// <summary>
            /// 计量单位
            /// </summary>
            public string OriginalUnit { get; set; }
            /// <summary>
            /// 原始量
            /// </summary>
            public decimal OriginalQty { get; set; }
            /// <summary>
            /// 综合单价
            /// </summary>
            public decimal OriginalPrice { get; set; }
            /// <summary>
            /// 综合合价
            /// </summary>
            public decimal OriginalTotal { get; set; }
            /// <summary>
            /// 标识id
            /// </summary>
            public int Ysid { get; set; }
            /// <summary>
            /// 序号
            /// </summary>
            public string RevisedSeq { get; set; }
            /// <summary>
            /// 清单编号
            /// </summary>
            public string RevisedCode { get; set; }
            /// <summary>
            /// 清单名称
            /// </summary>
            public string RevisedName { get; set; }
            /// <summary>
            /// 计量单位
            /// </summary>
            public string RevisedUnit { get; set; }
            /// <summary>
            /// 原始量
            /// </summary>
            public decimal RevisedQty { get; set; }
            /// <summary>
            /// 综合单价
            /// </summary>
            public decimal RevisedPrice { get; set; }
            /// <summary>
            /// 综合合价
            /// </summary>
            public decimal RevisedTotal { get; set; }
            /// <summary>
            /// 文件1 工程量差
            /// </summary>
            public decimal cachedRevisedQtyVariance;
            /// <summary>
            /// 文件1 工程量差
            /// </summary>
            public decimal RevisedQtyVariance
            {
                get
                {
                    return this.cachedRevisedQtyVariance = this.RevisedQty - this.OriginalQty;
                }
                set
                {
                    this.cachedRevisedQtyVariance = value;
                }
            }
            /// <summary>
            /// 文件1 合价差
            /// </summary>
            public decimal cachedRevisedTotalVariance;
            /// <summary>
            /// 文件1 合价差
            /// </summary>
            public decimal RevisedTotalVariance
            {
                get
                {
                    return this.cachedRevisedTotalVariance = this.RevisedTotal - this.OriginalTotal;
                }
                set
                {
                    this.cachedRevisedTotalVariance = value;
                }
            }
            /// <summary>
            /// 标识id
            /// </summary>
            public int Ysid1 { get; set; }
            /// <summary>
            /// 序号
            /// </summary>
            public string SettledSeq { get; set; }
            /// <summary>
            /// 清单编号
            /// </summary>
            public string SettledCode { get; set; }
            /// <summary>
            /// 清单名称
            /// </summary>
            public string SettledName { get; set; }
            /// <summary>
            /// 计量单位
            /// </summary>
            public string SettledUnit { get; set; }
            /// <summary>
            /// 原始量
            /// </summary>
            public decimal SettledQty { get; set; }
            /// <summary>
            /// 综合单价
            /// </summary>
            public decimal SettledPrice { get; set; }
            /// <summary>
            /// 综合合价
            /// </summary>
            public decimal SettledTotal { get; set; }
            private decimal cachedSettledQtyVariance;
            private decimal cachedSettledTotalVariance;
            /// <summary>
            /// 文件2 工程量差
            /// </summary>
            public decimal SettledQtyVariance { get { return this.cachedSettledQtyVariance = this.SettledQty - this.OriginalQty; } set { cachedSettledQtyVariance = value; } }
            /// <summary>
            /// 文件2 合价差
            /// </summary>
            public decimal SettledTotalVariance { get { return this.cachedSettledTotalVariance = this.SettledTotal - this.OriginalTotal; } set { cachedSettledTotalVariance = value; } }
            /// <summary>
            /// 标识id2
            /// </summary>
            public int Ysid2 { get; set; }
            /// <summary>
            /// 序号
            /// </summary>
            public string FinalSeq { get; set; }
            /// <summary>
            /// 清单编号
            /// </summary>
            public string FinalCode { get; set; }
            /// <summary>
            /// 清单名称
            /// </summary>
            public string FinalName { get; set; }
            /// <summary>
            /// 计量单位
            /// </summary>
            public string FinalUnit { get; set; }
            /// <summary>
            /// 原始量
            /// </summary>
            public decimal FinalQty { get; set; }
            /// <summary>
            /// 综合单价
            /// </summary>
            public decimal FinalPrice { get; set; }
            /// <summary>
            /// 综合合价
            /// </summary>
            public decimal FinalTotal { get; set; }
            private decimal cachedFinalQtyVariance;
            private decimal cachedFinalTotalVariance;
            /// <summary>
            /// 文件3 工程量差
            /// </summary>
            public decimal FinalQtyVariance { get { return this.cachedFinalQtyVariance = this.FinalQty - this.OriginalQty; } set { cachedFinalQtyVariance = value; } }
            /// <summary>
            /// 文件3 合价差
            /// </summary>
            public decimal FinalTotalVariance { get { return this.cachedFinalTotalVariance = this.FinalTotal - this.OriginalTotal; } set { cachedFinalTotalVariance = value; } }
            /// <summary>
            /// 标识id3
            /// </summary>
            public int Ysid3 { get; set; }
            /// <summary>
            /// 分部层次
            /// </summary>
            public int OriginalCategory { get; set; }
            /// <summary>
            /// 分部层次
            /// </summary>
            public int RevisedCategory { get; set; }
            /// <summary>
            /// 分部层次
            /// </summary>
            public int SettledCategory { get; set; }
            /// <summary>
            /// 分部层次
            /// </summary>
            public int FinalCategory { get; set; }
            public FbfxItem()
            {
                this.OriginalQty = 0M;
                this.RevisedQty = 0M;
                this.SettledQty = 0M;
                this.FinalQty = 0M;
            }
        }
    }
}
