/*
 * Parses bencoded torrent data into nested .NET objects and offers SHA-1 hex helpers. Read or
 * ReadFromLink fills the byte buffer and resets the cursor index. ReadFile then dispatches on the
 * byte at that cursor to ReadString, ReadInteger, ReadList or ReadDictionary, and the list and
 * dictionary readers call back into ReadFile for nested values. Each reader leaves index just past
 * what it consumed, so parsing is strictly sequential over fields shared by all calls.
 * Dictionaries come out as Dictionary<string, object>, lists as List<object>, integers as ulong
 * and strings as string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace TalnoNor.Manager
{
    internal class TorrentReader
    {
        private byte[] buffer;

        private char currentChar;

        /// <summary>
        /// Every reader starts with the cursor on its own leading byte and returns with it on the
        /// next unread byte.
        /// </summary>
        private int index;

        private string temp;

        private Dictionary<string, object> dict;

        private object value = new object();

        /// <summary>
        /// Throws until Read or ReadFromLink has succeeded.
        /// </summary>
        public Dictionary<string, object> Dict
        {
            get
            {
                if (dict != null)
                    return dict;
                throw new NullReferenceException();
            }
        }

        public void Read(string path)
        {
            index = 0;
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
            }
            // The top-level value must be a dictionary; a list, string or integer leaves dict null
            // and is rejected. Any bytes after the top-level value are ignored.
            dict = ReadFile() as Dictionary<string, object>;
            if (dict == null)
                throw new Exception("Структура файла не соответствует .torrent файлам");
        }

        public void ReadFromLink(string url)
        {
            index = 0;
            using (var client = new WebClient())
            {
                buffer = client.DownloadData(url);
            }
            dict = ReadFile() as Dictionary<string, object>;
            if (dict == null)
                throw new Exception("Структура файла не соответствует .torrent файлам");
        }

        private object ReadFile()
        {
            // Deeply nested input throws InsufficientExecutionStackException rather than
            // overflowing the stack.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            switch (Convert.ToChar(buffer[index]))
            {
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    value = ReadString();
                    break;
                case 'i':
                    value = ReadInteger();
                    break;
                case 'l':
                    value = ReadList();
                    break;
                case 'd':
                    value = ReadDictionary();
                    break;
                default:
                    throw new Exception("Структура файла не соответствует .torrent файлам");
            }
            return value;
        }

        private object ReadDictionary()
        {
            var dictionary = new Dictionary<string, object>();
            index++;
            while (Convert.ToChar(buffer[index]) != 'e')
                dictionary.Add(ReadString(), ReadFile());
            index++;
            return dictionary;
        }

        private object ReadList()
        {
            var arrayList = new List<object>();
            index++;
            while (Convert.ToChar(buffer[index]) != 'e')
                arrayList.Add(ReadFile());
            index++;
            return arrayList;
        }

        private ulong ReadInteger()
        {
            temp = "";
            // The pre-increment skips the leading 'i'. For "i42e" the loop collects "42" and index
            // ends one past the 'e'.
            while ((currentChar = Convert.ToChar(buffer[++index])) != 'e')
                temp += currentChar;
            index++;
            return ulong.Parse(temp);
        }

        private string ReadString()
        {
            temp = "";
            // The post-increment also consumes the ':'. For "4:spam", num is 4, index points at
            // 's', "spam" is returned, and index ends six bytes on.
            while ((currentChar = Convert.ToChar(buffer[index++])) != ':')
                temp += currentChar;
            var num = int.Parse(temp);
            if (num < 0 || num > buffer.Length - index)
                throw new Exception("Структура файла не соответствует .torrent файлам");
            temp = Encoding.UTF8.GetString(buffer, index, num);
            // U+FFFD (65533) means the bytes were not valid UTF-8, as with binary fields. Those
            // bytes are then returned as uppercase hex, two characters per byte.
            if (temp.Contains(char.ConvertFromUtf32(65533)))
                temp = BitConverter.ToString(buffer, index, num).Replace("-", string.Empty);
            index += num;
            return temp;
        }

        /// <summary>
        /// Yields the same uppercase hex SHA-1 of the UTF-8 bytes as Sha1Hash(string).
        /// </summary>
        public string GetHash(string input)
        {
            return string.Join("", (from x in new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(input))
                                    select x.ToString("X2")).ToArray());
        }

        public string Sha1Hash(string str)
        {
            var data = Encoding.UTF8.GetBytes(str);
            data = Sha1Hash(data);
            return BitConverter.ToString(data).Replace("-", "");
        }

        private byte[] Sha1Hash(byte[] data)
        {
            using (var sha1 = new SHA1Managed())
                return sha1.ComputeHash(data);
        }
    }
}
