/*
 * Fills the top-level element of a postal register report from a
 * PrintEnvelopePro.Documents.PostRegister context. It writes the register number, the sender's
 * name and address, the letter count and a date, then appends one LetterElement per letter as
 * child rows. The sender comes from the first letter only.
 */
using System;

using Contact.Interface;

using GALRIRIX.Common.USettings;

using GALRIRIX.ReportLib;

using PrintEnvelopePro;

using Templates;
using LetterReports;


namespace PostRegisterReports
{
	class PostRegisterElement : GALRIRIX.ReportLib.Element
	{
		//======================================
		// Данные
		//


		//-------------------------
		[ElementAttribute("stDateDispatched", "\"__\" _____ 200_ г.")]
		public GALRIRIX.ReportLib.Attribute	DispatchDateAttr;


		//------------------------
		[ElementAttribute("NumberRegister", "____________")]
		public GALRIRIX.ReportLib.Attribute	RegisterNumberAttr;

		//-------------------------
		[ElementAttribute("FromAddress", "____________")]
		public GALRIRIX.ReportLib.Attribute			FromAddressAttr;

		//------------------------
		[ElementAttribute("FromName", "____________")]
		public GALRIRIX.ReportLib.Attribute	FromNameAttr;


		//------------------------
		[ElementAttribute("LetterCount", "____________")]
		public GALRIRIX.ReportLib.Attribute	LetterCountAttr;

        //===============================

		public PostRegisterElement()
			: base("PostRegister_f1", ElementKind.DOCUMENT, "Проверка работы")
		{
		}

		//=======================================================
		// Выполнение процедуры
		//
		protected override void _Eval(object context)
		{
			// With no context, nothing is assigned and no letter rows are appended.
			if(context == null) return;
	
			PrintEnvelopePro.Documents.PostRegister data = (PrintEnvelopePro.Documents.PostRegister)context;
	
			
			IPostRegister	register = data.register;       
            IHome           home = data.home;

            // The register needs at least one letter here; an empty list makes this index throw.
            IEconomicMember fromMember = ((ILetter)register.Letters[0]).From;
            
            AttributeWriter.Assign(RegisterNumberAttr, register.NumberRegister);

            AttributeWriter.Assign(FromAddressAttr, ((IAddressWithoutProvince)fromMember.Address).AddressLine);
            AttributeWriter.Assign(FromNameAttr, EconomicMember.NameForList(fromMember));

            AttributeWriter.Assign(LetterCountAttr, register.Letters.Count.ToString());

            // Дата составления.
            //================

            DateTime dtDispatched = ((Contact.NHiber.Home)home).TimeProvider.Now.Date;

            // The printed date is today's date from the Home's time provider, not the register's
            // DateDispatched, and the cast requires home to be a Contact.NHiber.Home.
            // ToShortDateString formats it in the current culture.
            AttributeWriter.Assign(DispatchDateAttr, dtDispatched.ToShortDateString());

            //================
			// Строки 
			//
            foreach(ILetter letter in register.Letters)
			{
				AppendChild(new LetterElement(letter));
			}
		}
	}
}
