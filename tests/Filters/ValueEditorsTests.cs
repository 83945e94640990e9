/*
 * Checks the filter value editors and the condition control on live WinForms controls. Each editor
 * must raise FilterChanged exactly once for a change made through its child control.
 * FilterConditionControl must turn its item into a where clause and a description. Child controls
 * are reached by their designer names through S.Find, so renaming one breaks these tests.
 */
using System.Text;
using System.Windows.Forms;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Controls;
using GALRIRIX.Filters.Interface;
using Xunit;
using S = Tests.Filters.FilterSpecs;

namespace Tests.Filters
{
	[Collection("WinForms")]
	public class ValueEditorsTests
	{
		[Fact]
		public void ValueEditorsReportEachChange()
		{
			// One counter is shared by all three editors and each assertion expects the running
			// total, so an extra or missing event in one editor shifts every later count.
			int changes = 0;
			EditNumberValue number = new EditNumberValue();
			number.FilterItemSpec = S.ff_sum;
			// With a spec but no item, typing into txtValue is still expected to count as one
			// change.
			number.FilterItem = null;
			// The handler is attached after the spec and item are set, so any events raised by
			// that setup are not counted.
			number.FilterChanged += delegate { changes++; };
			S.Find<TextBox>(number, "txtValue").Text = "7";
			Assert.Equal(1, changes);

			EditStringValue text = new EditStringValue();
			text.FilterItemSpec = S.ff_name;
			text.FilterItem = S.ff_name.CreateField();
			text.FilterChanged += delegate { changes++; };
			// Casting the enum to an index relies on the combo box items following the
			// CompareStringVariants order.
			S.Find<ComboBox>(text, "comboBoxCompareVariants").SelectedIndex = (int)CompareStringVariants.Equal;
			Assert.Equal(2, changes);

			// новый редактор даты стоит на первом варианте сравнения
			EditDateValue date = new EditDateValue();
			date.FilterItemSpec = S.ff_date;
			// Setting only the spec gives the date editor an item of its own, a
			// DateTimeFieldFilter starting on Equal.
			Assert.Equal(CompareDateVariants.Equal, ((DateTimeFieldFilter)date.FilterItem).CompareDateVariant);
			date.FilterChanged += delegate { changes++; };
			S.Find<ComboBox>(date, "comboBoxCompareVariants").SelectedIndex = (int)CompareDateVariants.Interval;
			Assert.Equal(3, changes);
		}

		[Fact]
		public void ConditionControlKeepsOneEditorAndWrapsItsItem()
		{
			IFilterItem city = S.ff_city.CreateField(CompareStringVariants.Equal, "Мос", true);
			FilterConditionControl control = new FilterConditionControl(city, new NodeTag(S.ff_city, S.ff_to, "Адрес получателя/Город"), null);
			StringBuilder where = new StringBuilder();
			// The index 0 passed here becomes the parameter suffix, giving fCity0.
			control.GetModifiedFilterItem().PrepareWhereCondition(0, where, S.T, -1);
			Assert.Equal("Address.City=:fCity0", where.ToString());
			// Resizing before and after the edit must not create a second editor, so the group box
			// keeps exactly one child.
			control.ResizeControl(400);
			S.Find<TextBox>(control, "txtValue").Text = "Тверь";
			control.ResizeControl(500);
			Assert.Single(S.Find<GroupBox>(control, "groupBoxFilterCondition").Controls);
			IFilterItem item = control.GetModifiedFilterItem();
			StringBuilder text = new StringBuilder(item.Title).Append(" ");
			item.PrepareDescription(text);
			// The title comes from the NodeTag path and the quoted value is the edited one, which
			// proves GetModifiedFilterItem reflects the text box.
			Assert.Equal("Адрес получателя/Город равно 'Тверь'", text.ToString());
		}
	}
}
