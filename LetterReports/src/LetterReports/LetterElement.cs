/*
 * Fills one letter row of a report template. The element is built for a given letter, and when
 * evaluated it writes the letter's number, addressee name and address line into the Number, NameTo
 * and ToAddress attributes.
 */
using Contact.Interface;

using GALRIRIX.Common.USettings;

using GALRIRIX.ReportLib;

using Templates;


namespace LetterReports
{
	//=================================================
	// Письмо
	//
	class LetterElement : Element
	{
		//======================================
		// Данные
		//
		ILetter	let;
	
		//-------------------------
		[ElementAttribute("Number", "____________")]
		public Attribute			NumberAttr;

		//-------------------------
		[ElementAttribute("NameTo", "____________")]
		public Attribute			NameToAttr;

		//-------------------------
		[ElementAttribute("ToAddress", "____________")]
		public Attribute			ToAddressAttr;


		//==========================
		//
		//
		public LetterElement(ILetter let)
			: base("Letter", ElementKind.BEGIN_END, "Письмо")
		{
			this.let	= let;
		}

		//=======================================================
		// Выполнение процедуры
		//
		protected override void _Eval(object context)
		{
            AttributeWriter.Assign(NumberAttr, let.Number);

            AttributeWriter.Assign(NameToAttr, let.NameTo);

            // Only the address line is written, and the cast requires the recipient's address to
            // implement IAddressWithoutProvince.
            AttributeWriter.Assign(ToAddressAttr, ((IAddressWithoutProvince)let.To.Address).AddressLine);

        }
	}

}
