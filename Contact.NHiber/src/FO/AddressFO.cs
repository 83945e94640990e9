/*
 * Describes the Address table and its four text columns for the filtering framework, and builds
 * one string filter spec per column on the shared spec list F. It has no base class and no
 * predefined filters; LetterFO uses its F as a sub-filter joined onto letters.
 */
using System;
using System.Data;
using GALRIRIX.Filters.Interface;
using GALRIRIX.Common.DataMap;

namespace Contact.NHiber.FO
{
	public class AddressFO
	{
		#region Tables and Fields

		public static TableDList T = new TableDList(Home.theDatabaseDescription, null, "Address", "Address", "Адрес");
		public static UFieldD f_Province = new UFieldD(T, "Province", SqlDbType.VarChar, 250);
		public static UFieldD f_AddressLine = new UFieldD(T, "AddressLine", SqlDbType.VarChar, 250);
		public static UFieldD f_City = new UFieldD(T, "City", SqlDbType.VarChar, 60);
		public static UFieldD f_ZipCode = new UFieldD(T, "ZipCode", SqlDbType.Char, 6);

		#endregion

		#region Filters

		/// <summary>
		/// F is created lazily on first read. The ff_ initializers below call it, and static
		/// initializers run in textual order, so T is already set by then.
		/// </summary>
		public static FilterItemsSpecs F
		{
			get
			{
				if (_F == null) { _F = new FilterItemsSpecs(T); }
				return _F;
			}
		}
		static FilterItemsSpecs _F;

		public static SFISpec ff_Province = new SFISpec(F, f_Province, "Регион", ":");
		public static SFISpec ff_AddressLine = new SFISpec(F, f_AddressLine, "Строка адреса", ":");
		public static SFISpec ff_City = new SFISpec(F, f_City, "Город", ":");
		public static SFISpec ff_ZipCode = new SFISpec(F, f_ZipCode, "почтовый индекс", ":");
		#endregion
	}
}
