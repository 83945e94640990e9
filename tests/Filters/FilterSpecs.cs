/*
 * Describes a small letter database for the filter library: its tables, fields and the filter
 * specs that the tests build conditions from, all static members created once per run. The class
 * also implements IUserFilterState for the editing dialog, pointing it at the shared UserFilter
 * store under the Letters type. It also supplies helpers used across the filter tests: resetting
 * the store to an empty file in a temporary folder, describing a filter, finding controls by name
 * and answering modal windows from a timer.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.UserDefined;

namespace Tests.Filters
{
	public enum LetterKind
	{
		/// <summary>
		/// The first argument is the code used as the parameter value, as S and R in the lookup
		/// test, and the second is the text used in descriptions.
		/// </summary>
		[CodeAndDescription("S", "Простое")] Simple,
		[CodeAndDescription("R", "Заказное")] Registered
	}

	/// <summary>
	/// Given to UserFilter as the filter type enum; the tests refer to the Letters member by name.
	/// </summary>
	public enum FilterTypes { Letters, Envelopes }

	// Описание таблиц и полей фильтров писем, как его задает программа, и ее состояние фильтров
	public class FilterSpecs : IUserFilterState
	{
		public static DatabaseDescription Db = new DatabaseDescription();
		public static TableDList A = new TableDList(Db, null, "Address", "Address", "Адрес");
		public static UFieldD f_city = new UFieldD(A, "City", SqlDbType.Text, 0);
		public static FilterItemsSpecs FA = new FilterItemsSpecs(A);
		public static SFISpec ff_city = new SFISpec(FA, f_city, "Город", ":");

		public static TableDList R = new TableDList(Db, null, "PostRegister", "PostRegister", "Реестр");
		public static PKGuidFieldD f_registerid = new PKGuidFieldD(R, "PostRegisterId");

		public static TableDList T = new TableDList(Db, null, "Letter", "Letter", "Письма");
		public static PKGuidFieldD f_id = new PKGuidFieldD(T, "LetterId");
		public static UFieldD f_name = new UFieldD(T, "NameTo", SqlDbType.Text, 0);
		public static UFieldD f_sum = new UFieldD(T, "Sum", SqlDbType.Decimal, 0);
		public static UFieldD f_date = new UFieldD(T, "DateCreated", SqlDbType.DateTime, 0);
		public static UFieldD f_sent = new UFieldD(T, "Sent", SqlDbType.Bit, 0);
		public static UFieldD f_kind = new UFieldD(T, "Kind", SqlDbType.Text, 0);
		/// <summary>
		/// The % joins two fields, and the either-of string spec writes them as one concat()
		/// compared with a single parameter.
		/// </summary>
		public static UFieldD f_address = new UFieldD(T, "Address.City%Address.ZipCode", SqlDbType.Text, 0);
		public static FKGuidFieldD f_register = new FKGuidFieldD(T, "PostRegister", R, "Реестр");

		public static TableDList V = new TableDList(Db, null, "FieldValue", "FieldValue", "Доп. поля");
		/// <summary>
		/// 16 is the size in bytes of a GUID.
		/// </summary>
		public static UFieldD f_field = new UFieldD(V, "FieldId", SqlDbType.UniqueIdentifier, 16);
		public static UFieldD f_value = new UFieldD(V, "Value", SqlDbType.Text, 0);

		public static FilterItemsSpecs F = new FilterItemsSpecs(T);
		public static SFISpec ff_name = new SFISpec(F, f_name, "Имя получателя", ":");
		public static NFISpec ff_sum = new NFISpec(F, f_sum, "Сумма", NFISpec.NFISubFormat.Decimal);
		public static DFISpec ff_date = new DFISpec(F, f_date, "Дата создания", ":");
		public static BFISpec ff_sent = new BFISpec(F, f_sent, "Отправлено?", ":");
		public static LookupEISpec ff_kind = new LookupEISpec(F, f_kind, "Вид письма", typeof(LetterKind));
		public static SOrFISpec ff_address = new SOrFISpec(F, f_address, "Адрес", ":");
		public static BFNotNullISpec ff_dated = new BFNotNullISpec(F, f_date, "Датировано?", ":");
		public static BFNullISpec ff_undated = new BFNullISpec(F, f_date, "Без даты?", ":");
		public static BFIsNullISpec ff_noregister = new BFIsNullISpec(F, f_register, "Без реестра?", ":");
		public static BLinkIsExistISpec ff_registered = new BLinkIsExistISpec(F, f_register, "В реестре?");
		public static SimpleTextFSpec ff_recent = new SimpleTextFSpec(F, "Недавние", "Letter.DateCreated > '2024-01-01'");
		/// <summary>
		/// {0} in the join text takes the condition's suffix, such as _4 for the condition at index
		/// 4.
		/// </summary>
		public static CustomFieldSpec ff_custom = new CustomFieldSpec(F, "Доп. поле", V, f_field, f_value,
			"Fields", "Name", "Id", " LEFT JOIN FieldValue AS FieldValue{0} ON FieldValue{0}.LetterId = Letter.LetterId");
		/// <summary>
		/// Wraps city conditions from the address specs so that they reach the Letter table through
		/// this join.
		/// </summary>
		public static SubFilter ff_to = new SubFilter(F, FA, "Адрес получателя", " LEFT JOIN Letter.Address AS Address");

		// Доп. поля, из которых выбирает редактор (объект Home программы)
		public class CustomField
		{
			public Guid Id { get; set; }
			public string Name { get; set; }
		}
		/// <summary>
		/// Its Id is generated once per run, so tests can compare a saved parameter against it.
		/// </summary>
		public static CustomField Color = new CustomField { Id = Guid.NewGuid(), Name = "Цвет" };
		/// <summary>
		/// Builds a new list on each read, and the second field gets a fresh Id each time.
		/// </summary>
		public IList Fields { get { return new ArrayList { Color, new CustomField { Id = Guid.NewGuid(), Name = "Вес" } }; } }

		public UserFilter UserFilterInstance { get { return UserFilter.Instance; } }
		public string UserFilterType { get { return "Letters"; } }
		public FilterItemsSpecs FilterSpecifications { get { return F; } }

		/// <summary>
		/// A unique folder per run keeps this run's filter file apart from any other.
		/// </summary>
		public static string Directory = Path.Combine(Path.GetTempPath(), "filters-tests-" + Guid.NewGuid().ToString("N"));

		// Пустые пользовательские фильтры, файл фильтров во временной папке
		public static FilterSpecs Fresh()
		{
			// Set before the file is checked, deleted and reread, which leaves the store with no
			// user filters.
			UserFilter.ApplicationName = Directory;
			UserFilter.UserFilterTypeEnum = typeof(FilterTypes);
			if (UserFilter.UserFilterFile.Exists)
				UserFilter.UserFilterFile.Delete();
			UserFilter.Instance.FillStreamFromUserFilterFile();
			return new FilterSpecs();
		}

		public static string Describe(CustomDBFilter filter)
		{
			System.Text.StringBuilder text = new System.Text.StringBuilder();
			filter.PrepareDescription(text);
			return text.ToString();
		}

		public static T Find<T>(Control root, string name) where T : Control
		{
			// Searches all nested controls; if nothing matches, the [0] index throws.
			return (T)root.Controls.Find(name, true)[0];
		}

		// Пока модальное окно ждет ответа, находит его среди открытых форм и передает действию;
		// Dispose снимает ожидание
		public static Timer WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			// A Windows Forms timer ticks through the message loop, and a modal window runs its
			// own loop, so ticks keep coming while the call that opened the window is blocked.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form.Visible && form.Modal && match(form))
					{
						// Stopped before acting, so the action runs once and no tick can re-enter
						// while the action itself opens and waits on another modal window.
						timer.Stop();
						act(form);
						return;
					}
			};
			timer.Start();
			return timer;
		}

		public static bool IsMessageBox(Form form)
		{
			// Compares the runtime type name only, so any form whose type has this name matches.
			return form.GetType().Name == "MessageBoxForm";
		}
	}
}
