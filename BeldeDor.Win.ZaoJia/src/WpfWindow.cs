using System;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// A window that stands only in the WPF program (assembly ZaoJia, namespace
    /// BeldeDor.WPF.ZaoJia.Views): the web help, the about box and the cloud account. The command
    /// creates it there by name and shows it. Where that program or WPF is absent (as under Mono),
    /// the user is told and nothing opens.
    /// </summary>
    public abstract class WpfWindow : IDisposable
    {
        private readonly string typeName;
        private readonly object[] args;

        protected WpfWindow(string typeName, params object[] args)
        {
            this.typeName = "BeldeDor.WPF.ZaoJia.Views." + typeName + ", ZaoJia";
            this.args = args;
        }

        public Form Owner { get; set; }

        public Cursor Cursor { get; set; }

        public void Show()
        {
            Open("Show");
        }

        public DialogResult ShowDialog()
        {
            return Open("ShowDialog") ? DialogResult.OK : DialogResult.Cancel;
        }

        private bool Open(string method)
        {
            try
            {
                Type type = Type.GetType(typeName, true);
                object window = Activator.CreateInstance(type, args);
                type.GetMethod(method, Type.EmptyTypes).Invoke(window, null);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(Owner, "无法打开窗口：" + (ex.InnerException ?? ex).Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>帮助: the web help window.</summary>
    public class frmSeeWebHelp : WpfWindow
    {
        public frmSeeWebHelp() : base("frmSeeWebHelp")
        {
        }
    }

    /// <summary>关于: the about box.</summary>
    public class frmGuanYu : WpfWindow
    {
        public frmGuanYu(FrmMain main) : base("frmGuanYu")
        {
        }
    }

    /// <summary>
    /// 工程账户: the cloud account window. The WPF window takes the WPF program's main window and
    /// project, which this program does not have: it opens with none (its save-current button off).
    /// </summary>
    public class frmCloudSave : WpfWindow
    {
        public frmCloudSave(FrmMain main, XmProject_Data_Compare xmpro) : base("frmCloudSave", null, null)
        {
        }
    }
}
