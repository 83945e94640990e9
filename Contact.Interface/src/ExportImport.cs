/*
 * Moves correspondents between the database behind IHome and CSV or XML files. Imports add every
 * record inside one transaction from home and commit only after the whole input is processed. The
 * CSV import and the list import roll back and rethrow on any exception. Text longer than the
 * database column limits is truncated, and each affected correspondent is written to an optional
 * code-page-1251 log together with the names of its cut fields. Exports take any IList of
 * IEconomicMember, write one record per item and return how many were written.
 */
namespace Contact.Interface
{
	using System;
	using System.IO;
	using System.Collections;
	using System.Xml.Serialization;
	using System.Text;
	using GALRIRIX.Common.USettings;


	public class ExportImport 
	{
		/// <summary>
		/// Cuts value down to maxlength characters and appends FieldName plus ", " to cutFields
		/// unless cutFields is null. The flag is only ever set, never cleared, so it collects cuts
		/// across every call for one row. Example: "1234567" with maxlength 6 becomes "123456".
		/// </summary>
		private static string SetLength( string value, ref bool cut, int maxlength,ref string cutFields, string FieldName)
		{
			if (value.Length > maxlength )
			{
				value = value.Remove( maxlength, value.Length - maxlength );
				cut = true;
				if ( cutFields != null ) cutFields += FieldName + ", ";
			}
			return value;
		}

		/// <summary>
		/// Импорт таблицы контрагентов из CSV-файла ексель
		/// </summary>
		/// <param name="home"></param>
		/// <param name="fname"></param>
		/// <param name="logfilename"></param>
		/// <returns>colichestvo sokrawenogo</returns>
		public static int ImportAddressListFromCSV( IHome home, string fname, string logfilename )
		{
			// Counts rows that had at least one field cut, not the number of cut fields.
			int countCutRow = 0;
			char[] dlm = new char[1]{';'};
			ITransaction t = home.StartTransaction();

			TextWriter logwriter = null;			
			if ( logfilename != null )
			{
				// Passing false overwrites any existing log. The writer is non-null exactly when
				// logfilename is non-null, which the later checks rely on.
				logwriter = new StreamWriter( logfilename, false, System.Text.Encoding.GetEncoding(1251) );
				logwriter.WriteLine("В связи с ограничением длины полей в базе данных");
				logwriter.WriteLine("некоторые строки пришлось сократить:\r\n" );
			}

			try
			{
				using ( StreamReader f = new StreamReader( fname, System.Text.Encoding.GetEncoding(1251) ) )
				{
					// Skips the header line, which matches the header that ExportAddressListToCSV
					// writes.
					f.ReadLine();
					string line = f.ReadLine();
					while ( line != null )
					{
						// наименование и адрес в кавычках могут содержать разделитель
						System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match( line, "^(\"(?:[^\"]|\"\")*\"|[^;]*);([^;]*);(\"(?:[^\"]|\"\")*\"|[^;]*)$" );
						// A matching line gives exactly three groups. For example,
						// "A;B";220000;Street gives "A;B", 220000 and Street. Any other line falls
						// back to a plain split on ';', which may yield more or fewer than three
						// parts.
						string[] spl = m.Success ? new string[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value } : line.Split( dlm );
						// Lines that do not have exactly three columns are skipped without being
						// logged or counted.
						if ( spl.Length == 3 )
						{
							bool sokrangoe = false;
							// Every CSV row becomes a legal person in the shared transaction.
							ILegalPerson lp = home.AddLegalPerson(t);				
							string name = PrepName(spl[0]);
							string cutFields = "";
							// The same name fills both ShortName (limit 200) and Name (limit 250).
							// A 220-character name is therefore cut and logged only as the short
							// name.
							lp.ShortName = SetLength( name, ref sokrangoe, 200, ref cutFields, "Сокр. наименование" );
							lp.Name = SetLength( name, ref sokrangoe, 250, ref cutFields, "Наименование" );
							// The zip code is taken as is, without unquoting, and is limited to 6
							// characters.
							lp.Address.ZipCode = SetLength( spl[1], ref sokrangoe, 6, ref cutFields, "Индекс" );
							lp.Address.AddressLine = SetLength( PrepName(spl[2]), ref sokrangoe, 250, ref cutFields, "Адрес"  );
							// Removes the trailing ", " so that "A, B, " is logged as "A, B".
							cutFields = cutFields.Trim( new char[] {' ', ','} );

							if (  sokrangoe )
							{
								countCutRow++;
								// NameForList prefers ShortName, so the log shows the name after
								// truncation.
								string ename = EconomicMember.NameForList(lp); 
								if ( logfilename != null ) 
									logwriter.WriteLine("Корреспондент: " + ename + " (" + cutFields + ")" );							
							}

						}
						line = f.ReadLine();
					}
				}
				// Nothing is kept until the whole file has been read, and an exception on any row
				// discards all rows.
				t.Commit();
			}
			catch(Exception exc)
			{
				// Rolls back every row added so far and closes the log before the exception leaves
				// the method.
				t.Rollback();
				if ( logwriter != null ) logwriter.Close();
				throw exc;
			}

			// The summary line and the close happen only on success; the failure path closes the
			// log itself.
			if ( logfilename != null )
			{
				logwriter.WriteLine("\r\nВсего сокращено строк: " + countCutRow.ToString() );
				logwriter.Close();
			}

			return countCutRow;
		}

