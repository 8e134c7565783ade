// The namespace that src/Converters/GroupHeaderConverter.cs imports. Nothing of it is used, so it holds no type.
namespace BeldeDor.WPF.ZaoJia.Common.AssembleTask
{
}
