/*
 * Converts the projects in DwgcList into one tender project file at a path the user picks. It
 * first checks that unit rows of type 3 have a unit project name, then suggests a file name and
 * shows the save dialog. It runs the conversion routine chosen by exportMode and useFallback, then
 * closes the owner window and opens the new file. Any exception along the way is caught and shown
 * as a failed import.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 取得招投标文件
    /// </summary>
    public partial class frmJieShouZhBWJWShViewModel : ModelBase
    {
        public void BtnJieShouZB()
        {
            try
            {
                // An empty list returns without a message, which also keeps the DwgcList[0]
                // lookups below from throwing.
                if (DwgcList.Count == 0)
                    return;

                foreach (ZaoJia_Property_Xz property in DwgcList)
                {
                    // The first row with Lb equal to 3 and an empty UnitProjectName stops the
                    // whole import before any dialog is shown.
                    if (property.ZaoJiaProperty.Lb == 3)
                    {
                        if (property.UnitProjectName == "")
                        {
                            MessageBox.Show("请选择单位标段再导入！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }

                    }
                }

                string tmpPath = string.Empty;

                //获取工程文件名
                Regex regX = new Regex(@"^[^-]*-");
                // The pattern matches any name that contains a hyphen: "A-B" is used as the file
                // name as it stands, while "AB" falls back to the file name of FilePath.
                if (regX.IsMatch(DwgcList[0].ProjectName))
                {
                    saveDialog.FileName = DwgcList[0].ProjectName;
                }
                else
                {
                    // Replace strips every occurrence of the extension text, not just the trailing
                    // one; "x.zb" with extension ".zb" gives "x".
                    saveDialog.FileName = Path.GetFileName(DwgcList[0].FilePath).Replace(Path.GetExtension(DwgcList[0].FilePath), "");

                }

                saveDialog.Filter = "招投标文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|所有文件|*.*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                saveDialog.DefaultExt = "*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
                saveDialog.FilterIndex = 1;
                saveDialog.RestoreDirectory = true;
                var result = saveDialog.ShowDialog();
                // Cancelling or clearing the name returns without converting anything.
                if (result.HasValue && result.Value && saveDialog.FileName != "")
                {
                    tmpPath = saveDialog.FileName;
                }
                else
                {
                    return;
                }

                // An exportMode outside 1 to 5 writes nothing and is reported like a failed
                // conversion.
                object converted = null;
                if (exportMode == 1)
                {
                    converted = JieShouZbFile(tmpPath, DwgcList.ToList(), StringTable.StringLookup.GetString(63890), true);
                }
                else if (exportMode == 2)
                {
                    converted = JieShouXCZbFile(tmpPath, DwgcList.ToList(), StringTable.StringLookup.GetString(63890), true);
                }
                else if ((exportMode == 3) || (exportMode == 4))
                {
                    // For modes 3 and 4, useFallback picks a different converter and a different
                    // string-table entry.
                    if (!useFallback)
                    {
                        converted = JieShouHFZbFile(tmpPath, DwgcList.ToList(), StringTable.StringLookup.GetString(63890), true);
                    }
                    else
                    {
                        converted = JieShouWJZbFile(tmpPath, DwgcList.ToList(), StringTable.StringLookup.GetString(64404), true);
                    }
                }
                else if (exportMode == 5)
                {
                    converted = JieShouBB_Zb2023File(tmpPath, DwgcList.ToList(), StringTable.StringLookup.GetString(63890), true);
                }

                if (converted == null)
                {
                    MessageBox.Show("导入招标文件失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }


                // The conversion succeeded, so the owner window closes and OpenFile gets the same
                // path the converter was given.
                OwnerWindow.Close();
                //打开投标文件
                OwnerWindow.main.vm.OpenFile(tmpPath);

            }
            catch (Exception ex)
            {
                // The exception text is appended so the prompt shows why the conversion failed.
                MessageBox.Show("导入招标文件失败！" + ex.Message + " \r\n 请确认文件是否存在、文件是否已被损坏或导入文件是否正确?", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
    }
}
