/*
 * Adds a display name to CustomDBFilter, so saved filters can be listed, compared and merged by
 * name. Most constructors build from field specifications, either given directly or taken from
 * another filter. The ArrayList constructors assign the given list through FieldFilters, and only
 * the copy constructor clones each item. The name is serialized under the key "Name" next to the
 * base data.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
namespace GALRIRIX.Filters.Interface
{
    /// <summary>
    /// Filter with name for "My filter" functionality
    /// </summary>
    [Serializable]
    public class NamedCustomDBFilter:CustomDBFilter
    {

        /// <summary>
        /// Defaults to empty. ToString returns it, and UserFilter requires it to be unique among
        /// the filters saved under one type.
        /// </summary>
        public string Name = string.Empty;

        // конструктор фильтра по умолчанию
        public NamedCustomDBFilter(FilterItemsSpecs _FieldSpecificators)
            : base(_FieldSpecificators)
        {
        }

        public NamedCustomDBFilter(FilterItemsSpecs _FieldSpecificators, string name)
            : base(_FieldSpecificators)
        {
            Name = name;
        }

        /// <summary>
        /// Takes only the specifications; the source's field filters and name are not carried over.
        /// </summary>
        public NamedCustomDBFilter(CustomDBFilter customDBFilter)
            : base(customDBFilter.FieldSpecificators)
        {}

        public NamedCustomDBFilter(CustomDBFilter customDBFilter, string name)
            : base(customDBFilter.FieldSpecificators)
        {
            Name = name;
        }

        public NamedCustomDBFilter(CustomDBFilter customDBFilter, ArrayList fieldFilters, string name)
            : base(customDBFilter.FieldSpecificators)
        {
            FieldFilters = fieldFilters;
            Name = name;
        }

        public NamedCustomDBFilter(FilterItemsSpecs specs, ArrayList fieldFilters, string name)
            : base(specs)
        {
            FieldFilters = fieldFilters;
            Name = name;
        }

        public NamedCustomDBFilter(NamedCustomDBFilter namedcustomDBFilter)
            : base(namedcustomDBFilter.FieldSpecificators)
        {
            // Each item is cloned into a new list instead of the source's list being reused.
            var fdFilters = new ArrayList();
            foreach (CustomFilterItem filterItem in namedcustomDBFilter.FieldFilters)
                fdFilters.Add(filterItem.Clone());
            FieldFilters = fdFilters;
            Name = namedcustomDBFilter.Name;
        }

        /// <summary>
        /// Function used for merging two filters
        /// </summary>
        /// <param name="filter1">Destination filter where to add filter items</param>
        /// <param name="filter2">Resource filter</param>
        /// <param name="name">Name of merged filter</param>
        /// <returns></returns>
        public static NamedCustomDBFilter MergeFilters(CustomDBFilter filter1, CustomDBFilter filter2, string name)
        {
            // Only filter1's specifications go into the result. Its items come first and filter2's
            // follow; for example, items [a] and [b, c] are appended as a, b, c.
            var _mergedFilter = new NamedCustomDBFilter(filter1, name);
            _mergedFilter.FieldFilters.AddRange(filter1.FieldFilters);
            _mergedFilter.FieldFilters.AddRange(filter2.FieldFilters);
            return (_mergedFilter);
        }

        public override string ToString()
        {
            return (Name);
        }

        public static bool CompareFilters(NamedCustomDBFilter filter1, NamedCustomDBFilter filter2)
        {
            // The base comparison runs first. If filter1 is null or the base finds a difference,
            // that result is returned unchanged; only filters equal so far are also compared by
            // Name.
            bool equal = CustomDBFilter.CompareFilters(filter1, filter2);
            if ((filter1 == null) || (!equal))
                return (equal);
            if (filter1.Name != filter2.Name)
                equal = false;
            return (equal);
        }

        // GetObjectData присутствует во всех объектах фильтрации , что поддерживают сереализацию
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, then Name is added under the key the serialization
            // constructor reads back.
            base.GetObjectData(info, context);
            // Name обязательно должен быть сереализован в каждом производном классе
            info.AddValue("Name", Name);
        }

        // наследники обязельно должны поддерживать конструктор для сереализации
        protected NamedCustomDBFilter(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            Name = info.GetString("Name");
        }
    }

}
