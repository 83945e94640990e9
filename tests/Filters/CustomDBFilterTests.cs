/*
 * Builds filters from the shared letter specs and checks the SQL they produce. The checks cover
 * the WHERE text, the joins for sub-filters and extra fields, the parameters both as a
 * name-to-value table and as SqlParameter objects, and the readable description. Parameter names
 * carry each condition's position in the filter, so the text and both parameter lists must agree.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Interface;
using Xunit;
using S = Tests.Filters.FilterSpecs;

namespace Tests.Filters
{
	[Collection("WinForms")]
	public class CustomDBFilterTests
	{
		[Fact]
		public void FilterGivesWhereTextJoinsAndParametersWithMatchingNames()
		{
			NamedCustomDBFilter filter = new NamedCustomDBFilter(S.F, "Смешанный");
			// условие подфильтра первым: номера условий в тексте и в параметрах должны совпасть
			filter.FieldFilters.Add(S.ff_to.Wrap(S.ff_city.CreateField(CompareStringVariants.StartWith, "Мос", true)));
			filter.FieldFilters.Add(S.ff_name.CreateField(CompareStringVariants.Like, "Ив", true));
			// An interval condition takes two parameters, named from its position 2 with suffixes
			// 1 and 2, which gives fSum21 and fSum22.
			NumberFieldFilter sum = S.ff_sum.CreateField(CompareNumberVariants.Interval, 1, true, ":");
			sum.Value2ToCompareWith = 5;
			filter.FieldFilters.Add(sum);
			filter.FieldFilters.Add(S.ff_address.CreateField(CompareStringVariants.Equal, "Тверь", true));
			// The extra-field condition uses names with @ and the alias FieldValue_4, where 4 is
			// its position; the join template in FilterSpecs gets the same _4 suffix.
			CustomFieldFilter custom = (CustomFieldFilter)S.ff_custom.CreateField();
			custom.CustomFieldId = new CloneableGuid(S.Color.Id);
			custom.ValueToCompareWith = "красный";
			filter.FieldFilters.Add(custom);

			StringBuilder where = new StringBuilder();
			filter.PrepareWhereCondition(S.T, where);
			Hashtable param = new Hashtable();
			filter.PrepareParameters(S.T, param);
			ArrayList sqlParam = new ArrayList();
			filter.PrepareParameters(S.T, sqlParam);
			ArrayList joins = new ArrayList();
			// Joins are collected only from sub-filter items and receive the item's index, so the
			// extra field's join is numbered like its WHERE alias.
			for (int i = 0; i < filter.FieldFilters.Count; i++)
				if (filter.FieldFilters[i] is ISubFilterItem)
					((ISubFilterItem)filter.FieldFilters[i]).GetFromParts(joins, i);

			Assert.Equal("Address.City LIKE :fCity0 and Letter.NameTo LIKE :fNameTo1 and (Letter.Sum BETWEEN :fSum21 AND :fSum22)"
				+ " and concat(Letter.Address.City, Letter.Address.ZipCode)=:fAddressCityAddressZipCode3"
				+ " and FieldValue_4.FieldId=@FieldId4 and FieldValue_4.Value LIKE @Value4", where.ToString());
			Assert.Equal(" LEFT JOIN Letter.Address AS Address| LEFT JOIN FieldValue AS FieldValue_4 ON FieldValue_4.LetterId = Letter.LetterId",
				string.Join("|", (string[])joins.ToArray(typeof(string))));
			// There are seven parameters: one each for city, name and address, two for the
			// interval and two for the extra field.
			Assert.Equal(7, param.Count);
			// StartWith appends % to the value, while Like wraps it on both sides.
			Assert.Equal("Мос%", param[":fCity0"]);
			Assert.Equal("%Ив%", param[":fNameTo1"]);
			Assert.Equal(1m, param[":fSum21"]);
			Assert.Equal(5m, param[":fSum22"]);
			Assert.Equal("Тверь", param[":fAddressCityAddressZipCode3"]);
			Assert.Equal(S.Color.Id, param["@FieldId4"]);
			Assert.Equal("красный%", param["@Value4"]);
			// Both forms of the parameters must carry the same names and values.
			foreach (SqlParameter p in sqlParam)
				Assert.Equal(param[p.ParameterName], p.Value);
			Assert.Equal("Адрес получателя/Город начинается с 'Мос'; Имя получателя содержит 'Ив'; Сумма в интервале между 1 и 5;"
				+ " Адрес равно 'Тверь'; Доп. поле начинается с 'красный'", S.Describe(filter));
		}

		[Fact]
		public void LookupAndBooleanConditionsWriteTheirTests()
		{
			NamedCustomDBFilter filter = new NamedCustomDBFilter(S.F, "Виды");
			// Two lookup values give two parameters, fKind0_0 and fKind0_1, which hold the enum
			// codes S and R rather than the member names.
			filter.FieldFilters.Add(S.ff_kind.CreateField(LetterKind.Simple, LetterKind.Registered, true));
			// A lookup condition with no values writes the always-true (0=0).
			filter.FieldFilters.Add(S.ff_kind.CreateField(":"));
			filter.FieldFilters.Add(S.ff_sent.CreateField(true, true));
			filter.FieldFilters.Add(S.ff_registered.CreateField(false));
			filter.FieldFilters.Add(S.ff_recent.CreateField());
			filter.FieldFilters.Add(S.ff_dated.CreateField(true));
			StringBuilder where = new StringBuilder();
			filter.PrepareWhereCondition(S.T, where);
			Hashtable param = new Hashtable();
			filter.PrepareParameters(S.T, param);

			// The simple-text condition is pasted verbatim, and the registry link becomes a not
			// exists subquery because its value is false.
			Assert.Equal("(Letter.Kind = :fKind0_0 or Letter.Kind = :fKind0_1) and (0=0) and Letter.Sent = :fSent2"
				+ " and not exists (select PostRegister from Letter where Letter.PostRegister=PostRegister.PostRegisterId)"
				+ " and Letter.DateCreated > '2024-01-01' and (Letter.DateCreated is not null) = :fDateCreated5", where.ToString());
			Assert.Equal("S", param[":fKind0_0"]);
			Assert.Equal("R", param[":fKind0_1"]);
			Assert.Equal(true, param[":fSent2"]);
			Assert.Equal("Вид письма  - Простое либо Заказное; Вид письма  - любое значение (бессмысленный фильтр); Отправлено? да;"
				+ " В реестре? нет; Недавние да; Датировано? да", S.Describe(filter));
		}
	}
}
