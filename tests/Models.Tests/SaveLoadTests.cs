using System.Collections.Generic;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using Xunit;

namespace Models.Tests
{
    // A comparison file of the WinForms program: the set with its projects, and each unit project's data as bytes.
    public class SaveLoadTests
    {
        [Fact]
        public void A_project_is_saved_and_loaded_back()
        {
            var xm = new XmProject_Data(true) { m_name = "住宅楼" };
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            // The GCMC entry has to exist before SetValue can fill it. Its value is what loads
            // back as Mc.
            unit.DicProperty["DWGC"] = new List<_Property> { new _Property { Bm = "GCMC", Mc = "工程名称", Value = "" } };
            Assert.True(unit.SetValue("DWGC", "GCMC", "土建"));
            unit.dwgc_data.gQtxm.gDicZcbfwf.Add(new ZaoJia_GC_Zcbfwf { Mc = "总承包服务费", Fl = 1.5m, Xmlb = 1 });
            // Unit data is saved as separate zipped bytes. The project file carries them in
            // gGcByteList, keyed by GcGuid.
            unit.serbyte_dwgc_data = SaveOpenManager.SaveObj2byteZip(unit.dwgc_data);
            xm.gGcList.Add(unit);
            var set = new XmProject_Data_Compare { m_name = "对比" };
            var file = new ZaoJia_File { xmprocompare = set };
            var one = new ZaoJia_File_OneXm { Xmproject = xm };
            one.gGcByteList.Add(new ZaoJia_GC_Bytes { GcGuid = unit.GcGuid, serbyte_dwgc_data = unit.serbyte_dwgc_data });
            file.XmprojectList.Add(one);
            string path = Path.Combine(Path.GetTempPath(), "models-test.ZaoJiaXm");

            SaveOpenManager.SaveObjZipNoEncrypt(path, file);
            var loaded = (ZaoJia_File)SaveOpenManager.LoadObjZipNoEncrypt(path);

            Assert.Equal("对比", loaded.xmprocompare.m_name);
            var project = Assert.Single(loaded.XmprojectList).Xmproject;
            Assert.Equal("住宅楼", project.m_name);
            var loadedUnit = Assert.Single(project.gGcList);
            Assert.Equal("土建", loadedUnit.Mc);
            // Byte blocks are matched to their unit by GcGuid, not by position.
            var bytes = loaded.XmprojectList[0].gGcByteList.Single(b => b.GcGuid == loadedUnit.GcGuid);
            var data = (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(bytes.serbyte_dwgc_data);
            Assert.Equal(1.5m, data.gQtxm.gDicZcbfwf.Single().Fl);
        }

        [Fact]
        public void Saving_a_unit_leaves_its_unlinked_install_fee_rows_in_memory()
        {
            var data = new Dwgc_Data();
            // This row is not linked to anything. Saving drops it from the bytes (551) but leaves
            // it in the list in memory (552).
            data.gAzfy.Add(new InstallFeeCalc { CalcId = 7 });

            var saved = (Dwgc_Data)SaveOpenManager.Loadbyte2ObjZip(SaveOpenManager.SaveObj2byteZip(data));

            Assert.Empty(saved.gAzfy);
            Assert.Equal(7, data.gAzfy.Single().CalcId);
        }
    }
}
