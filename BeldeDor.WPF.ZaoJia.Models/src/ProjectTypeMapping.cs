/*
 * Maps a project type to a display name, a Qfid, three mapping texts and a specialty.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class ProjectTypeMapping
    {
        public ProjectTypeMapping()
        {
            // Only Specialty starts as an empty string; the other strings stay null until set.
            Specialty = "";
        }
        #region Properties

        public string ProjectType { get; set; }

        public string DisplayName { get; set; }

        public int Qfid { get; set; }

        public string CsMapping { get; set; }

        public string SafetyCivilizedMapping { get; set; }

        public string FeeMapping { get; set; }

        public string Specialty { get; set; }

        #endregion Properties
    }
}
