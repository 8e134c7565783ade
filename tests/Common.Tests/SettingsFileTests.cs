using System;
using System.IO;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using Xunit;

namespace Common.Tests
{
    public class SettingsFileTests : IDisposable
    {
        public class Basic
        {
            public string DefaultDw { get; set; }
            public int AutoSaveMinutes { get; set; }
            public decimal Rate { get; set; }
            public bool ShowGuide { get; set; }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own temp file, and
        /// Dispose deletes it.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            File.Delete(file);
        }

        [Fact]
        public void XmlSettingsAreWrittenAndReadBack()
        {
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserDef><Basic /><Save /></UserDef>");
            var xml = new XmlHelper(file, false);
            // The two nodes are written two ways and read back the matching way. Basic uses its
            // child elements and their "value" attribute. Save uses the node itself.
            xml.PropSavetoElements<Basic>(xml.GetNode("Basic"), new Basic { DefaultDw = "m3", AutoSaveMinutes = 10, Rate = 0.35m, ShowGuide = true }, "value");
            xml.PropSavetoElementAttrs<Basic>(xml.GetNode("Save"), new Basic { DefaultDw = "t", AutoSaveMinutes = 5, Rate = 1.5m });
            xml.save(false);

            var read = new XmlHelper(file, false);
            Basic basic = read.ElementsToProp<Basic>(read.XElement("Basic").Elements(), "value");
            Basic save = read.ElementsToProp<Basic>(read.XElement("Save"));
            Assert.Equal(("m3", 10, 0.35m, true), (basic.DefaultDw, basic.AutoSaveMinutes, basic.Rate, basic.ShowGuide));
            // ShowGuide was never set on the Save object, so it reads back as false.
            Assert.Equal(("t", 5, 1.5m, false), (save.DefaultDw, save.AutoSaveMinutes, save.Rate, save.ShowGuide));
        }

        [Fact]
        public void A_setting_the_file_lacks_reads_as_default_and_an_unset_one_saves_empty()
        {
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><UserDef><Save DefaultDw=\"t\" Rate=\"1.5\" /></UserDef>");
            var xml = new XmlHelper(file, false);
            Basic save = xml.ElementsToProp<Basic>(xml.XElement("Save"));
            // AutoSaveMinutes and ShowGuide are absent from the file, so they read as 0 and false
            // rather than failing.
            Assert.Equal(("t", 0, 1.5m, false), (save.DefaultDw, save.AutoSaveMinutes, save.Rate, save.ShowGuide));

            xml.PropSavetoElementAttrs<Basic>(xml.GetNode("Save"), new Basic { AutoSaveMinutes = 5 });
            xml.save(false);
            var read = new XmlHelper(file, false);
            save = read.ElementsToProp<Basic>(read.XElement("Save"));
            // Unset DefaultDw and Rate are still written, so the "t" and 1.5 the file held come
            // back as "" and 0.
            Assert.Equal(("", 5, 0m), (save.DefaultDw, save.AutoSaveMinutes, save.Rate));
        }
    }
}
