using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ActiproSoftware.Windows.DocumentManagement;
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views;
using Xunit;

namespace WpfProgram.Tests
{
    public class RecentFileTests
    {
        [Fact]
        public void The_saved_recent_list_is_what_the_start_page_reads()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".SZJC");
            File.WriteAllText(file, "");
            var manager = new RecentDocumentManager();
            manager.Documents.Add(new DocumentReference(new Uri(file)) { Description = Path.GetDirectoryName(file), IsPinnedRecentDocument = true });
            manager.Documents.Add(new DocumentReference(new Uri(file + ".gone")));

            // Removing an entry saves the list, as opening a file or the start page's 删除 does.
            DocumentReferenceGenerator.DelOneRecentDocumentManager(manager, new Uri(file + ".gone"));

            // The start page maps these attributes by name onto its RecentFile (its reader needs WPF's Color, so it
            // doesn't run here).
            XElement recent = XDocument.Load(Path.Combine(DirHelper.GongYongDir, "zaojia_recent.xml")).Root.Elements().Single();
            Assert.Equal(file, (string)recent.Attribute(nameof(RecentFile.Location)));
            Assert.Equal(Path.GetFileName(file), (string)recent.Attribute(nameof(RecentFile.Name)));
            Assert.Equal(Path.GetDirectoryName(file), (string)recent.Attribute(nameof(RecentFile.Description)));
            Assert.Equal("True", (string)recent.Attribute(nameof(RecentFile.IsPinnedRecentDocument)));
            Assert.NotNull(recent.Attribute(nameof(RecentFile.LastOpenedDateTime)));
        }
    }
}
