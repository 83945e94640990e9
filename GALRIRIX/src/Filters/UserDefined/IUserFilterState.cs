/*
 * Exposes the UserFilter instance together with a filter type key and its specifications.
 */
using GALRIRIX.Filters.Interface;

namespace GALRIRIX.Filters.UserDefined
{
    public interface IUserFilterState
    {
        UserFilter UserFilterInstance { get; }
        string UserFilterType { get; }
        FilterItemsSpecs FilterSpecifications { get; }
    }
}
