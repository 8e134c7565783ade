/*
 * Upgrades a loaded project's data in place, from the version recorded in its file info up to the
 * newest layout this class knows, one version per step. DwgcBanBenSJ2013 is the entry point. It
 * checks the file version against the version the application supports, then runs the private step
 * methods in ascending order. Each step patches part of the data and stamps a new FileVersion.
 * Every method reports through its string result: empty means success and anything else is a
 * message, and the entry stops at the first non-empty result.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ConvertData.GcDatas;

/// <summary>
/// Holds no state of its own; every method works only on the ZaoJia_Property passed in and on
/// global settings.
/// </summary>
public class DwgcDataSJ
{
    /// <summary>
    /// Returns an empty string when the data needs no upgrade or when every needed step succeeds.
    /// It returns a message, with nothing changed, when file info is missing or the file is newer
    /// than the application supports. A null dwgc_data also yields an empty string.
    /// </summary>
    public string DwgcBanBenSJ2013(ZaoJia_Property dwgc)
    {
        try
        {
            int appVersion = 0;
            int fileVersion = 0;
            string result = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return string.Empty;
            }
            // The highest data version this build can read, taken from global application
            // settings.
            appVersion = GlobalZaoJia.g_AppVar.DwgcDataVersion;
            if (dwgc.dwgc_data.m_fileinfo != null)
            {
                fileVersion = dwgc.dwgc_data.m_fileinfo.FileVersion;
            }
            else
            {
                // Without file info no version is known, so no step runs and this non-empty text
                // is returned as the failure message.
                return "m_fileinfo !=null";
            }
            if (appVersion < fileVersion)
            {
                // Example: an application version of 828 and a file version of 829 stop here,
                // before any step has altered the data.
                return "文件版本过高,请更新软件";
            }
            // fileVersion is read once and never re-read, so each later check compares against the
            // original file version. A file older than 819 therefore runs every step in order.
            // Each step stamps a version one below its own method suffix, which is the last
            // version this method can produce.
            if (fileVersion < 819)
            {
                // A file at exactly 819 skips this step and starts with the next one, which stamps
                // 820.
                result = DwgcDataSJ2013_820(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 820)
            {
                result = DwgcDataSJ2013_821(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 821)
            {
                result = DwgcDataSJ2013_822(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 822)
            {
                result = DwgcDataSJ2013_823(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 823)
            {
                result = DwgcDataSJ2013_824(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 824)
            {
                result = DwgcDataSJ2013_825(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 825)
            {
                result = DwgcDataSJ2013_826(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 826)
            {
                // The step names change prefix here, but the chain continues the same way: a file
                // at 825 starts with this step.
                result = DwgcDataSJ2016_827(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 827)
            {
                result = DwgcDataSJ2016_828(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            if (fileVersion < 828)
            {
                result = DwgcDataSJ2016_829(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            // This is the last step. A file already at 829 or above runs no step, and the method
            // returns the initial empty result.
            if (fileVersion < 829)
            {
                result = DwgcDataSJ2016_830(dwgc);
                if (result != "")
                {
                    return result;
                }
            }
            // After every step has succeeded, result is empty, and an empty result means the upgrade
            // completed.
            return result;
        }
        catch (Exception ex)
        {
            // Reached only for exceptions raised in this method itself, such as a null dwgc,
            // because each step catches its own exceptions and returns them as text. The message
            // is both shown to the user and returned.
            string errorMessage = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(errorMessage, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return errorMessage;
        }
    }

    /// <summary>
    /// Changes no data; it only stamps version 819.
    /// </summary>
    private string DwgcDataSJ2013_820(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // Relies on the caller having already confirmed that m_fileinfo is non-null; a null
            // here would land in the catch below and be reported as an upgrade error.
            dwgc.dwgc_data.m_fileinfo.FileVersion = 819;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    /// <summary>
    /// Creates the three summary collections as empty collections where they are absent, so they
    /// can be enumerated or added to without a null check, then stamps 820. Collections that
    /// already exist keep their rows.
    /// </summary>
    private string DwgcDataSJ2013_821(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            if (dwgc.dwgc_data.gGchz.gDicJpcl == null)
            {
                dwgc.dwgc_data.gGchz.gDicJpcl = new System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Jpclb>();
            }
            if (dwgc.dwgc_data.gGchz.gDicClysj == null)
            {
                dwgc.dwgc_data.gGchz.gDicClysj = new System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Clysj>();
            }
            if (dwgc.dwgc_data.gGchz.gDicJxysj == null)
            {
                dwgc.dwgc_data.gGchz.gDicJxysj = new System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Jxysj>();
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 820;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2013_822(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // A nonzero Zzj marks the data for recalculation. Otherwise only rows with Fbcch of 1
            // or 2 get Zmlb set to a fixed label. Rows with Fbcch of 0, negative, or above 2 are
            // untouched, as are all rows when Zzj is nonzero.
            if (dwgc.Zzj != 0m)
            {
                dwgc.dwgc_data.gDicIsCal = true;
            }
            else
            {
                IEnumerable<ZaoJia_GC_Zhys> gDicFbfx = dwgc.dwgc_data.gZhys.gDicFbfx;
                Func<ZaoJia_GC_Zhys, bool> predicate = ZaoJia_GC_Zhys => ZaoJia_GC_Zhys.Fbcch <= 2 && ZaoJia_GC_Zhys.Fbcch > 0;
                foreach (ZaoJia_GC_Zhys item in gDicFbfx.Where(predicate))
                {
                    item.Zmlb = "临时均价文件";
                }
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 821;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    /// <summary>
    /// Changes no data; it only stamps version 822.
    /// </summary>
    private string DwgcDataSJ2013_823(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 822;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2013_824(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // Creates gDicFtmx only when it is absent, keeping any existing rows, then stamps 823.
            if (dwgc.dwgc_data.gZhys.gDicFtmx == null)
            {
                dwgc.dwgc_data.gZhys.gDicFtmx = new System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Ftmx>();
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 823;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2013_825(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // Sets the same recalculation flag as DwgcDataSJ2013_822 but has no else branch, so a
            // zero Zzj leaves gDicIsCal as it was.
            if (dwgc.Zzj != 0m)
            {
                dwgc.dwgc_data.gDicIsCal = true;
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 824;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2013_826(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            IEnumerable<ZaoJia_GC_Zhys> gDicFbfx = dwgc.dwgc_data.gZhys.gDicFbfx;
            Func<ZaoJia_GC_Zhys, bool> predicate = ZaoJia_GC_Zhys => ZaoJia_GC_Zhys.Fbcch > 0;
            foreach (ZaoJia_GC_Zhys item in gDicFbfx.Where(predicate))
            {
                // KzjBl becomes the percentage by which Zhdj differs from KzjDj, rounded with the
                // PreDeGLJ precision setting. Example: Zhdj 110 and KzjDj 100 give (110 - 100) /
                // 100 * 100 = 10. A zero KzjDj is skipped to avoid division by zero, and that row
                // keeps its previous KzjBl.
                if (item.KzjDj != 0m)
                {
                    item.KzjBl = ((item.Zhdj - item.KzjDj) / item.KzjDj * 100m).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                }
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 825;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2016_827(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            IEnumerable<ZaoJia_GC_Zhys> gDicFbfx = dwgc.dwgc_data.gZhys.gDicFbfx;
            Func<ZaoJia_GC_Zhys, bool> predicate = ZaoJia_GC_Zhys => ZaoJia_GC_Zhys.Fbcch > 0;
            foreach (ZaoJia_GC_Zhys item in gDicFbfx.Where(predicate))
            {
                // Unlike the previous step, this one resets KzjBl before recomputing it, so a row
                // with a zero KzjDj ends at 0 rather than keeping an old value. A file that has
                // just run the previous step gets the same rows recomputed here.
                item.KzjBl = 0m;
                if (item.KzjDj != 0m)
                {
                    item.KzjBl = ((item.Zhdj - item.KzjDj) / item.KzjDj * 100m).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                }
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 826;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2016_828(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // 工程汇总(人材机汇总)
            if (dwgc.dwgc_data.gGchz.gDicRcjLock == null)
            {
                // Creates the lock list as an empty List when it is absent, then stamps 827. The
                // next step repeats this check, so a file already at 827, which skips this step,
                // still gets the list.
                dwgc.dwgc_data.gGchz.gDicRcjLock = new List<ZaoJia_GC_RcjHz>();
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 827;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    /// <summary>
    /// Rebuilds the IsLock flags on summary rows and on quota material rows from the lock list. It
    /// then copies the lock and IsZycl flags from summary rows onto matching bill material rows,
    /// and stamps 828.
    /// </summary>
    private string DwgcDataSJ2016_829(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // 工程汇总(人材机汇总)
            if (dwgc.dwgc_data.gGchz.gDicRcjLock == null)
            {
                dwgc.dwgc_data.gGchz.gDicRcjLock = new List<ZaoJia_GC_RcjHz>();
            }
            // When the lock list is empty and no summary row is locked there is nothing to
            // rebuild, so the step returns success early. This path does not stamp 828, and the
            // caller moves on to the next step anyway. An empty gDicRcjHz counts as all unlocked.
            if (dwgc.dwgc_data.gGchz.gDicRcjLock.Count == 0 && dwgc.dwgc_data.gGchz.gDicRcjHz.All(ZaoJia_GC_RcjHz => !ZaoJia_GC_RcjHz.IsLock))
            {
                return empty;
            }
            foreach (var hzRow in dwgc.dwgc_data.gGchz.gDicRcjHz)
            {
                // Every summary row is cleared first, so only rows matched by the lock list below
                // end up locked. A row that was locked before but has no matching lock entry loses
                // its lock.
                hzRow.IsLock = false;
            }
            // Two rows match only when all seven key fields are equal, including IsChaiFen and
            // both category fields. A lock row that matches several summary rows locks all of
            // them. The list is built before any flag is written.
            var lockedHzRows = (from lockRow in dwgc.dwgc_data.gGchz.gDicRcjLock
                                join hz in dwgc.dwgc_data.gGchz.gDicRcjHz on new { lockRow.Dej, lockRow.Bh, lockRow.Mc, lockRow.Dw, lockRow.IsChaiFen, lockRow.RcjLb, lockRow.RcjLbMx } equals new { hz.Dej, hz.Bh, hz.Mc, hz.Dw, hz.IsChaiFen, hz.RcjLb, hz.RcjLbMx }
                                select new { lockRow, hz }).ToList();
            if (lockedHzRows.Any())
            {
                foreach (var item in lockedHzRows)
                {
                    item.hz.IsLock = true;
                }
            }
            foreach (var dezcRow in dwgc.dwgc_data.gZhys.gDicDezc)
            {
                // Runs the same clear-then-relock pass for quota material rows, using the same
                // seven-field key against the lock list.
                dezcRow.IsLock = false;
            }
            var lockedDezcRows = (from lockRow in dwgc.dwgc_data.gGchz.gDicRcjLock
                                  join dezc in dwgc.dwgc_data.gZhys.gDicDezc on new { lockRow.Dej, lockRow.Bh, lockRow.Mc, lockRow.Dw, lockRow.IsChaiFen, lockRow.RcjLb, lockRow.RcjLbMx } equals new { dezc.Dej, dezc.Bh, dezc.Mc, dezc.Dw, dezc.IsChaiFen, dezc.RcjLb, dezc.RcjLbMx }
                                  select new { lockRow, dezc }).ToList();
            if (lockedDezcRows.Any())
            {
                foreach (var item in lockedDezcRows)
                {
                    item.dezc.IsLock = true;
                }
            }
            // 重新汇总 qdrcj
            foreach (var item in dwgc.dwgc_data.gZhys.gDicQdRcj)
            {
                // Bill material rows are cleared and then refilled from the summary rows rebuilt
                // above, so this pass must run after the summary pass. Without that order it would
                // copy stale flags.
                item.IsLock = false;
            }
            // This join uses six fields, without IsChaiFen, and takes only bill rows whose RcjLb
            // is 2. Bill rows with any other RcjLb stay unlocked after the clear above. If one
            // bill row matches several summary rows, the last pair in the list sets its flags.
            var hzQdPairs = (from h in dwgc.dwgc_data.gGchz.gDicRcjHz
                           join qd in dwgc.dwgc_data.gZhys.gDicQdRcj on new { h.Bh, h.Mc, h.Dw, h.Dej, h.RcjLb, h.RcjLbMx } equals new { qd.Bh, qd.Mc, qd.Dw, qd.Dej, qd.RcjLb, qd.RcjLbMx }
                           where qd.RcjLb == 2
                           select new { h, qd }).ToList();
            foreach (var item in hzQdPairs)
            {
                item.qd.IsZycl = item.h.IsZycl;
                item.qd.IsLock = item.h.IsLock;
            }
            dwgc.dwgc_data.m_fileinfo.FileVersion = 828;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }

    private string DwgcDataSJ2016_830(ZaoJia_Property dwgc)
    {
        try
        {
            string empty = string.Empty;
            if (dwgc.dwgc_data == null)
            {
                return "dwgc.dwgc_data == null";
            }
            // Only rows whose Code is SL001 through SL010 and whose Yssl is 0 are changed: all
            // four quantity fields become 1. A row with a nonzero Yssl keeps all four values even
            // if the other three are 0, and rows with other codes are untouched.
            foreach (var item in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                switch (item.Code)
                {
                    case "SL001":
                    case "SL002":
                    case "SL003":
                    case "SL004":
                    case "SL005":
                    case "SL006":
                    case "SL007":
                    case "SL008":
                    case "SL009":
                    case "SL010":
                        if (item.Yssl == 0)
                        {
                            item.Yssl = 1;
                            item.Cysl = 1;
                            item.Sjgcl = 1;
                            item.Zhxs = 1;
                        }
                        break;
                }
            }
            // Version 829 is the highest version any step here stamps, which is why the entry
            // method runs no steps for files at 829 or above.
            dwgc.dwgc_data.m_fileinfo.FileVersion = 829;
            return empty;
        }
        catch (Exception ex)
        {
            string text = "升级时发生错误: " + ex.Message + "\n请联系软件商处理,再次运行打开对应工程文件即可";
            MessageBox.Show(text, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            return text;
        }
    }
}
