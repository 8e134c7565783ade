using System;

namespace BeldeDor.WPF.Estimation.Models
{
    /// <summary>
    /// Plain serializable pair with no change notification.
    /// </summary>
    [Serializable]
    public class NoteEntry
    {
        public string Lb { get; set; }

        public string Nr { get; set; }
    }
}
