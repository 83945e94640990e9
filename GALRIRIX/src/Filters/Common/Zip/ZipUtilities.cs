/*
 * Packs a byte array into an in-memory zip archive with one named entry, and reads a named entry
 * back out of such an archive. Both methods set SharpZipLib's global DefaultCodePage, which
 * applies to all zip work in the process, before they touch any data. A null input gives null, and
 * so does an archive without the named entry. Any
 * exception is passed as text to Alert.Warning and the method then returns null instead of
 * throwing.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace GALRIRIX.Filters.Common.Zip
{
	/// <summary>
	/// Summary description for ZipUtilities.
	/// </summary>
	public class ZipUtilities
	{
		public static byte[] CompressBytes(string entryname, byte[] buffer)
		{
			if (buffer == null)
				return null;

			try
			{
				ZipConstants.DefaultCodePage = 866;
				
				MemoryStream ms = new MemoryStream();
		
				ZipOutputStream ZipOutStr = new ZipOutputStream(ms);

				// Level 9 is the strongest deflate compression SharpZipLib offers.
				ZipOutStr.SetLevel( 9 );

				ZipEntry ZipEnt = new ZipEntry( entryname );

				ZipEnt.DateTime = DateTime.Now;

				ZipOutStr.PutNextEntry( ZipEnt ); 

				//Create an in-memory stream
				MemoryStream ms_in = new MemoryStream(buffer);
				// The input is copied in 1024-byte chunks until Read returns 0 at the end of the
				// stream.
				int size = 1024;
				byte[] data = new byte[size];
			
				while (true)
				{
					size = ms_in.Read(data, 0, data.Length);
					if (size > 0)
					{
						ZipOutStr.Write(data, 0, size);
					} //if
					else break;
				} //while

				ZipOutStr.Finish();
				ZipOutStr.Close();
				ms.Close();
			
				return ms.ToArray();
			}
			catch(Exception e)
			{
				GALRIRIX.Common.Alert.Warning(null, e.ToString());
				return null;
			}
		}

		public static byte[] ExtractBytes(string entryname, byte[] buffer)
		{
			if (buffer == null)
				return null;

			try
			{
				ZipConstants.DefaultCodePage = 866;

				MemoryStream ms = new MemoryStream(buffer); 
		
				ZipInputStream ZipInpStr = new ZipInputStream(ms); 

				ZipEntry ZipEnt; 

				while ((ZipEnt = ZipInpStr.GetNextEntry()) != null) 
				{	
					// Names are compared exactly, with case; only the first matching entry is
					// read.
					if (ZipEnt.Name == entryname)
					{
						// The result array is sized from the entry's Size. Each read is stored at
						// the running offset srcpos: a full 1024-byte chunk is copied whole, and a
						// shorter read is copied byte by byte. For a 2500-byte entry, reads of
						// 1024, 1024 and 452 bytes land at offsets 0, 1024 and 2048.
						byte[] ExtractByte= new byte[ZipEnt.Size];
						int size = 1024;
						byte[] data = new byte[size];
					
						long srcpos = 0;

						while (true)
						{
							size = ZipInpStr.Read(data, 0, data.Length);

							if (size > 0)
							{
								if (size == 1024)
									data.CopyTo(ExtractByte, srcpos);
								else
									for(int i = 0; i < size; i++)
										ExtractByte[srcpos + i] = data[i];

								srcpos += size;
							} //if
							else break;
						} //while

						return ExtractByte; 
					}
				} //while

				ms.Close();
			
				return null;
			}
			catch(Exception e)
			{
				GALRIRIX.Common.Alert.Warning(null, e.ToString());
				return null;
			}
		}
	}
}
