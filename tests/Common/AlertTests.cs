/*
 * Answers modal dialogs without a user. Before each blocking call, WhenShown arms a timer that
 * finds the dialog among open forms once it is visible and acts on it. The tests check the answers
 * that message boxes return, the text of an error message box, and the labels, details panel and
 * screen capture of the error form.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GALRIRIX.Common;
using GALRIRIX.Common.Forms;
using Xunit;

namespace Tests.Common
{
	[Collection("WinForms")]
	public class AlertTests
	{
		// Пока модальное окно ждет ответа, находит его среди открытых форм и передает действию
		internal static void WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			// A WinForms timer ticks on the UI thread, including inside the dialog's modal loop,
			// so act can touch the form directly. It polls every 50 ms.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Visible && match(form))
					{
						// The timer is stopped before act runs, so later ticks cannot reach the
						// same form again, even if act opens another modal dialog.
						timer.Stop();
						act(form);
						return;
					}
				}
			};
			timer.Start();
		}

		static bool IsMessageBox(Form form)
		{
			return form.GetType().Name == "MessageBoxForm";
		}

		[Fact]
		public void MessageBoxesReturnTheAnswerAndShowTheExceptionMessage()
		{
			// Setting DialogResult on a modal form ends its loop, so the blocking call returns
			// with that answer.
			WhenShown(IsMessageBox, f => f.DialogResult = DialogResult.Yes);
			Assert.True(Alert.YesNo(null, "Удалить?"));
			WhenShown(IsMessageBox, f => f.DialogResult = DialogResult.Cancel);
			Assert.False(Alert.OkCancel(null, "Продолжить?"));

			string text = null, title = null;
			WhenShown(IsMessageBox, f =>
			{
				title = f.Text;
				text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
				f.DialogResult = DialogResult.OK;
			});
			Alert.Error(null, "Не удалось сохранить", new Exception("нет связи"));
			Assert.Equal(Application.ProductName, title);
			// The body is the message, a blank line, then the exception's message, joined with
			// CRLF.
			Assert.Equal("Не удалось сохранить\r\n\r\nнет связи", text);
		}

		[Fact]
		public void ErrorDialogShowsMessageInnerMessageAndDetails()
		{
			Exception ex = new ApplicationException("Сбой записи", new InvalidOperationException("Диск полон"));
			string message = null, inner = null, details = null;
			int grown = -1;
			string jpeg = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
			WhenShown(f => f is FormError, f =>
			{
				message = f.Controls.Find("lblMessage", true)[0].Text;
				inner = f.Controls.Find("lblInnerMsg", true)[0].Text;
				details = f.Controls.Find("txtDetail", true)[0].Text;
				int height = f.Height;
				((CheckBox)f.Controls.Find("chkDetails", true)[0]).Checked = true;
				// With details shown, the form must have grown by exactly twice the main panel's
				// height, measured after the toggle.
				grown = f.Height - height - 2 * f.Controls.Find("pnlMain", true)[0].Height;
				// Ctrl+Z сохраняет снимок окна в выбранный файл
				WhenShown(d => d.Text == "Сохранить образ окна программы", d =>
				{
					foreach (Control c in d.Controls)
						if (c is ComboBox && c.Text == "ScreenCapture.jpg") c.Text = jpeg;
					d.AcceptButton.PerformClick();
				});
				// The nested WhenShown is armed first, so it is already waiting when the save
				// dialog opened by Ctrl+Z blocks.
				typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { new KeyEventArgs(Keys.Control | Keys.Z) });
				((Button)f.Controls.Find("btnClose", true)[0]).PerformClick();
			});
			Alert.ShowErrorBox(ex);
			Assert.Equal("Сбой записи", message);
			Assert.Equal("Диск полон", inner);
			Assert.Contains("System.InvalidOperationException: Диск полон", details);
			Assert.Contains("CLR: ", details);
			Assert.Equal(0, grown);
			Assert.True(File.Exists(jpeg));
			File.Delete(jpeg);
		}
	}
}
