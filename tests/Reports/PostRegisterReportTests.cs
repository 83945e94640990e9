using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Contact.Interface;
using GALRIRIX.ReportLib;
using PrintEnvelopePro;
using Tests.DataLayer;
using Tests.ReportLib;
using Xunit;

namespace Tests.LetterReports
{
	// LetterReports's post register report: a register of two letters, read from MariaDB, through each document's engine
	[Collection("ContactsDb")]
	public class PostRegisterReportTests : Db
	{
		readonly string tmp = Reports.NewTmpDir();

		void Generate(string id)
		{
			RegisterData data = Reports.Register;
			ITransaction t = home.StartTransaction();
			IPostRegister r = home.AddPostRegister(t);
			r.NumberRegister = data.Number;
			ILegalPerson from = home.AddLegalPerson(t);
			from.Name = data.From;
			from.Address.AddressLine = data.FromAddress;
			foreach (string[] letter in data.Letters)
			{
				INaturalPerson to = home.AddNaturalPerson(t);
				to.Address.AddressLine = letter[2];
				ILetter l = home.AddLetter(t);
				l.Number = letter[0]; l.NameTo = letter[1]; l.From = from; l.To = to; l.PostRegister = r;
			}
			t.Commit();
			Reopen();
			home.TimeProvider = new FixedTimeProvider(new DateTime(2024, 3, 1));

			IPostRegister register = (IPostRegister)Assert.Single(home.PostRegisters);
			// unregistered, as on the CLR, which runs Documents' static initializer only when a field is read: Generate registers it
			ElementFactory.TheInstance.Register(id, null);
			Reports.Generate(() => Documents.Generate(id, new Documents.PostRegister(register, home)), null);
		}

		[Theory]
		[InlineData(Documents.REGISTER_F1)]
		[InlineData(Documents.REGISTER_F3)]
		public void XsltEnginesWriteTheRegister(string id)
		{
			Generate(id);
			DocumentTests.AssertRegister(File.ReadAllText(Directory.GetFiles(tmp, "*.html").Single()));
		}

		[Fact]
		public void WordDocEngineFillsTheBlankWithTheRegisterAndARowPerLetter()
		{
			Generate(Documents.REGISTER_F2);
			// the document that Word shows, its RTF escapes read back
			string rtf = Regex.Replace(File.ReadAllText(Directory.GetFiles(tmp, "doc*.doc").Single()), @"\\u(-?\d+)\?", m => ((char)short.Parse(m.Groups[1].Value)).ToString());
			DocumentTests.AssertRegister(rtf);
			foreach (string[] l in Reports.Register.Letters)
				Assert.Single(Regex.Matches(rtf, Regex.Escape($"\\intbl {l[0]}\\cell\\intbl {l[1]}\\cell\\intbl {l[2]}\\cell\\row")));
			Assert.DoesNotContain("[LETTER_", rtf);
		}
	}
}
