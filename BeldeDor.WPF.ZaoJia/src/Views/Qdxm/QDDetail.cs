/*
 * Plain carrier pairing a QdGuid string with XmlContent text, with no behavior.
 */
namespace BeldeDor.WPF.ZaoJia.Views.Qdxm
{
    public class QDDetail
    {
        public string QdGuid { get; set; }

        public string XmlContent { get; set; }
    }
}
