/*
 * Holds two file strings and two lists; the empty constructor leaves all four properties null
 * until a caller assigns them.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public class ClsZjFile
    {
        public string FileOld { get; set; }
        public string FileNew { get; set; }
        public List<string> ListGcGuid { get; set; }
        public List<bool> ListIsSet { get; set; }

        public ClsZjFile()
        {

        }
    }
}
