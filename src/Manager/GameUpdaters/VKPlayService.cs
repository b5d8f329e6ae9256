/*
 * Finds the launcher's install folder and reads local and remote version data for a client folder.
 * DirectoryPath is resolved on first use and cached in a static field shared by all instances. It
 * looks first under the user's local application data folder, then in uninstall registry entries,
 * and ExeFilePath and LogFilePath are built from it. GenerateLocalClientData fills a ClientInfo
 * with placeholders, then replaces some of them with values read through Serialize from last.xml
 * when that file exists. GetEtalonBuildVersion gets a build id for a game id from two remote XML
 * documents, where the first supplies the address of the second.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using TalnoNor.Client.Model;
using TalnoNor.Model.AppConfig;
using TalnoNor.Manager;

namespace TalnoNor.Manager.GameUpdaters
{
	public class VKPlayService
	{
		const string _exeFileName = "GameCenter.exe";
		const string _uninstallRegKeyName = @"\SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
		const string _appDataLocalDirectoryName = "GameCenter";
		const string _logFileName = "main.log";
		const string _serviceDirectoryName = "-gup-";
		const string _integrityManifestFileName = "manifest.xml.gz";
		const string _lastXmlFileName = "last.xml";

		static string _directoryPath;

		public static string DirectoryPath
		{
			get
			{
				// The cached path is reused only while its folder still exists; otherwise the
				// lookup runs again and overwrites the static field.
				if (string.IsNullOrWhiteSpace(_directoryPath) == false && Directory.Exists(_directoryPath))
					return _directoryPath;

				try
				{
					_directoryPath = FileManager.GetSpecialFolderForFilePattern(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _appDataLocalDirectoryName), _exeFileName);
					if (Directory.Exists(_directoryPath))
						return _directoryPath;

					RegistryManager registryManager = new RegistryManager();
					// Keeps registry hits found in a value that names an existing file, then takes
					// the folder of the most recently written one. With no hit, LastOrDefault
					// yields null and reading DirectoryName throws; the catch logs this, and the
					// value from the first lookup is returned.
					_directoryPath = registryManager.RegFindListForAllUsers(_uninstallRegKeyName, _exeFileName)
						.Where(r => r.WhereFound == RegFindIn.Value && File.Exists(r.Value))
						.Select(r => new FileInfo(r.Value))
						.OrderBy(file => file.LastWriteTime)
						.LastOrDefault()
						.DirectoryName;
				}
				catch (Exception ex)
				{
					Logging.AddLogToFile($"{DateTime.Now.ToString()} - Ошибка при поиске VK GameCenter в реестре: {ex.Message.ToString() + "|" + ex.StackTrace}" + Environment.NewLine);
				}

				return _directoryPath;
			}
		}

		public static string ExeFilePath
		{
			get
			{
				return Path.Combine(DirectoryPath, _exeFileName);
			}
		}

		public static string LogFilePath
		{
			get
			{
				return Path.Combine(DirectoryPath, _logFileName);
			}
		}

		public void GenerateLocalClientData(ClientInfo client)
		{
			client.AppType = Updater.VKPlay.ToString();
			client.ClientLocaleVersion = "-";
			client.SdContentVersion = "-";
			client.HdContentVersion = "-";
			client.UdSoundVersion = "-";
			client.ClientRegion = Updater.VKPlay.ToString();
			client.ClientLang = "unknown";
			client.GameId = "unknown";
			client.VKBuildVersion = "unknown";


			// GetVKPlayManifestPath can return an empty string or null, so AppManifestPath may
			// hold either when no manifest is found.
			client.AppManifestPath = GetVKPlayManifestPath(client.ClientDirectoryPath);
			client.VkPlayLastXmlPath = Path.Combine(client.ClientDirectoryPath, _serviceDirectoryName, _lastXmlFileName);
			// ClientVersion is set only in this branch, so without last.xml it keeps whatever
			// value the caller left in it. Each lookup that fails falls back to "unknown".
			if (File.Exists(client.VkPlayLastXmlPath))
			{
				client.ClientLang = "ru";
				client.ClientVersion = Serialize.GetAttributeValueFromXmlFile(client.VkPlayLastXmlPath, "//Manifest", "VersionNum") ?? "unknown";
				client.GameId = Serialize.GetAttributeValueFromXmlFile(client.VkPlayLastXmlPath, "//Manifest//Misc", "GAMEID") ?? "unknown";
				client.VKBuildVersion = Serialize.GetAttributeValueFromXmlFile(client.VkPlayLastXmlPath, "//Manifest", "Build") ?? "unknown";
			}
		}

		public string GetVKPlayManifestPath(string clientDirectoryPath)
		{
			string manifestPath = string.Empty;
			try
			{
				DirectoryInfo dir = new DirectoryInfo(Path.Combine(clientDirectoryPath, _serviceDirectoryName));
				if (dir.Exists == false)
					return string.Empty;

				// Takes the newest manifest in any subfolder whose full path contains "distrib".
				// With no match the null-conditional gives null, File.Exists(null) is false, and
				// null is returned. A missing service folder returns an empty string instead.
				manifestPath = dir.GetFiles(_integrityManifestFileName, SearchOption.AllDirectories).Where(file => file.FullName.Contains("distrib")).OrderBy(file => file.LastWriteTime).LastOrDefault()?.FullName;

				if (File.Exists(manifestPath))
					return manifestPath;
			}
			catch (Exception) { }

			return manifestPath;
		}

		/// <summary>
		/// There is no try block, so network or XML errors reach the caller. The first document's
		/// GupUrlBase attribute has "_head.xml" appended to form the second document's address.
		/// </summary>
		public string GetEtalonBuildVersion(string gameId)
		{
			using XmlReader xmlReader = XmlReader.Create(string.Format(AppSettings.Properties.VkPlayMetaLink, gameId));
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(xmlReader);

			using XmlReader headXmlReader = XmlReader.Create(Serialize.GetAttributeValueFromXmlDocument(xmlDocument, "//Game//GameItem", "GupUrlBase") + "_head.xml");
			XmlDocument headXmlDocument = new XmlDocument();
			headXmlDocument.Load(headXmlReader);

			return Serialize.GetAttributeValueFromXmlDocument(headXmlDocument, "//Main ", "BuildId");
		}
	}
}
