/*
 * Handles the command that turns the selected unit projects in DwgcList into one saved project
 * file and opens it. It checks the list and the platform account, asks for a target path with the
 * shared saveDialog, then hands the list to one of several import routines picked by bidType and
 * useAlternateImport. On success the dialog view closes and the main window opens the new file.
 * The wait cursor set on View is cleared in the finally block on every exit path.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using System.IO;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System.Text.RegularExpressions;
using BeldeDor.WPF.ZaoJia.Views;
using Beldedor.CLPrice.Model;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {
        public void BtnJieShouTB()
        {
            try
            {
                // An empty selection returns silently, without any message to the user.
                if (DwgcList.Count == 0) return;

                // The import is refused when no entry in DeList has Dwdm "G". All is true on an
                // empty DeList, so an empty list is refused as well.
                if (GlobalZaoJia.gSet.DeData.DeList.All(g => g.Dwdm != "G"))
                {
                    MessageBox.Show("校验平台账号为“省平台账号”，地区未绑定，不允许导入造价文件，请使用其他账号登录并绑定地区再进行导入！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                foreach (ZaoJia_Property_Xz xz in DwgcList)
                {
                    // Only items with Lb equal to 3 are checked. A blank code asks for
                    // confirmation once for each such item. A blank name stops the whole import.
                    // Both tests compare against "" only, not null.
                    if (xz.ZaoJiaProperty.Lb == 3)
                    {
                        if (xz.UnitProjectCode == "")
                        {
                            if (MessageBox.Show("存在项目编号为空，是否继续？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                return;
                            }
                        }
                        if (xz.UnitProjectName == "")
                        {
                            MessageBox.Show("项目名称不能为空，请填写！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                    }
                }

                string saveFileName = string.Empty;

                // The suggested name is ProjectName when it starts with "JSON_TZXM_". Otherwise it
                // is the source file name without its extension, e.g. "C:\d\b.xml" gives "b.xml",
                // and removing ".xml" leaves "b".
                if (new Regex("^JSON_TZXM_").IsMatch(DwgcList[0].ProjectName))
                {
                    saveDialog.FileName = DwgcList[0].ProjectName;
                }
                else
                {
                    saveDialog.FileName = Path.GetFileName(DwgcList[0].FilePath).Replace(Path.GetExtension(DwgcList[0].FilePath), "");
                }

                saveDialog.Filter = "超高净价(全称：超高限价计价软件)(*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;

                saveDialog.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                saveDialog.FilterIndex = 1;
                saveDialog.RestoreDirectory = true;

                // A cancelled dialog or an empty name ends here, before the cursor changes or any
                // file is written.
                if (saveDialog.ShowDialog() == true && saveDialog.FileName != "")
                {
                    saveFileName = saveDialog.FileName;//这里拿到的是你输入的文件名  比如a.txt
                }
                else
                {
                    return;
                }

                View.Cursor = Cursors.Wait;


                object converted = null;
                // Every branch passes the same three check-box states and true; only the routine
                // and the label differ. Values 3 and 4 use JieShouWJTBFile with "独立土石方" when
                // useAlternateImport is set. Any value outside 1–5 falls back to JieShouHFTbFile.
                if (bidType == 1)
                {
                    converted = JieShouTbFile(saveFileName, DwgcList.ToList(), "详细定额", View.chkJxzc.IsChecked == true, View.chkBzDe.IsChecked == true, View.chkSpeciCl.IsChecked == true, true);
                }
                else if (bidType == 2)
                {
                    converted = JieShouXCTbFile(saveFileName, DwgcList.ToList(), "详细定额", View.chkJxzc.IsChecked == true, View.chkBzDe.IsChecked == true, View.chkSpeciCl.IsChecked == true, true);
                }
                else if (bidType == 3 || bidType == 4)
                {
                    if (useAlternateImport)
                    {
                        converted = JieShouWJTBFile(saveFileName, DwgcList.ToList(), "独立土石方", View.chkJxzc.IsChecked == true, View.chkBzDe.IsChecked == true, View.chkSpeciCl.IsChecked == true, true);
                    }
                    else
                    {
                        converted = JieShouHFTbFile(saveFileName, DwgcList.ToList(), "详细定额", View.chkJxzc.IsChecked == true, View.chkBzDe.IsChecked == true, View.chkSpeciCl.IsChecked == true, true);
                    }
                }
                else if (bidType == 5)
                {
                    converted = JieShouBB2023TbFile(saveFileName, DwgcList.ToList(), "详细定额", View.chkJxzc.IsChecked == true, View.chkBzDe.IsChecked == true, View.chkSpeciCl.IsChecked == true, true);
                }
                else
                {
                    converted = JieShouHFTbFile(saveFileName, DwgcList.ToList(), "详细定额", View.chkJxzc.IsChecked == true, View.chkBzDe.IsChecked == true, View.chkSpeciCl.IsChecked == true, true);
                }

                // A null result counts as failure, and the view stays open so the user can retry.
                if (converted == null)
                {
                    MessageBox.Show("文件生成失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The view closes first, then the saved path is opened through the main window's
                // view model.
                View.Close();
                View.main.vm.OpenFile(saveFileName);
            }
            catch (Exception ep)
            {
                // Any exception, including one raised while opening the new file, is reported with
                // its message, and the view is not closed here.
                ExpMessageBox.Show(View, "文件生成失败！" + ep.Message + "\r\n如果是单价计费的费用文件导入出错，请联系程序设计人员。", "提示", MessageBoxButton.OK,
                                   MessageBoxImage.Asterisk, true, MessageBoxResult.None);
            }
            finally
            {
                View.Cursor = null;
            }

        }
    }
}
