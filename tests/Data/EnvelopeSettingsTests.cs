/*
 * Stores one envelope and one settings row, reads each back as the single stored item, and
 * compares the type, fonts and settings values.
 */
using Contact.Interface;
using Xunit;

namespace Tests.DataLayer
{
	[Collection("ContactsDb")]
	public class EnvelopeSettingsTests : Db
	{
		[Fact]
		public void EnvelopeKeepsItsFonts()
		{
			ITransaction t = home.StartTransaction();
			IEnvelope e = home.AddEnvelope(t);
			e.Name = "Большой"; e.Type = EnvelopeType.C4;
			e.MainFont.Name = "Arial"; e.MainFont.Size = 12.5f;
			e.TitleFont.Name = "Times"; e.LinesFont.Size = 8;
			t.Commit();

			e = (IEnvelope)Assert.Single(home.Envelopes);
			Assert.Equal(EnvelopeType.C4, e.Type);
			Assert.Equal("Arial", e.MainFont.Name);
			// 12.5 is exact in float, so plain equality holds after the round trip.
			Assert.Equal(12.5f, e.MainFont.Size);
			Assert.Equal("Times", e.TitleFont.Name);
			Assert.Equal(8f, e.LinesFont.Size);
		}

		[Fact]
		public void SettingsAreKept()
		{
			// A 100000-byte blob with only its last byte set shows that large binary values are
			// stored whole, through the final byte.
			byte[] filters = new byte[100000];
			filters[99999] = 7;
			ITransaction t = home.StartTransaction();
			ISettings s = home.AddSettings(t);
			s.LetterNumber = "12/7"; s.CountLetterReg = 30; s.FormRegister = 2; s.Filters = filters;
			t.Commit();

			s = (ISettings)Assert.Single(home.Settings);
			Assert.Equal("12/7", s.LetterNumber);
			Assert.Equal(30, s.CountLetterReg);
			Assert.Equal(2, s.FormRegister);
			Assert.Equal(filters, s.Filters);
		}
	}
}
