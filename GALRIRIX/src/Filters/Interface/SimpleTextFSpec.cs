/*
 * A specification that carries a title and a ready-made WHERE fragment. It produces
 * SimpleTextFilter items that start switched on and are edited with a boolean editor.
 */
using System;
using GALRIRIX.Filters.Controls;

namespace GALRIRIX.Filters.Interface
{
	[Serializable]
	public class SimpleTextFSpec : FilterItemSpec
	{
		private string _Title;
		public string _where_condition;

		public SimpleTextFSpec(FilterItemsSpecs specs, string _Title, string where_condition)
			: base(specs)
		{
			this._Title = _Title;
			_where_condition = where_condition;
		}

		public override string Title
		{
			get
			{
				return _Title;
			}
		}

		public override IFilterItem CreateField()
		{
			SimpleTextFilter result = new SimpleTextFilter(this);
			result.ValueToCompareWith = true;
			return result;
		}

		public override IFieldValueEditor CreateEditor(object home)
		{
			return new EditBooleanValue();
		}

		/// <summary>
		/// Adds no tables, so the fragment can only refer to tables that the query already
		/// includes.
		/// </summary>
		public override void GetMandatoryTables(System.Collections.Hashtable TableNames)
		{
		}

		#region Serialization
		protected SimpleTextFSpec(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// The title and fragment are stored under the keys _Title and _where_condition, which
			// GetObjectData below must keep writing.
			_Title = info.GetString("_Title");
			_where_condition = info.GetString("_where_condition");
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("_Title", _Title);
			info.AddValue("_where_condition", _where_condition);
		}
		#endregion

	}
}