		/// <summary>
		/// Strips one pair of surrounding quotes, then turns doubled quotes back into single ones.
		/// Example: "A ""B""" becomes A ""B"" and then A "B".
		/// </summary>
		private static string PrepName(string line)
		{
			if (line.StartsWith("\"") && line.EndsWith("\""))
			{
				line = line.Remove(0,1);
				line = line.Remove(line.Length - 1,1);
			}
			line = line.Replace("\"\"", "\"");
			return line;
		}

		/// <summary>
		/// Импортирует таблицу аддрессатов из XML файла, сгенерированного с помощью xsl wizard
		/// </summary>
		/// <param name="home"></param>
		/// <param name="fileName"></param>
		/// <param name="logfilename"></param>
		/// <returns></returns>
		public static int ImportAddressListFromXML( IHome home, string fileName, string logfilename )
		{
			// Stays 0 on success with no cuts; -1 marks a file that could not be deserialized.
			int countCutRow = 0;
			xls2xml_wizard.EconomicMembers ecMembers = new xls2xml_wizard.EconomicMembers();
            ecMembers.arr = new ArrayList();
			XmlSerializer ser = new XmlSerializer(typeof (xls2xml_wizard.EconomicMembers));
			
			// The reader is closed after the deserialization attempt whether it succeeded or not,
			// because the catch swallows the error.
			TextReader r =new StreamReader( fileName, System.Text.Encoding.GetEncoding(1251));
			try
			{
				ecMembers = (xls2xml_wizard.EconomicMembers)ser.Deserialize( r );
			}
			catch
			{
				// A parse failure returns -1 without starting a transaction or touching the
				// database.
				countCutRow = -1;
			}
			r.Close();

			if ( countCutRow != -1 )
			{
				// Delegates insertion and truncation, and returns that method's count of cut
				// fields.
				countCutRow =  EcoMembArrListToContragentsTable( home, ecMembers.arr, logfilename );
			}

			return countCutRow;
		}		

		//экспорт в csv
		public static int ExportAddressListToCSV( IList listContr, string fileName )
		{
			int countr = 0;
			string delimiter = ";";
			// Overwrites the target file in code page 1251, the same encoding the CSV import
			// reads.
			TextWriter w = new StreamWriter(fileName, false, System.Text.Encoding.GetEncoding(1251) );
			// The import skips this header line unread.
			w.WriteLine("Краткое наименование K_NAME" + delimiter + "Почтовый индекс (юрид) INDEX" + delimiter + "Адрес (юрид) ADRESS");
			foreach( IEconomicMember ecm in listContr )
			{				
				string name =  EconomicMember.NameForList( ecm );
				// Province, city and address line are joined into one column. On import the whole
				// column goes into AddressLine, so the separate fields do not come back apart.
				string adr = ecm.Address.Province + ", " + ecm.Address.City + ", " + ecm.Address.AddressLine;
				string index = ecm.Address.ZipCode;
				// Drops commas and spaces left at the ends by empty parts. For example, ", , Main
				// St" becomes "Main St"; empty parts in the middle remain.
				adr = adr.Trim(new char[]{',', ' '});
				// Quotes the name and doubles its inner quotes when it holds ';' or '"', the form
				// the import regex and PrepName undo. A null name stays null.
				if ( name != null && name.IndexOfAny( new char[]{';', '"'} ) >= 0 ) name = "\"" + name.Replace( "\"", "\"\"" ) + "\"";
				if ( adr.IndexOfAny( new char[]{';', '"'} ) >= 0 ) adr = "\"" + adr.Replace( "\"", "\"\"" ) + "\"";
				// The zip code is written without quoting.
				w.WriteLine(name + delimiter + index + delimiter + adr );
				countr++;
			};
			w.Close();
			return countr;
		}

