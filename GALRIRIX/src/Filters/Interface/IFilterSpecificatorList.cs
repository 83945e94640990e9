using GALRIRIX.Common.DataMap;


namespace GALRIRIX.Filters.Interface
{
    /// <summary>
    /// Интерфейс визуального списка, во избежание циклической зависимости.
    /// </summary>
    public interface IFilterSpecificatorList
    {
        /// <summary>
        /// Add item with appropriate images to specificator list
        /// </summary>
        /// <param name="text"></param>
        /// <param name="node_tag"></param>
        void AddSpecNode(string text, NodeTag node_tag);
    }
}
