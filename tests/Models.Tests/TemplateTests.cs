using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using Xunit;

namespace Models.Tests
{
    // The WPF program's project templates (BeldeDor.WPF.ZaoJia/Data), read through the WPF-free build of its models as the program loads them.
    public class TemplateTests
    {
        /// <summary>
        /// This is the Data folder in the source tree, four folders up from the test output.
        /// </summary>
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "BeldeDor.WPF.ZaoJia", "Data");

        private static ZaoJia_File Load(string name)
        {
            var file = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(Path.Combine(Data, name));
            // A template opens only if both its file version and its check version equal the
            // program's Version.
            Assert.Equal(GlobalZaoJia.g_AppVar.Version, file.Xmproject.m_fileinfo.FileVersion);
            Assert.Equal(GlobalZaoJia.g_AppVar.Version, file.Xmproject.m_fileinfo.CheckVersion);
            return file;
        }

        [Fact]
        public void The_shipped_templates_open_at_the_program_version_with_the_entries_the_dialogs_read()
        {
            foreach (string name in new[] { "NewTemplate.ceddf", "SystemData/新工程目录.data", "单位工程参照.gon" })
            {
                var project = Load(name).Xmproject;
                // Templates hold the project and one empty single project, with no unit.
                Assert.Equal(new[] { 1, 2 }, project.gGcList.Select(g => g.Lb));
                Assert.Equal("", project.gGcList[1].Mc);
                // A blank setting reads as "", not as null.
                Assert.Equal("", project.gGcList[0].GetValue("BZXXSDX", "计价依据"));
            }

            var unitFile = Load("01.xml");
            var unit = unitFile.Xmproject.gGcList[2];
            Assert.Equal("2", unit.PricingMethod);
            Assert.Equal("", unitFile.Xmproject.gGcList[0].GetValue("BZXXSDX", "PZR"));
            // The unit's data bytes are found by its GcGuid.
            var bytes = unitFile.gGcByteList.Single(b => b.GcGuid == unit.GcGuid);
            var data = (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(bytes.serbyte_dwgc_data);
            Assert.Equal(GlobalZaoJia.g_AppVar.DwgcDataVersion, data.m_fileinfo.FileVersion);
            // serbyte_fbfx is a zipped list with one byte array per row. Each row is read with the
            // FileVersion of the unit data.
            byte[] row = ((List<byte[]>)SaveOpenManager.Loadbyte2ObjZip(bytes.serbyte_fbfx)).Single();
            Assert.Equal(1, ZaoJia_GC_Zhys.ReadFromStream(new MemoryStream(row), data.m_fileinfo.FileVersion).Ysid);
        }

        [Fact]
        public void A_layer_row_keeps_a_code_over_80_characters_when_written_and_read_back()
        {
            // 90 characters, longer than 80.
            string code = new string('A', 90);
            var row = new ZaoJia_GC_Zhys { Fbcch = 1 };
            row.Bh = code;
            var stream = new MemoryStream();

            ZaoJia_GC_Zhys.WriteToStream(row, stream);
            // The stream is rewound so reading starts at the row written.
            stream.Position = 0;

            Assert.Equal(code, ZaoJia_GC_Zhys.ReadFromStream(stream, GlobalZaoJia.g_AppVar.DwgcDataVersion).Bh);
        }
    }
}
