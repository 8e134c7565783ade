/*
 * Shares one object between processes by binary-serializing it at the start of a named
 * memory-mapped file. InitMemoryMappedFile must run first, because both other methods use the view
 * stream it opens.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization.Formatters.Binary;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    public class MmfHelper : IDisposable
    {
        MemoryMappedFile mmf;

        MemoryMappedViewStream mmfvs;


        public void Dispose()
        {

        }
        /// <summary>
        /// The default size is 1024 × 1024 bytes, and an existing map with this name is opened
        /// rather than created.
        /// </summary>
        public void InitMemoryMappedFile(string mmfName, int fileSize = 1048576)
        {
            mmf = MemoryMappedFile.CreateOrOpen(mmfName, fileSize);
            mmfvs = mmf.CreateViewStream();
        }

        public void SaveMemoryMappedFile(object obj)
        {
            mmfvs.Seek(0, SeekOrigin.Begin);
            var formatter = new BinaryFormatter();
            formatter.Serialize(mmfvs, obj);
        }

        public object LoadMemoryMappedFile()
        {
            try
            {
                mmfvs.Seek(0, SeekOrigin.Begin);
                BinaryFormatter formatter = new BinaryFormatter();
                // Any failure, such as an empty or unreadable map, returns null instead of
                // throwing.
                return formatter.Deserialize(mmfvs);
            }
            catch
            {
                return null;
            }
        }
    }
}
