using System.Drawing;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 技术支持: the support window of the help tab (FrmMain.ShowTechSupport), with the product
    /// title and the support address the program gives in its error messages.
    /// </summary>
    public class frmJiShuZhiChi : Form
    {
        public frmJiShuZhiChi()
        {
            Text = "技术支持";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 140);
            Label lblInfo = new Label
            {
                Location = new Point(20, 20),
                Size = new Size(320, 60),
                Text = GlobalZaoJia.gSet.Version.Title + "\r\n请联系研发团队 support@mail.example"
            };
            Button btnOk = new Button
            {
                Text = "确定",
                DialogResult = DialogResult.OK,
                Location = new Point(265, 100)
            };
            Controls.Add(lblInfo);
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            OperateView.SetFormIco(this);
        }
    }
}
