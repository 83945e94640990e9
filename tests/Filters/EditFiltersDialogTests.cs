/*
 * Drives the user-filter editing dialog through its buttons and the modal condition dialog,
 * finding controls by name. A timer-based helper answers each modal window while the click that
 * opened it blocks. This lets the tests add, clone, change, delete and apply filters, then check
 * the list, the description box and what the user filter store saved. Each test starts from an
 * empty filter file prepared by FilterSpecs.Fresh.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Dialogs;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.UserDefined;
using Xunit;
using S = Tests.Filters.FilterSpecs;

namespace Tests.Filters
{
	[Collection("WinForms")]
	public class EditFiltersDialogTests
	{
		/// <summary>
		/// These fields are set by Open and read by the helpers, so Open must run first in each
		/// test.
		/// </summary>
		EditFiltersDialog dialog;
		ListBox filters;
		Control conditions;
		TextBox description;

		void Open(ICollection standard)
		{
			S state = S.Fresh();
			// A null list of standard filters passes a count of 0, and the same FilterSpecs object
			// fills both state arguments.
			dialog = new EditFiltersDialog(new EditFiltersDialogArguments(standard, standard == null ? 0 : standard.Count, state, state));
			dialog.Show();
			filters = S.Find<ListBox>(dialog, "listBoxFilters");
			conditions = S.Find<Control>(dialog, "m_FilterConditionsControl");
			description = S.Find<TextBox>(dialog, "textBoxFilterDescription");
		}

		static void Click(Control root, string name)
		{
			S.Find<Button>(root, name).PerformClick();
		}

		static string[] Items(ListBox list)
		{
			return list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
		}

		static void Pick(ListControl list, string text)
		{
			// Selects the item whose text matches; a missing text gives index -1, which clears the
			// selection.
			list.SelectedIndex = ((IList)(list is ListBox ? (IList)((ListBox)list).Items : ((ComboBox)list).Items)).Cast<object>().Select(o => o.ToString()).ToList().IndexOf(text);
		}

		// В диалоге условия выбирает параметр (null - оставляет открытое условие), заполняет его редактор и нажимает кнопку условия
		void Condition(string button, string parameter, Action<Control> fill, bool askAtCall = false)
		{
			// The timer must exist before the click, because the condition dialog is modal and the
			// click returns only after it closes; leaving the using block disposes the timer.
			using (S.WhenShown(f => f is FilterConditionDialog, f =>
			{
				if (parameter != null)
					Pick(S.Find<ComboBox>(f, "cmbConditionSpecificator"), parameter);
				fill(S.Find<Panel>(f, "pnlFilterValueEditor").Controls[0]);
				// Checking this radio button leaves the value to be asked at call time.
				S.Find<RadioButton>(f, "radioButtonNotFill").Checked = askAtCall;
				Click(f, "buttonAddCondition");
			}))
				Click(conditions, button);
		}

		[Fact]
		public void EditFiltersDialogListsAddsClonesChangesDeletesAndSavesFilters()
		{
			NamedCustomDBFilter standard = new NamedCustomDBFilter(S.F, "Ивановы");
			standard.FieldFilters.Add(S.ff_name.CreateField(CompareStringVariants.StartWith, "Иванов", true));
			Open(new ArrayList { standard });
			// Standard filters are listed with a leading asterisk, and the selected one's
			// description is shown.
			Assert.Equal(new[] { "*Ивановы" }, Items(filters));
			Assert.Equal("Имя получателя начинается с 'Иванов'", description.Text);

			Click(dialog, "AddFilterButton");
			// Adding a filter swaps the description and the Apply button for the conditions
			// editor.
			Assert.True(conditions.Visible && !description.Visible && !S.Find<Button>(dialog, "buttonApply").Visible);
			Assert.Equal("Новый фильтр 1", S.Find<TextBox>(conditions, "textFilterName").Text);
			Condition("buttonAddCondition", "Сумма", e => S.Find<TextBox>(e, "txtValue").Text = "7");
			Click(conditions, "buttonSave");
			Assert.Equal(new[] { "*Ивановы", "Новый фильтр 1" }, Items(filters));
			Assert.Equal("Сумма равно 7", description.Text);

			// копия системного фильтра: изменить условие, добавить и удалить другое
			Pick(filters, "*Ивановы");
			Click(dialog, "CloneFilterButton");
			S.Find<TextBox>(conditions, "textFilterName").Text = "Новый фильтр 1";
			string warning = null;
			// Saving the clone under an existing name shows a message box and keeps the editor
			// open, so the name is changed before saving again.
			using (S.WhenShown(S.IsMessageBox, f => { warning = f.Text; f.DialogResult = DialogResult.OK; }))
				Click(conditions, "buttonSave");
			Assert.True(warning != null && conditions.Visible);
			S.Find<TextBox>(conditions, "textFilterName").Text = "Петровы";
			// A null parameter keeps the condition already chosen, so only its value changes.
			Condition("buttonChangeCondition", null, e => S.Find<TextBox>(e, "txtValue").Text = "Петров");
			Condition("buttonAddCondition", "Отправлено?", e => { });
			Pick(S.Find<ListBox>(conditions, "listBoxConditions"), "Отправлено? нет");
			Click(conditions, "buttonDeleteCondition");
			Click(conditions, "buttonSave");
			Assert.Equal(new[] { "*Ивановы", "Новый фильтр 1", "Петровы" }, Items(filters));
			Assert.Equal("Имя получателя начинается с 'Петров'", description.Text);
			Pick(filters, "*Ивановы");
			// The standard filter still describes the original value, so editing the clone did not
			// alter it.
			Assert.Equal("Имя получателя начинается с 'Иванов'", description.Text);

			Pick(filters, "Петровы");
			Click(dialog, "ChangeFilterButton");
			S.Find<TextBox>(conditions, "textFilterName").Text = "Петровы и Сидоровы";
			Click(conditions, "buttonSave");
			Pick(filters, "Новый фильтр 1");
			// Deletion asks for confirmation, which is answered Yes.
			using (S.WhenShown(S.IsMessageBox, f => f.DialogResult = DialogResult.Yes))
				Click(dialog, "DeleteFilterButton");
			Assert.Equal(new[] { "*Ивановы", "Петровы и Сидоровы" }, Items(filters));

			Pick(filters, "Петровы и Сидоровы");
			Click(dialog, "buttonApply");
			Assert.Equal(DialogResult.OK, dialog.DialogResult);
			Assert.Equal("Имя получателя начинается с 'Петров'", S.Describe(dialog.CurrentFilter));
			dialog.Close();
			// Reloading from the store's buffer must give a single saved user filter: the deleted
			// one is gone and the standard filter is not among them.
			UserFilter.Instance.FillStreamFromBytes(UserFilter.Instance.StreamBuffer);
			NamedCustomDBFilter saved = (NamedCustomDBFilter)UserFilter.Instance.GetNamedCustomDBFilters("Letters").Cast<object>().Single();
			Assert.Equal("Петровы и Сидоровы", saved.Name);
			Assert.Equal("Имя получателя начинается с 'Петров'", S.Describe(saved));
		}

		// неверное значение: предупреждение, диалог условия остается открытым для исправления
		[Fact]
		public void ConditionDialogStaysOpenOnAnInvalidValue()
		{
			Open(null);
			Click(dialog, "AddFilterButton");
			bool warned = false;
			// Three timers act in turn: the one inside Condition types a non-number and submits,
			// this one records the warning, and the next matches the still-open condition dialog
			// only once warned and enters a valid value.
			using (S.WhenShown(S.IsMessageBox, m => { warned = true; m.DialogResult = DialogResult.OK; }))
			using (S.WhenShown(f => f is FilterConditionDialog && warned, f => { S.Find<TextBox>(f, "txtValue").Text = "7"; Click(f, "buttonAddCondition"); }))
				Condition("buttonAddCondition", "Сумма", e => S.Find<TextBox>(e, "txtValue").Text = "семь");
			Assert.Equal(new[] { "Сумма равно 7" }, Items(S.Find<ListBox>(conditions, "listBoxConditions")));
			dialog.Close();
		}

		[Fact]
		public void ConditionDialogEditsEachKindOfValue()
		{
			Open(null);
			Assert.Equal(0, filters.Items.Count);
			Click(dialog, "AddFilterButton");
			Condition("buttonAddCondition", "Имя получателя", e => { Pick(S.Find<ComboBox>(e, "comboBoxCompareVariants"), "равно"); S.Find<TextBox>(e, "txtValue").Text = "Иванов"; });
			Condition("buttonAddCondition", "Сумма", e => { Pick(S.Find<ComboBox>(e, "comboBoxCompareVariants"), "в интервале"); S.Find<TextBox>(e, "txtValue").Text = "1"; S.Find<TextBox>(e, "txtValue2").Text = "5"; });
			Condition("buttonAddCondition", "Дата создания", e => { Pick(S.Find<ComboBox>(e, "comboBoxCompareVariants"), "точная дата"); S.Find<TextBox>(e, "txtDate1").Text = "02.01.2024"; });
			Condition("buttonAddCondition", "Отправлено?", e => S.Find<RadioButton>(e, "rbtNo").Checked = true, true);
			// Checks the first item of the checked list that is the lookup editor's first control.
			Condition("buttonAddCondition", "Вид письма", e => ((CheckedListBox)e.Controls[0]).SetItemChecked(0, true));
			Condition("buttonAddCondition", "Доп. поле", e => { Pick(S.Find<ComboBox>(e, "comboBoxName"), "Цвет"); S.Find<TextBox>(e, "txtValue").Text = "красный"; });
			// The padded name is how the sub-filter's city field appears in the parameter list.
			Condition("buttonAddCondition", "        Город", e => S.Find<TextBox>(e, "txtValue").Text = "Мос");
			// открытое снова условие сохраняет выбранное доп. поле
			Pick(S.Find<ListBox>(conditions, "listBoxConditions"), "Цвет начинается с 'красный'");
			Condition("buttonChangeCondition", null, e => { });
			string[] expected = { "Имя получателя равно 'Иванов'", "Сумма в интервале между 1 и 5", "Дата создания равно 02.01.2024",
				"Отправлено? нет", "Вид письма  - Заказное", "Цвет начинается с 'красный'", "Адрес получателя/Город начинается с 'Мос'" };
			Assert.Equal(expected, Items(S.Find<ListBox>(conditions, "listBoxConditions")));
			Click(conditions, "buttonSave");
			Assert.Equal(string.Join("; ", expected), description.Text);
			NamedCustomDBFilter saved = (NamedCustomDBFilter)UserFilter.Instance.GetNamedCustomDBFilters("Letters")[0];
			// Only the condition created with askAtCall set counts toward CustomItemCount.
			Assert.Equal(1, saved.CustomItemCount);
			dialog.Close();
		}
	}
}
