using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using TalnoNor.Manager;

/// <summary>
/// Служит для работы с цифровыми отпечатками
/// </summary>
namespace TalnoNor.Components
{
	/// <summary>
	/// Класс с методами для вычисления разлиичных хэшей
	/// </summary>
	public class MD5
	{
		/// <summary>
		/// Метод, предназначенный для получения цифрового отпечатка файла (md5)
		/// </summary>
		/// <param name="filePath">Путь к файлу</param>
		/// <returns>Возвращает string с md5-хэшем указанного файла</returns>
		public static string GetFilesMd5Hash(string filePath)
		{
			var md5Hasher = new MD5CryptoServiceProvider();
			// 8 KB buffer. The stream is closed only on success, because there is no using block.
			var rdr = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
			md5Hasher.ComputeHash(rdr);
			rdr.Close();

			var hashByteArray = md5Hasher.Hash;

			var stringBuilder = new StringBuilder();

			foreach (var b in hashByteArray)
			{
				// Lowercase hex, two characters per byte: 32 characters for MD5.
				stringBuilder.Append($"{b:x2}");
			}

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Метод, предназначенный для получения цифрового отпечатка файла (sha1)
		/// </summary>
		/// <param name="filePath">Путь к файлу</param>
		/// <returns>Возвращает string с sha1-хэшем указанного файла</returns>
		public static string GetFilesSha1Hash(string filePath)
		{
			using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				SHA1Managed sha1Managed = new SHA1Managed();
				byte[] hash = sha1Managed.ComputeHash(stream);
				// Uppercase hex without separators: 40 characters for SHA-1.
				return BitConverter.ToString(hash).Replace("-", String.Empty);
			}
		}
		
		/// <summary>
		/// Метод, предназначенный для получения цифрового отпечатка строки (sha1)
		/// </summary>
		/// <param name="inputString">Строка, для которой нужно получить цифровой отпечаток</param>
		/// <returns>Возвращает string с sha1-хэшем указанной строки</returns>
		public static string GetStringSha1Hash(string inputString)
		{
			try
			{
				SHA1Managed sha1 = new SHA1Managed();
				// ASCII encoding turns every non-ASCII character into '?', so different non-Latin
				// strings can produce the same hash.
				byte[] sha1Bytes = Encoding.ASCII.GetBytes(inputString);
				byte[] hash = sha1.ComputeHash(sha1Bytes);
				return BitConverter.ToString(hash).Replace("-", String.Empty);
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile($"{DateTime.Now.ToString()} - Ошибка во время получения SHA1Hash устройства: {ex.Message.ToString() + @"|" + ex.StackTrace}\r\n");
			}
			// Returned after any failure, such as a null input, so callers get this text instead
			// of an exception.
			return "unknownsha1";
		}
		
		/// <summary>
		/// Метод, предназначенный для получения цифрового отпечатка строки (md5)
		/// </summary>
		/// <param name="inputString">Строка, для которой нужно получить цифровой отпечаток</param>
		/// <returns>Возвращает string с md5-хэшем указанной строки</returns>
		public static string GetStringMD5Hash(string inputString)
		{
			try
			{
				var md5CryptoServiceProvider = new MD5CryptoServiceProvider();
				var byteArrayFromString = Encoding.ASCII.GetBytes(inputString);
				var hashByteArray = md5CryptoServiceProvider.ComputeHash(byteArrayFromString);
				var stringBuilder = new StringBuilder();

				foreach (var b in hashByteArray)
				{
					stringBuilder.Append($"{b:x2}");
				}

				return stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				Logging.AddLogToFile(
					$"{DateTime.Now.ToString()} - Ошибка во время получения Hash устройства: {ex.Message.ToString() + @"|" + ex.StackTrace}\r\n");
			}
			// Returned after any failure, such as a null input, so callers get this text instead
			// of an exception.
			return "unknownmd5";
		}

		/// <summary>
		/// Метод, предназначенный для конвертации массива байтов в hex-строку
		/// </summary>
		/// <param name="bt">Принимает массив байтов</param>
		/// <returns>Возвращает строку, представленную в формате hex</returns>
		public static string GetHexString(System.Collections.Generic.IList<byte> bt)
		{
			string s = string.Empty;
			for (int i = 0; i < bt.Count; i++)
			{
				byte b = bt[i];
				int n, n1, n2;
				n = (int)b;
				// Low nibble goes in n1 and high nibble in n2; the high nibble is written first.
				// 0xAB gives "AB".
				n1 = n & 15;
				n2 = (n >> 4) & 15;
				if (n2 > 9)
					s += ((char)(n2 - 10 + (int)'A')).ToString(CultureInfo.InvariantCulture);
				else
					s += n2.ToString(CultureInfo.InvariantCulture);

				if (n1 > 9)
					s += ((char)(n1 - 10 + (int)'A')).ToString(CultureInfo.InvariantCulture);
				else
					s += n1.ToString(CultureInfo.InvariantCulture);
				// A dash after every second byte except the last. {1,2,3} gives "0102-03".
				if ((i + 1 != bt.Count) && ((i + 1) % 2 == 0)) s += "-";
			}
			return s;
		}
		
	}
}
