/*
 * Brings an installation up to date by running every upgrade step whose threshold is above the
 * recorded upgrade version. It reads that version once from the global settings and compares it
 * against thresholds 941 through 967 in ascending order. A step that returns a non-empty string is
 * treated as failed: its text is returned immediately and no later step runs. An empty string
 * means every applicable step reported success, or none applied. Any exception from the settings
 * read or a step becomes a single error message instead of propagating to the caller.
 */
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
namespace BeldeDor.Win.ZaoJia.GcDatas
{
    /// <summary>
    /// 系统升级
    /// </summary>
    public partial class XiTongShengJi
    {
        /// <summary>
        /// 系统升级-2013
        /// </summary>
        public string XiTongSJ2013()
        {
            // The catch turns any exception into a returned message, so callers only need to check
            // the string and never handle exceptions from the steps.
            try
            {
                int sysUpdateVersion = 0;
                // Starts empty so that when the stored version already meets every threshold and
                // no step runs, the method returns "" to signal that nothing failed.
                string retStr = "";
                // The version is read once here and never reread. All comparisons below use this
                // snapshot, even if a step changes the stored setting.
                sysUpdateVersion = GlobalZaoJia.gSet.Version.SysUpdateVersion;
                // Versions below 940 are turned away with a fixed message and no step runs. This
                // path returns before any upgrade work is attempted.
                if (sysUpdateVersion < 940)
                {
                    return "系统升级功能废弃！重新写入\"系统升级方法\"";
                }
                // Each threshold check is a strict less-than against the next version number, so a
                // step runs only for installations older than that version. For example, a stored
                // 941 skips this block and starts at MergeXmlAndUpdateDatabases.
                if (sysUpdateVersion < 941)
                {
                    retStr = RunUpgradeStep941();
                    // A non-empty result stops the chain here. Later steps may depend on earlier
                    // ones having succeeded, so running them after a failure would apply changes
                    // in the wrong order.
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 942)
                {
                    // The blocks are not independent. For a stored version of 940 they run one
                    // after another, from RunUpgradeStep941 through UpgradeTo967, in exactly this
                    // order.
                    retStr = MergeXmlAndUpdateDatabases();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 943)
                {
                    retStr = UpdateDeListDatabases();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 944)
                {
                    retStr = ApplyDeListSchemaChanges();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 945)
                {
                    retStr = MergeXmlConfigFiles();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 946)
                {
                    retStr = UpgradeToVersion946();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 947)
                {
                    retStr = UpgradeToVersion947();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 948)
                {
                    retStr = UpgradeToVersion948();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 949)
                {
                    retStr = MergeXmlSettings();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                // Worked case: a stored version of 949 skips every block above this one because
                // 949 is not less than 949. It then runs UpgradeDatabasesTo950 and each later step
                // down to UpgradeTo967.
                if (sysUpdateVersion < 950)
                {
                    retStr = UpgradeDatabasesTo950();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 951)
                {
                    retStr = UpgradeDatabasesTo951();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 952)
                {
                    retStr = UpgradeXmlTo952();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 953)
                {
                    retStr = UpgradeToVersion953();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 954)
                {
                    retStr = UpgradeToVersion954();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 955)
                {
                    retStr = UpgradeToVersion955();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 956)
                {
                    retStr = UpgradeToVersion956();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 957)
                {
                    retStr = UpgradeTo957();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 958)
                {
                    retStr = UpgradeDatabases();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 959)
                {
                    // This step must keep its place between UpgradeDatabases and UpgradeTo960,
                    // because the chain's order is fixed by the ascending thresholds.
                    retStr = SetNormalColType();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 960)
                {
                    retStr = UpgradeTo960();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 961)
                {
                    retStr = UpgradeTo961();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 962)
                {
                    retStr = UpgradeTo962();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 963)
                {
                    retStr = UpgradeTo963();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 964)
                {
                    retStr = UpgradeTo964();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 965)
                {
                    retStr = UpgradeTo965();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                if (sysUpdateVersion < 966)
                {
                    retStr = UpgradeTo966();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                // This is the last threshold. A stored version of 967 or higher skips every block
                // and reaches the final return with retStr still empty.
                if (sysUpdateVersion < 967)
                {
                    retStr = UpgradeTo967();
                    if (retStr != "")
                    {
                        return retStr;
                    }
                }
                // When execution reaches this line, retStr is either the initial empty string or
                // the empty result of the last step that ran. Either way, the caller sees "" as
                // complete success.
                return retStr;
            }
            catch (Exception ex)
            {
                // The exception text sits between a fixed heading and an instruction to restart,
                // log in and upgrade again. On a rerun, the step thresholds are checked against
                // whatever version is then stored.
                return "系统升级发生错误\n" + ex.Message + "\n请重新启动程序登录进系统重新升级";
            }
        }
    }
}
