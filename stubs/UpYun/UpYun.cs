// Stand-in for the UpYun cloud-storage client (class UpYun) that the WPF program's cloud save (frmCloudSaveViewModel)
// calls; the service can't be had. It keeps the files in a local folder instead: the environment variable
// UPYUN_FOLDER, else <temp>/UpYun. A path "/user/name" is the file <folder>/user/name. The bucket, operator
// and password name the service's space and sign-in, which the folder stands for. Compiled into the WPF program by path
// (ZaoJia.csproj), because readDir hands back its own FolderItem (ViewModels/ucXMGL.xaml.cs).
using System;
using System.Collections;
using System.IO;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class UpYun
    {
        /// <summary>The folder that holds the stored files.</summary>
        public static readonly string Folder = Environment.GetEnvironmentVariable("UPYUN_FOLDER") is string folder && folder.Length > 0
            ? folder : Path.Combine(Path.GetTempPath(), "UpYun");

        public UpYun(string bucketName, string operatorName, string password)
        {
        }

        private static string FullPath(string path)
        {
            return Path.Combine(Folder, path.Trim('/').Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>Stores the data under the path; false when its folder is missing and may not be made.</summary>
        public bool writeFile(string path, byte[] data, bool autoMkdir)
        {
            string file = FullPath(path);
            string dir = Path.GetDirectoryName(file);
            if (!Directory.Exists(dir))
            {
                if (!autoMkdir) return false;
                Directory.CreateDirectory(dir);
            }
            File.WriteAllBytes(file, data);
            return true;
        }

        /// <summary>Deletes the stored file; false when there is none.</summary>
        public bool deleteFile(string path)
        {
            string file = FullPath(path);
            if (!File.Exists(file)) return false;
            File.Delete(file);
            return true;
        }

        /// <summary>The files stored under the path (none when nothing was stored there yet).</summary>
        public ArrayList readDir(string path)
        {
            var items = new ArrayList();
            string dir = FullPath(path);
            if (!Directory.Exists(dir)) return items;
            foreach (var file in new DirectoryInfo(dir).GetFiles())
                items.Add(new FolderItem(file.Name, file.Extension, (int)file.Length, items.Count + 1));
            return items;
        }
    }
}
