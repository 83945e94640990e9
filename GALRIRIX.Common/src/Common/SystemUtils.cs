/*
 * Holds static system helpers. One maps Environment.OSVersion to a WindowsVersion number, and
 * another returns an uppercase hex MD5 hash of a string.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace GALRIRIX.Common
{
	public class SystemUtils
	{
		public enum WindowsVersion
		{
			Windows95, Windows98, Windows98SE, WindowsMe,
			WindowsNT351, WindowsNT40, Windows2000, WindowsXP, Windows2003
		}

		/// <summary>
		/// The explicit values keep each member's integer fixed even if members are reordered.
		/// </summary>
		public enum DBTypeEnum
		{
			TypeInteger = 0,
			TypeLong = 1,
			TypeDouble = 2,
			TypeCurrency = 3,
			TypeDate = 4,
			TypeString = 5,
			TypeBoolean = 6,
			TypeRate = 7,
			TypeDateTime = 8
		}

		//Метод возвращает текущую версию OC
		public static int GetWindowsVersion()
		{
			OperatingSystem os = Environment.OSVersion;

			switch (os.Platform)
			{
				case PlatformID.Win32Windows:
					// On the 9x platform the minor version picks the release: 0, 10 or 90. Any
					// other value falls through to the exception.
					switch (os.Version.Minor)
					{
						case 0: return (int)WindowsVersion.Windows95;
						case 10:
							// Second Edition is 4.10.2222 A; on 9x the build number is the low word.
							if ((os.Version.Build & 0xFFFF) == 2222)
								return (int)WindowsVersion.Windows98SE;
							else
								return (int)WindowsVersion.Windows98;
						case 90: return (int)WindowsVersion.WindowsMe;
					}
					break;

				case PlatformID.Win32NT:
					switch (os.Version.Major)
					{
						case 3: return (int)WindowsVersion.WindowsNT351;
						case 4: return (int)WindowsVersion.WindowsNT40;
						// NT major 5 is split by minor version 0, 1 or 2. For example, 6.1 matches
						// no case and throws.
						case 5: switch (os.Version.Minor)
							{
								case 0: return (int)WindowsVersion.Windows2000;
								case 1: return (int)WindowsVersion.WindowsXP;
								case 2: return (int)WindowsVersion.Windows2003;
							}
							break;
					}
					break;
			}
			throw new Exception("Failed to determine Windows version");
		}

		/// <summary>
		///  Вычисление хеша для строки
		/// </summary>
		/// <param name="sSourceData"></param>
		/// <returns></returns>
		public static string ComputeHashValue(string sSourceData)
		{
			//Create a byte array from source data.
			//Вычисляем хеш на основе хеш функции MD5
			byte[] arrSource = System.Text.Encoding.UTF8.GetBytes(sSourceData);
			byte[] arrHash = new MD5CryptoServiceProvider().ComputeHash(arrSource);
			return ByteArrayToString(arrHash);
		}

		/// <summary>
		/// Receive a byte array and return its string representation
		/// Получить массив байт возвращает его строковое представление
		/// </summary>
		/// <param name="arrInput"></param> 
		public static string ByteArrayToString(byte[] arrInput)
		{
            var sOutput = new StringBuilder(arrInput.Length);
			for (int i = 0; i < arrInput.Length; i++)
			{
				// Each byte becomes two uppercase hex digits. For example, {0x0A, 0xFF} gives
				// "0AFF", a 16-byte MD5 hash gives 32 characters, and an empty array gives "".
				sOutput.Append(arrInput[i].ToString("X2"));
			}
			return sOutput.ToString();
		}
	}
}
