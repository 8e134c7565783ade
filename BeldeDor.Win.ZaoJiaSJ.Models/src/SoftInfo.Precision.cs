/*
 * Holds ten integer settings whose names begin with Pre; none has a range check, so any int is
 * accepted, including negatives, and each starts at 0.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    public class SoftInfo_Precision
    {
        public int PreDeGLJ { get; set; }

        public int PreZCDj { get; set; }

        public int PreZCHj { get; set; }

        public int PreZCSl { get; set; }

        public int PreZCXhj { get; set; }

        public int PreZCXxj { get; set; }

        public int PreZgr { get; set; }

        public int PreDeSl { get; set; }

        public int PreDeCySl { get; set; }

        public int PreGLJXxj { get; set; }
    }
}
