/*
 * Checks two input controls. DatePicker opens a calendar popup seeded from the text box to its
 * left and writes the confirmed date back. AddressPicker loads, formats, edits and saves an
 * address whose province comes either from a given list or as free text, and reports invalid parts
 * through a ValidationContext.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using GALRIRIX.Common;
using GALRIRIX.Common.Controls;
using GALRIRIX.Common.USettings;
using Xunit;

namespace Tests.Common
{
	[Collection("WinForms")]
	public class ControlsTests
	{
		class Province : IProvince
		{
			public string Name { get; set; }
			public override string ToString() { return Name; }
		}

		/// <summary>
		/// Implements both interfaces so one object serves both modes: ProvinceForEdit holds the
		/// listed province and Province holds the free-text one.
		/// </summary>
		class Address : IAddressWithFixedProvince, IAddressWithCustomProvince
		{
			public string ZipCode { get; set; }
			public string AddressLine { get; set; }
			public string City { get; set; }
			public IProvince ProvinceForEdit { get; set; }
			public string Province { get; set; }
		}

		/// <summary>
		/// Raises an event through its protected On method, as real input would, without needing a
		/// message loop.
		/// </summary>
		static void Call(Control control, string method, EventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
		}

		[Fact]
		public void DatePickerWritesTheChosenDateIntoTheFieldOnItsLeft()
		{
			Form form = new Form();
			TextBox field = new TextBox();
			field.SetBounds(10, 10, 100, 20);
			DatePicker picker = new DatePicker();
			// The field spans x 10 to 110 and the picker starts at 112, which makes the field its
			// nearest neighbour on the left.
			picker.Location = new System.Drawing.Point(112, 12);
			form.Controls.Add(field);
			form.Controls.Add(picker);
			form.Show();
			try
			{
				field.Text = "01.02.2012";
				Call(picker.Controls[0], "OnClick", EventArgs.Empty);
				Form popup = null;
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == "FormCalendarPopup") popup = f;
				Assert.NotNull(popup);
				MonthCalendar calendar = (MonthCalendar)popup.Controls[0];
				Assert.Equal(new DateTime(2012, 2, 1), calendar.SelectionStart);
				calendar.SetDate(new DateTime(2012, 3, 5));
				// Return confirms the selection, which is written back as dd.MM.yyyy.
				Call(calendar, "OnKeyDown", new KeyEventArgs(Keys.Return));
				Assert.Equal("05.03.2012", field.Text);

				// поле только для чтения календарь не открывает
				field.ReadOnly = true;
				// An unchanged form count afterwards shows that no popup opened.
				int forms = Application.OpenForms.Count;
				Call(picker.Controls[0], "OnClick", EventArgs.Empty);
				Assert.Equal(forms, Application.OpenForms.Count);
			}
			finally
			{
				form.Close();
			}
		}

		[Fact]
		public void AddressPickerLoadsShowsAndSavesBothProvinceModes()
		{
			AddressPicker picker = new AddressPicker();
			Province altai = new Province { Name = "Алтай" };
			Address address = new Address { ZipCode = "654007", City = "Новокузнецк", AddressLine = "ул. Кирова, 1", ProvinceForEdit = altai };
			// Fixed mode: the list is passed in, and GetProvince must return the very same object
			// from that list.
			picker.DataLoad((IAddressWithFixedProvince)address, new ArrayList { new Province { Name = "Тыва" }, altai });
			Assert.Same(altai, picker.GetProvince());
			// The order is zip, province, city, then street line, separated by a comma and a
			// space.
			Assert.Equal("654007, Алтай, Новокузнецк, ул. Кирова, 1", picker.GetAddressString());
			picker.txtCity.Text = "Бийск";
			picker.DataSave((IAddressWithFixedProvince)address);
			Assert.Equal("Бийск", address.City);

			Address custom = new Address { ZipCode = "630000", City = "Новосибирск", AddressLine = "Красный пр., 5", Province = "Сибирь" };
			picker.DataLoad((IAddressWithCustomProvince)custom);
			Assert.Equal("630000, Сибирь, Новосибирск, Красный пр., 5", picker.GetAddressString());
			// Takes the four parts in the same order as the address string.
			picker.SetAddressControlText(new ArrayList { "630001", "Урал", "Пермь", "ул. Ленина, 2" });
			picker.DataSave((IAddressWithCustomProvince)custom);
			Assert.Equal("Урал", custom.Province);
			Assert.Equal("Урал", picker.GetAddressFormatString()[1]);
			Assert.Equal("630001", custom.ZipCode);

			ValidationContext context = new ValidationContext();
			context.Initialize();
			picker.IsRequired = true;
			picker.txtIndex.Text = "63";
			picker.txtAddr.Text = "";
			// The control is required, the index is too short and the address line is empty, so
			// both fail. The invalid list names each one by its label, each followed by a newline.
			picker.ValidateControls(context);
			Assert.False(context.Validated);
			Assert.Equal("Индекс\nАдрес\n", context.GetNotValidCtlNameList("", ""));
		}
	}
}
