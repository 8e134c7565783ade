using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using Xunit;

namespace Common.Tests
{
    public class SaveOpenManagerTests : IDisposable
    {
        /// <summary>
        /// [Serializable] is needed because the saved form goes through BinaryFormatter, as in
        /// LoadsAnEncryptedFile.
        /// </summary>
        [Serializable]
        public class Project
        {
            public string Mc;
            public List<decimal> Zzj = new List<decimal>();
        }

        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".zbbg");

        public void Dispose()
        {
            File.Delete(file);
        }

        private static Project Sample()
        {
            return new Project { Mc = "办公楼", Zzj = { 1234.56m, 0.01m } };
        }

        private static void AssertSample(object loaded)
        {
            Project project = Assert.IsType<Project>(loaded);
            Assert.Equal("办公楼", project.Mc);
            Assert.Equal(new[] { 1234.56m, 0.01m }, project.Zzj);
        }

        [Fact]
        public void SavesAnObjectToAFileAndLoadsItBack()
        {
            SaveOpenManager.SaveObjZipNoEncrypt(file, Sample());
            AssertSample(SaveOpenManager.LoadObjZipNoEncrypt(file));
        }

        [Fact]
        public void TurnsAnObjectIntoBytesAndBack()
        {
            AssertSample(SaveOpenManager.Loadbyte2ObjZip(SaveOpenManager.SaveObj2byteZip(Sample())));
        }

        [Fact]
        public void LoadsAnEncryptedFile()
        {
            // A file in the encrypted form that LoadObjZipNoEncrypt falls back to: Rijndael over GZip over BinaryFormatter.
            MD5 md5 = MD5.Create();
            // An MD5 hash is 16 bytes, so the key is 128-bit and the IV is one 16-byte block. Both
            // have to match what LoadObjZipNoEncrypt decrypts with.
            byte[] key = md5.ComputeHash(Encoding.ASCII.GetBytes("弌厈Organi1221zi宀厃厄Mas125terd偀皠0abcd0abcd1!"));
            byte[] iv = md5.ComputeHash(Encoding.ASCII.GetBytes("把caoju326xiao22bi0abcd0abcd"));
            // The usings dispose innermost first. GZip flushes its last block, then CryptoStream
            // writes the final padded block, then the file closes. Any other order truncates the
            // file.
            using (FileStream fs = File.Create(file))
            using (CryptoStream cs = new CryptoStream(fs, Rijndael.Create().CreateEncryptor(key, iv), CryptoStreamMode.Write))
            using (GZipStream gs = new GZipStream(cs, CompressionMode.Compress))
                new BinaryFormatter().Serialize(gs, Sample());

            // The unencrypted loader has to recognise this form and fall back to decrypting it.
            AssertSample(SaveOpenManager.LoadObjZipNoEncrypt(file));
        }

        [Fact]
        public void SavedFileIsValidOnlyWithTheSameContent()
        {
            SaveOpenManager.SaveObjZipNoEncrypt(file, Sample());
            string copy = file + ".copy";
            File.Copy(file, copy);
            // A byte-identical copy is valid; one appended byte makes it invalid.
            Assert.True(SaveOpenManager.isValidFileContent(copy, file));
            File.AppendAllText(copy, "x");
            Assert.False(SaveOpenManager.isValidFileContent(copy, file));
            File.Delete(copy);
        }
    }
}