		//экспорт в xml
		public static int ExportAddressListToXML( IList listContr, string fileName )
		{
			ArrayList arlst = new ArrayList();
			int countrow = 0;
			xls2xml_wizard.EconomicMember ecomemb;
            foreach( IEconomicMember ecm in listContr )
			{
				// Natural persons are checked first; each branch copies only the name fields of
				// its own type.
				if ( ecm is INaturalPerson )
				{
					INaturalPerson np = (INaturalPerson)ecm;
					ecomemb = new xls2xml_wizard.NaturalPerson();
					xls2xml_wizard.NaturalPerson xnp = (xls2xml_wizard.NaturalPerson)ecomemb;
					xnp.LastName = np.LastName;
					xnp.MiddleName = np.MiddleName;
					xnp.FirstName = np.FirstName;
				}
				else if ( ecm is ILegalPerson )
				{
					ILegalPerson lp = (ILegalPerson)ecm;
					ecomemb = new xls2xml_wizard.LegalPerson();
					xls2xml_wizard.LegalPerson xlp = (xls2xml_wizard.LegalPerson)ecomemb;					
					xlp.Name = lp.Name;
					xlp.ShortName = lp.ShortName;
				}
				else 
				{
					// Members of neither type are exported as the base wizard type, carrying only
					// the note and address.
					ecomemb = new xls2xml_wizard.EconomicMember();
				}

				// Each member gets a fresh address object before its four fields are copied.
				xls2xml_wizard.IAddress address = new xls2xml_wizard.IAddress();
				ecomemb.Address = address;
				ecomemb.Note = ecm.Note;
				ecomemb.Address.AddressLine = ecm.Address.AddressLine;
				ecomemb.Address.City = ecm.Address.City;
				ecomemb.Address.Province = ecm.Address.Province;
				ecomemb.Address.ZipCode = ecm.Address.ZipCode;

				arlst.Add( ecomemb );
				countrow++;
			};
			xls2xml_wizard.XMLrw.EcoMembArrayListToXMLFile( arlst, fileName );
			return countrow;
		}

