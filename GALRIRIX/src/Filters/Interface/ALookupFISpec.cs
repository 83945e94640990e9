/*
 * Specs for fields filtered by membership in a set of lookup values. The abstract base creates
 * LookupFieldFilter instances and the lookup editor. Each subclass supplies the ILookupSpec that
 * turns a stored value into display text and into the value sent to the database. LookupEISpec
 * takes its values from an enum type, and LookupFISpec takes them from a named list with display
 * and selection fields.
 */
using System;
using System.Runtime.Serialization;
using GALRIRIX.Common.DataMap;

namespace GALRIRIX.Filters.Interface
{
	[System.Serializable]
	public abstract class ALookupFISpec : FFilterItemSpec
	{
        abstract public ILookupSpec LookupSpec {get;}
        public ALookupFISpec(FilterItemsSpecs specs, UFieldD map, string _Title) : base(specs, map, _Title)
        {
		}
		public override IFilterItem CreateField()
		{
			// Returns an unfilled filter with no values selected.
			return new LookupFieldFilter(this, false);
        }

        public IFilterItem CreateField(string separator) {
            // Separator is set on the spec itself, so it stays for every filter later created from
            // this spec.
            this.Separator = separator;
            return new LookupFieldFilter(this, false);
        }	
		

		public override IFieldValueEditor CreateEditor(object home)
		{
			return new Controls.EditLookupValue(home);
        }
        /// <summary>
        /// Builds a filled filter preset with one value, made from the description and code that
        /// CodeAndDescriptionAttribute reports for the given object.
        /// </summary>
        public LookupFieldFilter CreateField(object type, bool isfilled)
		{
			LookupFieldFilter filter = new LookupFieldFilter(this, isfilled);
            filter.ValuesToCompareWith.Add(new EnumLookupSpec.Item(CodeAndDescriptionAttribute.GetDescription(type), CodeAndDescriptionAttribute.GetCode(type)));
            return filter;
        }
        /// <summary>
        /// Same as the one-value overload but presets two values, in argument order.
        /// </summary>
        public LookupFieldFilter CreateField(object type1, object type2, bool isfilled)
        {
            LookupFieldFilter filter = new LookupFieldFilter(this, isfilled);
            filter.ValuesToCompareWith.Add(new EnumLookupSpec.Item(CodeAndDescriptionAttribute.GetDescription(type1), CodeAndDescriptionAttribute.GetCode(type1)));
            filter.ValuesToCompareWith.Add(new EnumLookupSpec.Item(CodeAndDescriptionAttribute.GetDescription(type2), CodeAndDescriptionAttribute.GetCode(type2)));
            return filter;
        }


		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Adds nothing of its own; the subclasses save their lookup definitions.
			base.GetObjectData(info, context);
		}

		protected ALookupFISpec(SerializationInfo info, StreamingContext context) : base(info, context)
		{		
		}

		#endregion
    }

    [System.Serializable]
    public class LookupEISpec : ALookupFISpec
    {
        /// <summary>
        /// Kept alongside the EnumLookupSpec built from it; both are saved on serialization.
        /// </summary>
        private Type enum_type;

        EnumLookupSpec spec;

		public LookupEISpec(FilterItemsSpecs specs, UFieldD map, string _Title, Type enum_type) : base(specs, map, _Title)
        {
            this.enum_type = enum_type;
            this.spec = new EnumLookupSpec(enum_type);
        }

        public override ILookupSpec LookupSpec{
            get { return this.spec; }
        }

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
            info.AddValue("enum_type", this.enum_type);
            info.AddValue("spec", this.spec);
		}

		protected LookupEISpec(SerializationInfo info, StreamingContext context) : base(info, context)
		{
            this.enum_type = (Type)info.GetValue("enum_type", typeof(Type));
            this.spec = (EnumLookupSpec)info.GetValue("spec", typeof(EnumLookupSpec));
		}

		#endregion
	}
    [System.Serializable]
    public class LookupFISpec : ALookupFISpec
    {
        ListLookupSpec spec;

        public LookupFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string ListName, string FieldToShowInList, string FieldToSelect) : base(specs, map, _Title)
        {
            this.spec = new ListLookupSpec(ListName, FieldToShowInList, FieldToSelect);
        }

        /// <summary>
        /// Also sets Separator before the lookup list is built.
        /// </summary>
        public LookupFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string ListName, string FieldToShowInList, string FieldToSelect, string separator)
            : base(specs, map, _Title) {
            this.Separator = separator;
            this.spec = new ListLookupSpec(ListName, FieldToShowInList, FieldToSelect);
        }

        /// <summary>
        /// Accepts several fields to select and hands them straight to ListLookupSpec.
        /// </summary>
        public LookupFISpec(FilterItemsSpecs specs, UFieldD map, string _Title, string ListName, string FieldToShowInList, string[] FieldToSelect)
            : base(specs, map, _Title){
            this.spec = new ListLookupSpec(ListName, FieldToShowInList, FieldToSelect);
        }

        public override ILookupSpec LookupSpec {
            get { return this.spec; }
        }

        #region ISerializable Members

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("spec", this.spec);
        }

        protected LookupFISpec(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            this.spec = (ListLookupSpec)info.GetValue("spec", typeof(ListLookupSpec));
        }

        #endregion
    }
}
