using System;
using System.IO;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace WpfLibraries.Tests
{
    public class TenderFileTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public TenderFileTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static byte[] Zip(string password, params string[] names)
        {
            using (var memory = new MemoryStream())
            {
                // Disposing the ZipOutputStream finishes the archive. ToArray still works on the
                // closed MemoryStream.
                using (var zip = new ZipOutputStream(memory))
                {
                    // With a null password, the archive is plain.
                    if (password != null) zip.Password = password;
                    foreach (string name in names)
                    {
                        zip.PutNextEntry(new ZipEntry(name));
                        byte[] content = Encoding.UTF8.GetBytes("content of " + name);
                        zip.Write(content, 0, content.Length);
                    }
                }
                return memory.ToArray();
            }
        }

        [Fact]
        public void ReceivedTenderFileUnpacksToTheBidArchiveInside()
        {
            // A received tender file: 256 bytes, a password zip holding 电子标书.zip, 256 bytes.
            string received = Path.Combine(dir, "招标.zba");
            byte[] zip = Zip("ZIP_PASSWORD_PLACEHOLDER", "电子标书.zip");
            // As in a received file: 256 bytes, the zip, then 256 bytes.
            File.WriteAllBytes(received, new byte[256].Concat(zip).Concat(new byte[256]).ToArray());
            string unpacked = Path.Combine(dir, "out", "bid.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(unpacked));

            new XceedZipCompressClass().UnZipZtbXML(received, unpacked);

            Assert.Equal("content of 电子标书.zip", File.ReadAllText(unpacked));
        }

        [Fact]
        public void UnzipsOnlyTheNamedEntryOfATenderArchive()
        {
            string archive = Path.Combine(dir, "tender.zip");
            // A second entry, so the test shows that only the named one is taken.
            File.WriteAllBytes(archive, Zip(null, "921429.htzb", "readme.txt"));
            string target = Path.Combine(dir, "unzipped");

            new XceedZipHelper().UnZipFile(archive, "921429.htzb", target, "");

            Assert.Equal(new[] { "921429.htzb" }, Directory.GetFiles(target).Select(Path.GetFileName).ToArray());
            Assert.Equal("content of 921429.htzb", File.ReadAllText(Path.Combine(target, "921429.htzb")));
        }

        [Fact]
        public void ABidFileMadeAgainOverALargerOneHoldsOnlyTheNewBid()
        {
            string bid = Path.Combine(dir, "投标.XWT");
            // The first bid is 5000 bytes and the second far shorter. A file written over the old
            // one without truncating would keep the old tail.
            File.WriteAllText(Path.Combine(dir, "new.dll"), new string('x', 5000));
            new XceedZipCompressClass().ZipToubiaoXML(dir, bid);
            File.WriteAllText(Path.Combine(dir, "new.dll"), "second bid");
            new XceedZipCompressClass().ZipToubiaoXML(dir, bid);

            byte[] wrapped = File.ReadAllBytes(bid);
            // The bid file has the same 256 bytes at each end, so the zip is the middle length −
            // 512 bytes, read with the same password.
            using (var zip = new ZipFile(new MemoryStream(wrapped, 256, wrapped.Length - 512)) { Password = "ZIP_PASSWORD_PLACEHOLDER" })
            using (var reader = new StreamReader(zip.GetInputStream(zip[0])))
                Assert.Equal("second bid", reader.ReadToEnd());
        }
    }
}
