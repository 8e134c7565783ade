/*
 * Adds nothing to ReportBase<T>; all behaviour and data are inherited.
 */
using System.Xml.Serialization;
namespace BeldeDor.WPF.ZaoJia.Models.Report
{
    public class MainWorkCostReport<T>:ReportBase<T>
    {
    }
}
