// Build step of the models: each SQL script under the data folder becomes the SQLite database of the same
// relative path and name (Dek/13Qdk.sql -> Dek/13Qdk.db), written anew from the script.
using System;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace RateBookBuilder
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: RateBookBuilder <script folder> <database folder>");
                return 2;
            }
            string source = Path.GetFullPath(args[0]);
            foreach (string script in Directory.GetFiles(source, "*.sql", SearchOption.AllDirectories))
            {
                string relative = script.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar);
                string database = Path.Combine(args[1], Path.ChangeExtension(relative, ".db"));
                Directory.CreateDirectory(Path.GetDirectoryName(database));
                if (File.Exists(database)) File.Delete(database);
                using (var connection = new SQLiteConnection("Data Source=" + database + ";Version=3;New=True;"))
                {
                    connection.Open();
                    using (var command = new SQLiteCommand(File.ReadAllText(script, Encoding.UTF8), connection))
                        command.ExecuteNonQuery();
                }
                Console.WriteLine(database);
            }
            return 0;
        }
    }
}
