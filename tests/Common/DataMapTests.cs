/*
 * Covers metadata kept in attributes and in schema description objects. Enum values map to codes,
 * descriptions and SQL comparison templates and back. A small schema is built whose field
 * constructors add themselves to the table they are given. Finally, binary serialization of one
 * table also carries the table it links to.
 */
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using GALRIRIX.Common.DataMap;
using Xunit;

namespace Tests.Common
{
	public class DataMapTests
	{
		/// <summary>
		/// The values are out of order and have gaps, so lookups must return the declared number,
		/// not a position. Only Legal also has a DescriptionAttribute.
		/// </summary>
		public enum Kind
		{
			[CodeAndDescription("L", "Юридическое лицо"), Description("юр.")] Legal = 5,
			[CodeAndDescription("N", "Физическое лицо")] Natural = 2,
			[CodeAndDescription("X", "Иное")] Other = 9
		}

		/// <summary>
		/// The third argument comes back as the WHERE template, and the optional fourth as the
		/// parameter value format, which is null when left out.
		/// </summary>
		public enum Compare
		{
			[CompareVariant("=", "равно", "{0} = {1}")] Equal,
			[CompareVariant("like", "начинается с", "{0} LIKE {1}", "{0}%")] StartsWith
		}

		[Fact]
		public void EnumValuesMapToCodesAndDescriptionsAndBack()
		{
			Assert.Equal("N", CodeAndDescriptionAttribute.GetCode(Kind.Natural));
			Assert.Equal("Юридическое лицо", CodeAndDescriptionAttribute.GetDescription(Kind.Legal));
			Assert.Equal((int)Kind.Legal, CodeAndDescriptionAttribute.GetValueByCode(typeof(Kind), "L"));
			Assert.Equal((int)Kind.Other, CodeAndDescriptionAttribute.GetValueByCode(typeof(Kind), "X"));
			Assert.Equal((int)Kind.Natural, CodeAndDescriptionAttribute.GetValueByDescription(typeof(Kind), "Физическое лицо"));
			// An unknown code yields -1 instead of an exception.
			Assert.Equal(-1, CodeAndDescriptionAttribute.GetValueByCode(typeof(Kind), "?"));
			Assert.Equal("Иное", CodeAndDescriptionAttribute.GetDescriptionByCode("X", typeof(Kind)));
			Assert.Equal("N", CodeAndDescriptionAttribute.GetCodeByDescription("Физическое лицо", typeof(Kind)));
			Assert.Equal(3, CodeAndDescriptionAttribute.GetDescriptions(typeof(Kind)).Count);
			Assert.Equal("юр.", DescriptionAttribute.GetDescription(Kind.Legal));
			// A member without a DescriptionAttribute gives an empty string, not null.
			Assert.Equal("", DescriptionAttribute.GetDescription(Kind.Other));

			Assert.Equal("like", CompareVariant.GetName(Compare.StartsWith));
			Assert.Equal("равно", CompareVariant.GetDescription(Compare.Equal));
			Assert.Equal("{0} LIKE {1}", CompareVariant.GetWhereCondition(Compare.StartsWith));
			Assert.Equal("{0}%", CompareVariant.GetFormatParameterValue(Compare.StartsWith));
			Assert.Null(CompareVariant.GetFormatParameterValue(Compare.Equal));
		}

		/// <summary>
		/// Field objects are created only so they add themselves to the table passed in. A null
		/// second table argument means no parent; the test below passes letters instead.
		/// </summary>
		static DatabaseDescription Schema(out TableDList letters, out TableDList persons)
		{
			DatabaseDescription db = new DatabaseDescription();
			persons = new TableDList(db, null, "Person", "Persons", "Корреспонденты");
			new PKGuidFieldD(persons, "PersonID");
			new CFieldD(persons, "Name", SqlDbType.NVarChar, 100);
			letters = new TableDList(db, null, "Letter", "Letters", "Письма");
			new PKGuidFieldD(letters, "LetterID");
			new FKGuidFieldD(letters, "SenderID", persons, "Отправитель");
			new UFieldD(letters, "Subject", SqlDbType.NVarChar, 250, "Тема");
			return db;
		}

		[Fact]
		public void SchemaDescriptionFindsTablesFieldsAndKeys()
		{
			TableDList letters, persons;
			DatabaseDescription db = Schema(out letters, out persons);
			TableDList details = new TableDList(db, letters, "LetterDetail", "LetterDetails", "Подробности");
			new PFKGuidFieldD(details, "LetterID", letters, "Письмо");

			Assert.Same(persons, db.FindTableByName("Person"));
			Assert.Null(db.FindTableByName("Nothing"));
			UFieldD subject = letters.FindFieldByName("Subject");
			Assert.Equal("Letter.Subject", subject.FullName);
			Assert.Equal("@Subject", subject.ParameterName);
			Assert.Equal("Тема", subject.Description);
			Assert.Equal("LetterID", KFieldD.FindFirst(letters).Name);
			Assert.Same(persons, ((ForeignKey)letters.FindFieldByName("SenderID")).LinkTo);
			// Tables are matched by the name given first, the singular one, and only through the
			// parent chain.
			Assert.True(details.ContainTable("Letter"));
			Assert.False(details.ContainTable("Person"));
			Hashtable names = new Hashtable();
			// GetTables collects details and its parent letters, which makes two names. The
			// foreign key from letters to persons is not followed.
			details.GetTables(names);
			Assert.Equal(2, names.Count);
			StringBuilder text = new StringBuilder();
			Delimitator d = new Delimitator(text, " AND ");
			foreach (UFieldD field in letters.Fields)
			{
				// Called before every field, yet it writes nothing the first time, so three fields
				// give two separators.
				d.SafeAppendDelimiter();
				field.AppendParameterEquation(text);
			}
			Assert.Equal("LetterID=@LetterID AND SenderID=@SenderID AND Subject=@Subject", text.ToString());
		}

		[Fact]
		public void SavedTableKeepsItsFieldsAndLinks()
		{
			TableDList letters, persons;
			Schema(out letters, out persons);
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			// Only letters is serialized, yet the linked persons table is rebuilt along with it,
			// and the copy's fields point at the copy, not the original.
			formatter.Serialize(stream, letters);
			stream.Position = 0;
			TableDList copy = (TableDList)formatter.Deserialize(stream);

			Assert.Equal("Письма", copy.Description);
			UFieldD subject = copy.FindFieldByName("Subject");
			Assert.NotNull(subject);
			Assert.Equal(250, subject.Size);
			Assert.Same(copy, subject.Table);
			ITableD link = ((FKGuidFieldD)copy.FindFieldByName("SenderID")).LinkTo;
			Assert.Equal("Person", link.Name);
			Assert.NotNull(((TableDList)link).FindFieldByName("Name"));
		}
	}
}
