/*
 * Static filter metadata for letters: the Letter table T, its spec set F created on first access,
 * and foreign-key fields to post registers and distributions with lookup specs on F for picking
 * either one.
 */
using GALRIRIX.Common.DataMap;
using GALRIRIX.Filters.Interface;

namespace Contact.NHiber.FO
{
	/// <summary>
	/// Summary description for LetterSubFO.
	/// </summary>
	public class LetterSubFO : BaseFO
	{
        /// <summary>
        /// No initializer here, so the instance that F creates for the lookup specs below is not
        /// reset to null afterwards.
        /// </summary>
        private static FilterItemsSpecs _F;

        public static TableDList T = new TableDList( Home.theDatabaseDescription, null, "Letter", "Letter", "Письма" );

        public static FilterItemsSpecs F
        {
            get
            {
                if (_F == null)
                    _F = new FilterItemsSpecs(T);
                return _F;
            }
        }


        public static FKGuidFieldD f_postregister = new FKGuidFieldD( T, "PostRegister", PostRegisterFO.T, "Реестр писем" );
        public static FKGuidFieldD f_distribution = new FKGuidFieldD(T, "Distribution", DistributionFO.T, "Рассылка" );

        public static LookupFISpec ff_distribution = new LookupFISpec(F, f_distribution, "вошедшие в рассылку…", "Distributions", "Name", "DistributionId", ":" );

        public static LookupFISpec ff_postregisterl = new LookupFISpec(F, f_postregister, "вошедшие в реестр…", "PostRegisters", "DateDispatched", "PostRegisterId", ":" );
	}
}