		/// <summary>
		/// Skips null values. Unlike SetLength, it adds one to countCutRow for every cut field, so
		/// a member with a long last name and a long note adds 2. It returns true when it cut; the
		/// callers ignore the result.
		/// </summary>
		private static bool SetStrLength( ref string value, int maxlength, string FieldName, ref string cutFields, ref int countCutRow )
		{
			if ( value != null && value.Length > maxlength )
			{
				value = value.Remove( maxlength, value.Length - maxlength );				
				if ( cutFields != null ) cutFields += FieldName + ", ";
				countCutRow++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Cuts the wizard object's fields in place through ref, using the database limits per
		/// type: 25 for each name part, 255 for the note, 250 for the address line and province, 60
		/// for the city and 6 for the zip code.
		/// </summary>
		private static void SetEMlength( Contact.Interface.xls2xml_wizard.EconomicMember ecomemb, ref string cutFields, ref int countCutRow)
		{
			if ( ecomemb is xls2xml_wizard.NaturalPerson )
			{
				xls2xml_wizard.NaturalPerson ec = (xls2xml_wizard.NaturalPerson)ecomemb;
				SetStrLength(ref ec.LastName, 25, "Фамилия", ref cutFields, ref countCutRow);
				SetStrLength(ref ec.MiddleName, 25, "Отчество", ref cutFields, ref countCutRow);
				SetStrLength(ref ec.FirstName, 25, "Имя", ref cutFields, ref countCutRow);
				SetStrLength(ref ec.Note, 255, "Примечания", ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.AddressLine, 250, "Адрес", ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.City, 60,"Наслеленный пункт",ref cutFields, ref countCutRow  );
				SetStrLength(ref ec.Address.Province,250,"Республика",ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.ZipCode,6,"Индекс",ref cutFields, ref countCutRow );
			} 
			else if ( ecomemb is xls2xml_wizard.LegalPerson )
			{
				xls2xml_wizard.LegalPerson ec = (xls2xml_wizard.LegalPerson)ecomemb;
				SetStrLength(ref ec.Name,250,"Наименование",ref cutFields, ref countCutRow );
				SetStrLength(ref ec.ShortName,200,"Сокр. наименование", ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Note, 255, "Примечания", ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.AddressLine, 250, "Адрес", ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.City,60,"Населенный пункт",ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.Province,250,"Республика",ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.ZipCode,6,"Индекс",ref cutFields, ref countCutRow );
			}
			else
			{
				// The base type has no name fields, so only the note and address are limited.
				xls2xml_wizard.EconomicMember ec = ecomemb;
				SetStrLength(ref ec.Note, 255, "Примечания", ref cutFields, ref countCutRow );
				SetStrLength(ref ec.Address.AddressLine, 250, "Адрес", ref cutFields,  ref countCutRow );
				SetStrLength(ref ec.Address.City,60,"Населенный пункт",ref cutFields,  ref countCutRow  );
				SetStrLength(ref ec.Address.Province,250,"Республика", ref cutFields,  ref countCutRow );
				SetStrLength(ref ec.Address.ZipCode,6,"Индекс", ref cutFields,  ref countCutRow );
			}
		}

		public static int EcoMembArrListToContragentsTable( IHome home, ArrayList arlst, string logfilename )
		{
			int countCutRow = 0;
			
			// A null list returns 0 without starting a transaction or creating a log.
			if ( arlst != null )
			{
				ITransaction t = home.StartTransaction();
				TextWriter logwriter = null;
				try 
				{
					if ( logfilename != null )
					{
						logwriter = new StreamWriter( logfilename, false, System.Text.Encoding.GetEncoding(1251) );;
						logwriter.WriteLine("В связи с ограничением длины полей в базе данных");
						logwriter.WriteLine("некоторые строки пришлось сократить:\r\n" );
					}

					foreach ( Contact.Interface.xls2xml_wizard.EconomicMember ecomem in arlst )
					{
						// Takes a snapshot of the counter so the code can tell afterwards whether
						// this member had any field cut.
						int startvalue = countCutRow;
						string cutFields = "";
						// Truncation runs before the copy so that the database receives the
						// shortened values.
						SetEMlength( ecomem, ref cutFields, ref countCutRow );

						cutFields = cutFields.Trim(new char[]{' ',','});
					
						//добавление
						IEconomicMember ecm;
						if ( ecomem is  xls2xml_wizard.NaturalPerson )
						{
							INaturalPerson np = home.AddNaturalPerson(t);
							ecm = np;
							xls2xml_wizard.NaturalPerson npp = ( xls2xml_wizard.NaturalPerson)ecomem;
							np.LastName = npp.LastName;
							np.MiddleName = npp.MiddleName;
							np.FirstName = npp.FirstName;
						}
						else if ( ecomem is xls2xml_wizard.LegalPerson )
						{
							ILegalPerson lp = home.AddLegalPerson(t);
							ecm = lp;
							xls2xml_wizard.LegalPerson lpp = (xls2xml_wizard.LegalPerson)ecomem;
							lp.Name = lpp.Name;
							lp.ShortName = lpp.ShortName;
						}
						else
						{                            
							// Wizard members of the base type are stored as legal persons with no
							// names set.
							ILegalPerson lp = home.AddLegalPerson(t);
							ecm = lp;
						}
						ecm.Note = ecomem.Note;						
						IAddress adr =  ecm.Address;
						adr.AddressLine  = ecomem.Address.AddressLine;
						adr.City         = ecomem.Address.City;
						adr.Province     = ecomem.Address.Province;
						adr.ZipCode      = ecomem.Address.ZipCode;

						// A nonzero difference means that at least one field of this member was
						// cut; such members are logged but not counted again.
						if ( countCutRow - startvalue != 0)
						{
							string ename = EconomicMember.NameForList(ecm);
							if ( logfilename != null ) logwriter.WriteLine("Корреспондент: " + ename + " (" + cutFields + ")" );							
						}
                        
					}

					// The summary is written and the log closed before the commit.
					if ( logfilename != null )
					{
						logwriter.WriteLine("\r\nВсего сокращено строк: " + countCutRow.ToString() );
						logwriter.Close();
					}

					// One commit covers every member in the list.
					t.Commit();
				}
				catch ( Exception exc )
				{
					t.Rollback();
					if ( logwriter != null ) logwriter.Close();
					throw exc;
				}
			}
			return countCutRow;
		}
	}
}
