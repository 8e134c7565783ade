namespace BeldeDor.WPF.Estimation.Models
{
    public interface IKey
    {
        /// <summary>
        /// ulong key, so it never holds a negative value.
        /// </summary>
        ulong Key { get; set; }
    }
}
