/*
 * Checks how the user filter store persists filters. Filters are saved to a file and to a zipped
 * byte buffer, then read back with the same description, WHERE text and ask-at-call count. The
 * tests also cover archives or data that hold no filters. A last test covers the zip helper on its
 * own.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using GALRIRIX.Filters.Common;
using GALRIRIX.Filters.Common.Zip;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Filters.UserDefined;
using Xunit;
using S = Tests.Filters.FilterSpecs;

namespace Tests.Filters
{
	[Collection("WinForms")]
	public class UserFilterTests
	{
		static string Where(CustomDBFilter filter)
		{
			StringBuilder where = new StringBuilder();
			filter.PrepareWhereCondition(S.T, where);
			return where.ToString();
		}

		static NamedCustomDBFilter Loaded(int index)
		{
			return (NamedCustomDBFilter)UserFilter.Instance.GetNamedCustomDBFilters("Letters")[index];
		}

		[Fact]
		public void UserFiltersAreSavedToAFileAndToZippedBytesAndReadBack()
		{
			S.Fresh();
			UserFilter store = UserFilter.Instance;
			NamedCustomDBFilter mine = new NamedCustomDBFilter(S.F, "Мой");
			mine.FieldFilters.Add(S.ff_to.Wrap(S.ff_city.CreateField(CompareStringVariants.StartWith, "Мос", true)));
			mine.FieldFilters.Add(S.ff_kind.CreateField(LetterKind.Registered, false));
			mine.FieldFilters.Add(S.ff_date.CreateField(CompareDateVariants.Interval, new DateTime(2024, 1, 2), new DateTime(2024, 3, 4), true, ":"));
			Assert.True(store.AddFilter("Letters", mine));
			// A second filter with the same name under the same type is refused.
			Assert.False(store.AddFilter("Letters", new NamedCustomDBFilter(S.F, "Мой")));
			store.SaveUserFilterFile();
			// Captured after saving so that it can be reloaded later.
			byte[] zipped = store.ZippedBuffer;

			store.RemoveFilter("Letters", "Мой");
			store.FillStreamFromUserFilterFile();
			Assert.Equal(S.Describe(mine), S.Describe(Loaded(0)));
			Assert.Equal(Where(mine), Where(Loaded(0)));
			// The kind condition, created with false, is the one condition left to be asked at
			// call time, so the count is 1.
			Assert.Equal(1, Loaded(0).CustomItemCount);

			// архив без записи фильтров дает пустые фильтры, а файл остается как был
			store.FillStreamFromZippedBytes(ZipUtilities.CompressBytes("other.xml", new byte[] { 1 }));
			Assert.Equal(0, store.FilterCount("Letters"));
			store.FillStreamFromZippedBytes(zipped);
			Assert.Equal(S.Describe(mine), S.Describe(Loaded(0)));
			// After filling from null bytes, rereading the file must still give the saved filter.
			store.FillStreamFromBytes(null);
			store.FillStreamFromUserFilterFile();
			Assert.Equal("Мой", Loaded(0).Name);
		}

		[Fact]
		public void YesNoConditionsKeepAskAtCallThroughCopyAndSaving()
		{
			S.Fresh();
			NamedCustomDBFilter filter = new NamedCustomDBFilter(S.F, "Да и нет");
			filter.FieldFilters.Add(S.ff_noregister.CreateField(true));
			filter.FieldFilters.Add(S.ff_registered.CreateField(true));
			filter.FieldFilters.Add(S.ff_recent.CreateField());
			filter.FieldFilters.Add(S.ff_dated.CreateField(false));
			filter.FieldFilters.Add(S.ff_undated.CreateField(true));
			foreach (CustomFilterItem item in filter.FieldFilters)
				item.IsFilled = false;
			UserFilter.Instance.AddFilter("Letters", filter);
			UserFilter.Instance.Serialize();
			bool warned = false;
			// The timer only records whether a message box appeared, and reading back valid data
			// must show none.
			using (S.WhenShown(S.IsMessageBox, f => { warned = true; f.DialogResult = DialogResult.OK; }))
				UserFilter.Instance.FillStreamFromBytes(UserFilter.Instance.StreamBuffer);
			Assert.False(warned);
			NamedCustomDBFilter copy = new NamedCustomDBFilter(Loaded(0));
			Assert.Equal(S.Describe(filter), S.Describe(copy));
			Assert.Equal(5, copy.CustomItemCount);
		}

		[Fact]
		public void FilterDataHoldingOtherObjectsGivesEmptyFilters()
		{
			S.Fresh();
			MemoryStream data = new MemoryStream();
			// A Hashtable whose Letters entry holds a StringBuilder in place of filters.
			new BinaryFormatter().Serialize(data, new Hashtable { { "Letters", new ArrayList { new StringBuilder("не фильтр") } } });
			bool warned = false;
			using (S.WhenShown(S.IsMessageBox, f => { warned = true; f.DialogResult = DialogResult.OK; }))
				UserFilter.Instance.FillStreamFromBytes(data.ToArray());
			// Reading such data shows a warning and leaves no filters.
			Assert.True(warned);
			Assert.Equal(0, UserFilter.Instance.FilterCount("Letters"));
		}

		[Fact]
		public void ZipUtilitiesPackAndExtractANamedEntry()
		{
			// The letter ф takes two bytes in UTF-8, so the input is 6000 bytes.
			byte[] data = Encoding.UTF8.GetBytes(new string('ф', 3000));
			// The archive stores the data under the given entry name, and it ends with the
			// end-of-central-directory record, whose fixed part is 22 bytes when there is no
			// archive comment.
			byte[] zipped = ZipUtilities.CompressBytes("фильтры.xml", data);
			Assert.Equal(data, ZipUtilities.ExtractBytes("фильтры.xml", zipped));
			// Asking for a name that is not in the archive gives null.
			Assert.Null(ZipUtilities.ExtractBytes("другие.xml", zipped));
			// архив без хвоста: последней идет запись конца центрального каталога
			Assert.Equal(0x06054b50, BitConverter.ToInt32(zipped, zipped.Length - 22));
		}
	}
}
