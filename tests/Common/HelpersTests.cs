/*
 * Checks small platform and data helpers: shell file operations, activating a window by title, and
 * converting SQL Server parameters and WHERE text for ODBC. It also covers a string hash, XML node
 * appending and wrapper composition.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GALRIRIX.Common;
using Xunit;

namespace Tests.Common
{
	[Collection("WinForms")]
	public class HelpersTests
	{
		[Fact]
		public void FilesAreFoundAndDeletedThroughTheShell()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			try
			{
				string file = Path.Combine(folder, "письмо.txt");
				File.WriteAllText(file, "текст");
				// HasSubfolders ignores files, and a missing folder gives false rather than an
				// exception.
				Assert.False(WinAPIWrapper.HasSubfolders(folder));
				Directory.CreateDirectory(Path.Combine(folder, "Архив"));
				Assert.True(WinAPIWrapper.HasSubfolders(folder));
				Assert.False(WinAPIWrapper.HasSubfolders(Path.Combine(folder, "нет")));

				Assert.True(WinAPIWrapper.DeleteToRecycleBin(file));
				Assert.False(File.Exists(file));
				// Deleting a file that is already gone returns false.
				Assert.False(WinAPIWrapper.DeleteToRecycleBin(file));
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void WindowFoundByTitleIsBroughtToTheFront()
		{
			Form first = new Form();
			// The unique title means ActivateWindow can match only this form.
			first.Text = "Первое окно " + Guid.NewGuid();
			Form second = new Form();
			first.Show();
			second.Show();
			try
			{
				// Pumps messages for about 200 ms so second, which was shown last, becomes the
				// active form.
				for (int i = 0; i < 10; i++) { Application.DoEvents(); Thread.Sleep(20); }
				Assert.NotSame(first, Form.ActiveForm);
				WinAPIWrapper.ActivateWindow(first.Text);
				// Activation arrives asynchronously, so this waits for up to about a second.
				for (int i = 0; i < 50 && Form.ActiveForm != first; i++) { Application.DoEvents(); Thread.Sleep(20); }
				Assert.Same(first, Form.ActiveForm);
				// An unmatched title must not throw.
				WinAPIWrapper.ActivateWindow("Такого окна нет");
			}
			finally
			{
				first.Close();
				second.Close();
			}
		}

		[Fact]
		public void SqlParametersBecomeOdbcParameters()
		{
			ArrayList parameters = new ArrayList();
			parameters.Add(new SqlParameter("@Name", SqlDbType.NVarChar, 100) { Value = "Иванов" });
			parameters.Add(new SqlParameter("@Sent", SqlDbType.DateTime) { Value = new DateTime(2012, 3, 5) });
			ArrayList odbc = DBConverters.ConvertSQLParametersToOdbc(parameters);
			Assert.Equal("@Name", ((System.Data.Odbc.OdbcParameter)odbc[0]).ParameterName);
			Assert.Equal("Иванов", ((System.Data.Odbc.OdbcParameter)odbc[0]).Value);
			Assert.Equal(100, ((System.Data.Odbc.OdbcParameter)odbc[0]).Size);
			// Each named parameter becomes a positional '?', while column names without '@' stay
			// as they are.
			Assert.Equal("Name = ? AND Sent > ?", DBConverters.ConvertSQLWhereToOdbc("Name = @Name AND Sent > @Sent", parameters));
		}

		[Fact]
		public void ParameterWhoseNameStartsAnotherLeavesThatOneWhole()
		{
			ArrayList parameters = new ArrayList();
			parameters.Add(new SqlParameter("@Id", 1));
			parameters.Add(new SqlParameter("@IdParent", 2));
			// Replacing @Id inside @IdParent would leave '?Parent', so both names must be replaced
			// whole.
			Assert.Equal("Id = ? AND IdParent = ?", DBConverters.ConvertSQLWhereToOdbc("Id = @Id AND IdParent = @IdParent", parameters));
		}

		[Fact]
		public void CyrillicStringsOfOneLengthHashApart()
		{
			// Both names have six letters, so only the Cyrillic characters themselves can tell the
			// hashes apart.
			Assert.NotEqual(SystemUtils.ComputeHashValue("Иванов"), SystemUtils.ComputeHashValue("Петров"));
		}

		class Prefix : IWrapper
		{
			string text;
			public Prefix(string text) { this.text = text; }
			public object Wrap(object o) { return text + o; }
		}

		[Fact]
		public void XmlHashAndWrapperHelpers()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("letter");
			// AppendXmlNode parses its text as markup into child elements, while AppendTextNode
			// stores its text as text, escaped on output.
			XmlUtils.AppendXmlNode(doc, root, "body", "<b>жирный</b>");
			XmlUtils.AppendTextNode(doc, root, "subject", "<тема>");
			Assert.Equal("<letter><body><b>жирный</b></body><subject>&lt;тема&gt;</subject></letter>", root.OuterXml);

			// A fixed 32-digit uppercase hex value pins both the algorithm and the output format.
			Assert.Equal("900150983CD24FB0D6963F7D28E17F72", SystemUtils.ComputeHashValue("abc"));

			IWrapper a = new Prefix("a"), b = new Prefix("b");
			// a is applied first, then b: x becomes ax, then bax.
			Assert.Equal("bax", WrapperComposition.SafeCreate(a, b).Wrap("x"));
			// A null on either side returns the other wrapper itself.
			Assert.Same(a, WrapperComposition.SafeCreate(a, null));
			Assert.Same(b, WrapperComposition.SafeCreate(null, b));
		}
	}
}
