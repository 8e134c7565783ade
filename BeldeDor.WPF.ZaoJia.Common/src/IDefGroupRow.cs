/*
 * Defines the contract for a row that can be expanded, hidden, sized and counted, and that carries
 * an untyped object.
 */
namespace BeldeDor.WPF.ZaoJia.Common
{
    public interface IDefGroupRow
    {
        void Expand(IDefGroupRow data, bool IsExpand);

        bool IsExpand { get; set; }
        bool IsVisible { get; set; }
        int Count { get; }
        int Width { get; set; }

        object property { get; set; }
    }
 
}
