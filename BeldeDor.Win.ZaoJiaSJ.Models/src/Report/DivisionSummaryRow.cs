/*
 * Holds one row of a division summary report as plain get/set properties: serial number, unit,
 * component name, project area, composite total and a division level number.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class DivisionSummaryRow
    {
        #region 字段
        private string _xh;//序号
        private string _dw;//单位
        private string _zhmc;//组成名称
        private decimal _xmmj;//项目面积
        private decimal _zhhj;//综合合计
        private int _fbcch;//分部层次号
        #endregion

        #region 属性
        public string SerialNo
        {
            get { return _xh; }
            set { _xh = value; }
        }
     
        public string Unit
        {
            get { return _dw; }
            set { _dw = value; }
        }

      
   
        public string ComponentName
        {
            get { return _zhmc; }
            set { _zhmc = value; }
        }

      
  
        public decimal ProjectArea
        {
            get { return _xmmj; }
            set { _xmmj = value; }
        }

     
        public decimal CompositeTotal
        {
            get { return _zhhj; }
            set { _zhhj = value; }
        }

       
        /// <summary>
        /// This is the only integer member, so it reads 0 until a caller sets it; none of the
        /// setters validates or converts its input.
        /// </summary>
        public int DivisionCode
        {
            get { return _fbcch; }
            set { _fbcch = value; }
        }
        #endregion
    }
}
