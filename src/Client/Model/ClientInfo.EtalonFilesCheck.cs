/*
 * Compares the client's scanned files against reference lists and records each difference in
 * LogFile, updating the shared ViewClientCheckInfo progress as it goes. Two variants check the
 * main reference list and then the locale list, and the second also checks launcher files. A third
 * method checks the files of each supported mod, using file lists read from remote XML. All of
 * them match files by lowered path and compare stored hashes, reading _clientFileInfos for what is
 * on disk and the etalon lists, so those fields must be filled before any of these methods runs.
 * Cancellation stops any of them at the next file with false; errors in the first two are logged
 * and rethrown, while the mod check logs them and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Diagnostics;
using WGDevTools;
using WGDevTools.model;
using TalnoNor.Manager;
using TalnoNor.Localization;
using TalnoNor.Model.Client;
using TalnoNor.Model;
using TalnoNor.Model.AppConfig;

namespace TalnoNor.Client.Model
{
    /// <summary>
    /// This class is for storing information about the client and checking of modified files
    /// информация о клиенте и проверка модифицированных файлов
    /// </summary>
    public partial class ClientInfo : ViewModelNotify, ICloneable
    {
        /// <summary>
        /// This function verifies the integrity of the client and writes all the found differences in the log
        /// Эта функция проверяет целостность клиента и записывает все найденные различия в журнал
        /// </summary>
        /// <param name="cancelToken">
        /// Token cancelling the function execution
        /// Маркер отмены выполнения функции
        /// </param>
        /// <returns>
        /// Return True if function did not catch error
        /// Возвращает True, если функция не вызвала ошибку
        /// </returns>
        private bool CheckClientEtalonFilesForClientWGC(CancellationToken cancelToken)
        {
            // Cancellation is checked before any log line is written, so a run cancelled at this
            // point leaves LogFile and the progress view untouched; false here means cancelled,
            // not mismatched.
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            // The status goes both to the log and to ViewClientCheckInfo, while Message receives
            // the localization key itself rather than the translated text.
            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Content_Check"), false, ViewClientCheckInfo);
            ViewClientCheckInfo.Message = "Message_Client_Content_Check";
            try
            {
                var changedFiles = 0;
                var changedPkg = 0;

                foreach (var etalonFile in _etalonFileInfos)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    // This is a linear search for each reference file, so cost grows as reference
                    // count times client count. Both paths are lowered, so 'Res/A.pkg' matches
                    // 'res/a.pkg', and if the scan holds the same path twice the first entry wins.
                    var clientFile = _clientFileInfos.FirstOrDefault(item => etalonFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                    // A reference file absent from the scan is appended to FileDidntExists, one
                    // path per line, and counts as changed; the LogFile fields are appended to
                    // with +=, not replaced.
                    if (clientFile == null)
                    {
                        LogFile.FileDidntExists += etalonFile.FilePath + Environment.NewLine;

                        // Missing .pkg archives are tallied in changedPkg in addition to
                        // changedFiles.
                        if (etalonFile.FilePath.ToLower().EndsWith(".pkg"))
                        {
                            changedPkg++;
                        }

                        changedFiles++;
                    }
                    else if (!clientFile.FileHash.Equals(etalonFile.FileHash))
                    {
                        // Hashes are compared with exact, case-sensitive string equality here, so
                        // the same digest written in a different letter case is reported as
                        // modified.
                        LogFile.FileModified += etalonFile.FilePath + Environment.NewLine;

                        if (clientFile.FilePath.ToLower().EndsWith(".pkg"))
                        {
                            changedPkg++;
                        }

                        changedFiles++;
                    }

                    // Each file adds an equal slice of this step's share, taken from
                    // SelectedProcessPercent or 0 when the key is absent. With 300 reference and
                    // 100 locale files, each file adds share/400, so both loops together add the
                    // whole share, subject to rounding of the value's numeric type. Slices already
                    // added stay in place if cancellation stops the loop.
                    ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CheckClientEtalonFiles") ? Logging.SelectedProcessPercent["CheckClientEtalonFiles"] : 0) / (_etalonFileInfos.Count + _etalonLocalesFileInfos.Count);
                }

                // логгируем о сравнении файлов
                if (changedFiles == 0)
                {
                    // The summary depends only on whether any file was missing or modified; the
                    // individual paths were already written to LogFile in the loop.
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Full_Match"), false);
                }
                else
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Finded_Modified_Files"), false);
                }

                // сбрасываем счетчик изменений и обрабатываем файлы языковых пакетов
                changedFiles = 0;
                // This variant announces the locale step even when the locale reference list is
                // empty.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Locale_Check"), false, ViewClientCheckInfo);
                ViewClientCheckInfo.Message = "Message_Client_Locale_Check";
                foreach (var etalonLocaleFile in _etalonLocalesFileInfos)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    // For this client type and region, a locale file whose hash differs from the
                    // locale reference is still accepted when the unfiltered reference list has
                    // that path with the client's hash. For example, with client hash B and locale
                    // reference A, an unfiltered entry with B logs nothing, while an unfiltered
                    // entry with C, or no entry, logs the file as modified.
                    if (this.ClientType == ClientType.WorldOfTanksL && ClientRegion.Equals("ST"))
                    {
                        var clientFile = _clientFileInfos.FirstOrDefault(item => etalonLocaleFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                        if (clientFile == null)
                        {
                            LogFile.FileLocaleDidntExists += etalonLocaleFile.FilePath + Environment.NewLine;
                            changedFiles++;
                        }
                        else if (!clientFile.FileHash.Equals(etalonLocaleFile.FileHash))
                        {
                            var etalonFileWithoutFilter = _etalonFileInfosWithoutFilter.FirstOrDefault(item => etalonLocaleFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                            if (etalonFileWithoutFilter == null)
                            {
                                LogFile.FileLocaleModified += etalonLocaleFile.FilePath + Environment.NewLine;
                                changedFiles++;
                            }
                            else if (!etalonFileWithoutFilter.FileHash.Equals(clientFile.FileHash))
                            {
                                LogFile.FileLocaleModified += etalonLocaleFile.FilePath + Environment.NewLine;
                                changedFiles++;
                            }
                        }
                    }
                    else
                    {
                        // Every other client type or region uses the plain rule: a missing file
                        // goes to FileLocaleDidntExists and any hash difference goes to
                        // FileLocaleModified.
                        var clientFile = _clientFileInfos.FirstOrDefault(item => etalonLocaleFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                        if (clientFile == null)
                        {
                            LogFile.FileLocaleDidntExists += etalonLocaleFile.FilePath + Environment.NewLine;
                            changedFiles++;
                        }
                        else if (!clientFile.FileHash.Equals(etalonLocaleFile.FileHash))
                        {
                            LogFile.FileLocaleModified += etalonLocaleFile.FilePath + Environment.NewLine;
                            changedFiles++;
                        }
                    }

                    // This uses the same slice and denominator as the first loop, so the two loops
                    // split one share between them.
                    ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CheckClientEtalonFiles") ? Logging.SelectedProcessPercent["CheckClientEtalonFiles"] : 0) / (_etalonFileInfos.Count + _etalonLocalesFileInfos.Count);
                }

                if (changedFiles == 0)
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Locale_Full_Match"), false);
                }
                else
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Finded_Modified_Locale_Files"), false);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The error is written to the log file with a timestamp, message and stack trace
                // and shown in the log view. It is then rethrown, so the caller receives the
                // exception rather than false.
                Logging.AddLogToFile($"{DateTime.Now.ToString() } - Ошибка во время анализа целостности клиента: {ex.Message.ToString() + "|" + ex.StackTrace}" + Environment.NewLine);
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Fatal_Error_While_Checking_Files") + ":\n" + ex.Message, false);
                throw;
            }
        }

        /// <summary>
        /// This function verifies the integrity of the client and writes all the found differences in the log
        /// Эта функция проверяет целостность клиента и записывает все найденные различия в журнал
        /// </summary>
        /// <param name="cancelToken">
        /// Token cancelling the function execution
        /// Маркер отмены выполнения функции
        /// </param>
        /// <returns>
        /// Return True if function did not catch error
        /// Возвращает True, если функция не вызвала ошибку
        /// </returns>
        private bool CheckClientEtalonFiles(CancellationToken cancelToken)
        {
            // The flow matches CheckClientEtalonFilesForClientWGC for reference and locale files,
            // followed by a launcher-file pass; cancellation here also returns false before
            // anything is logged.
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Content_Check"), false, ViewClientCheckInfo);
            ViewClientCheckInfo.Message = "Message_Client_Content_Check";
            try
            {
                var changedFiles = 0;
                var changedPkg = 0;

                foreach (var etalonFile in _etalonFileInfos)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Path matching and hash comparison behave as in the WGC variant: lowered
                    // paths, case-sensitive hashes, and the first match wins when paths are
                    // duplicated.
                    var clientFile = _clientFileInfos.FirstOrDefault(item => etalonFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                    if (clientFile == null)
                    {
                        LogFile.FileDidntExists += etalonFile.FilePath + Environment.NewLine;

                        if (etalonFile.FilePath.ToLower().EndsWith(".pkg"))
                        {
                            changedPkg++;
                        }

                        changedFiles++;
                    }
                    else if (!clientFile.FileHash.Equals(etalonFile.FileHash))
                    {
                        LogFile.FileModified += etalonFile.FilePath + Environment.NewLine;

                        if (clientFile.FilePath.ToLower().EndsWith(".pkg"))
                        {
                            changedPkg++;
                        }

                        changedFiles++;
                    }

                    // The denominator counts reference and locale files only. The launcher loop
                    // below adds no progress, so this step's share is reached by the end of the
                    // locale loop.
                    ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CheckClientEtalonFiles") ? Logging.SelectedProcessPercent["CheckClientEtalonFiles"] : 0) / (_etalonFileInfos.Count + _etalonLocalesFileInfos.Count);
                }

                // логгируем о сравнении файлов
                if (changedFiles == 0)
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Full_Match"), false);
                }
                else
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Finded_Modified_Files"), false);
                }

                // сбрасываем счетчик изменений и обрабатываем файлы языковых пакетов
                changedFiles = 0;
                // The locale header and the Message change appear only when there are locale
                // reference files. With an empty list the loop below does nothing, changedFiles
                // stays 0, and only the full-match summary is logged.
                if (_etalonLocalesFileInfos != null && _etalonLocalesFileInfos.Any())
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Locale_Check"), false, ViewClientCheckInfo);
                    ViewClientCheckInfo.Message = "Message_Client_Locale_Check";
                }

                foreach (var etalonLocaleFile in _etalonLocalesFileInfos)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    // The same region-specific fallback to the unfiltered reference list applies
                    // here as in the WGC variant.
                    if (this.ClientType == ClientType.WorldOfTanksL && ClientRegion.Equals("ST"))
                    {
                        var clientFile = _clientFileInfos.FirstOrDefault(item => etalonLocaleFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                        if (clientFile == null)
                        {
                            LogFile.FileLocaleDidntExists += etalonLocaleFile.FilePath + Environment.NewLine;
                            changedFiles++;
                        }
                        else if (!clientFile.FileHash.Equals(etalonLocaleFile.FileHash))
                        {
                            var etalonFileWithoutFilter = _etalonFileInfosWithoutFilter.FirstOrDefault(item => etalonLocaleFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                            if (etalonFileWithoutFilter == null)
                            {
                                LogFile.FileLocaleModified += etalonLocaleFile.FilePath + Environment.NewLine;
                                changedFiles++;
                            }
                            else if (!etalonFileWithoutFilter.FileHash.Equals(clientFile.FileHash))
                            {
                                LogFile.FileLocaleModified += etalonLocaleFile.FilePath + Environment.NewLine;
                                changedFiles++;
                            }
                        }
                    }
                    else
                    {
                        var clientFile = _clientFileInfos.FirstOrDefault(item => etalonLocaleFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));
                        if (clientFile == null)
                        {
                            LogFile.FileLocaleDidntExists += etalonLocaleFile.FilePath + Environment.NewLine;
                            changedFiles++;
                        }
                        else if (!clientFile.FileHash.Equals(etalonLocaleFile.FileHash))
                        {
                            LogFile.FileLocaleModified += etalonLocaleFile.FilePath + Environment.NewLine;
                            changedFiles++;
                        }
                    }

                    ViewClientCheckInfo.ProgressValue += (Logging.SelectedProcessPercent.ContainsKey("CheckClientEtalonFiles") ? Logging.SelectedProcessPercent["CheckClientEtalonFiles"] : 0) / (_etalonFileInfos.Count + _etalonLocalesFileInfos.Count);
                }

                if (changedFiles == 0)
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Locale_Full_Match"), false);
                }
                else
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Finded_Modified_Locale_Files"), false);
                }

                // сбрасываем счетчик изменений и обрабатываем файлы лаунчера
                changedFiles = 0;
                // The launcher header is shown only for a non-empty launcher list; an empty list
                // still produces the launcher full-match summary.
                if (_etalonLauncherFileInfos != null && _etalonLauncherFileInfos.Any())
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Launcher_Check"), false, ViewClientCheckInfo);
                    ViewClientCheckInfo.Message = "Message_Client_Launcher_Check";
                }

                foreach (var etalonLauncherFile in _etalonLauncherFileInfos)
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    // Launcher files are looked up in the same client scan, so any launcher file
                    // not present in _clientFileInfos is reported as missing.
                    var clientFile = _clientFileInfos.FirstOrDefault(item => etalonLauncherFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));

                    // Missing and modified launcher files go to their own LogFile fields, with no
                    // region-specific fallback like the one used for locales.
                    if (clientFile == null)
                    {
                        LogFile.FileLauncherDidntExists += etalonLauncherFile.FilePath + Environment.NewLine;
                        changedFiles++;
                    }
                    else if (!clientFile.FileHash.Equals(etalonLauncherFile.FileHash))
                    {
                        LogFile.FileLauncherModified += etalonLauncherFile.FilePath + Environment.NewLine;
                        changedFiles++;
                    }
                }

                if (changedFiles == 0)
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Client_Launcher_Full_Match"), false);
                }
                else
                {
                    Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Finded_Modified_Launcher_Files"), false);
                }

                // True means the whole comparison ran, not that the client matched; mismatches are
                // recorded only in LogFile.
                return true;
            }
            catch (Exception ex)
            {
                // Error handling matches the WGC variant: the error is logged with its stack trace
                // and then rethrown.
                Logging.AddLogToFile($"{DateTime.Now.ToString() } - Ошибка во время анализа целостности клиента: {ex.Message.ToString() + "|" + ex.StackTrace}" + Environment.NewLine);
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Fatal_Error_While_Checking_Files") + ":\n" + ex.Message, false);
                throw;
            }
        }

        /// <summary>
        ///  This feature checks the integrity of the files of each mod, and writes all the found differences in the log
        /// Этот функционал проверяет целостность файлов каждого мода и записывает все найденные различия в журнал
        /// </summary>
        /// <param name="cancelToken">
        /// Token cancelling the function execution
        /// Маркер отмены выполнения функции
        /// </param>
        /// <returns>
        /// Return True if function did not catch error
        /// Возвращает True, если функция не вызвала ошибку
        /// </returns>
        private bool CheckModsFiles(CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested)
            {
                return false;
            }

            // The combined mod list is reset before the client-type check, so for WotblitzL it
            // stays empty and the method returns true without logging anything.
            _allEtalonModsFileInfos = new List<ClientFileInfo>();

            if (this.ClientType == ClientType.WotblitzL)
            {
                return true;
            }

            Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Mods_File_Check"), false, ViewClientCheckInfo);
            ViewClientCheckInfo.Message = "Message_Mods_File_Check";
            try
            {
                using XmlReader modsXml = XmlReader.Create(string.Format(AppSettings.Properties.ModsLinkFormatString, this.ClientType, ClientRegion));
                // The supported-mod list is read from a URL built from ModsLinkFormatString with
                // the client type and region, then deserialized as a List<SupportedMod>. A failed
                // download or invalid XML ends in the catch below with false.
                XmlSerializer modsSerializer = new XmlSerializer(typeof(List<SupportedMod>));

                // Each mod is handled on its own. Its reference list replaces
                // _etalonModsFileInfos, so after the loop that field holds only the last mod's
                // files, while _allEtalonModsFileInfos holds the files of every mod processed.
                foreach (SupportedMod supportedMod in (List<SupportedMod>)modsSerializer.Deserialize(modsXml))
                {
                    if (cancelToken.IsCancellationRequested)
                    {
                        return false;
                    }

                    using XmlReader clientFileInfoXmlReader = XmlReader.Create(supportedMod.ModsLink);
                    // The reader for each mod's file list is a using declaration inside the loop
                    // body, so it is disposed at the end of every iteration.
                    XmlSerializer modFilesSerializer = new XmlSerializer(typeof(List<ClientFileInfo>));
                    // Reference entries whose path contains any _restrictFiles item as a
                    // case-insensitive substring are dropped before comparison. For example, an
                    // item 'readme' would remove both 'mods/a/readme.txt' and 'mods/a/README.md'.
                    _etalonModsFileInfos = ((List<ClientFileInfo>)modFilesSerializer.Deserialize(clientFileInfoXmlReader)).Where(item => _restrictFiles.FirstOrDefault(locItem => item.FilePath.ToLower().Contains(locItem.ToLower())) == null).ToList();

                    if (_etalonModsFileInfos != null)
                    {
                        _allEtalonModsFileInfos.AddRange(_etalonModsFileInfos);
                    }

                    // Logs the mod name together with the count of its reference files after
                    // filtering.
                    Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Etalon_CurentMod_Files_Loaded"), supportedMod.ModsName, _etalonModsFileInfos.Count), false);

                    // A client file is kept when its lowered path equals any of this mod's
                    // reference paths.
                    List<ClientFileInfo> modFiles = _clientFileInfos.FindAll(
                            delegate (ClientFileInfo item1)
                            {
                                return _etalonModsFileInfos.FirstOrDefault(locitem => locitem.FilePath.ToLower().Equals(item1.FilePath.ToLower())) != null;
                            });

                    // A mod counts as installed only when at least two of its reference files are
                    // present in the client. With one or zero matches it is reported as not found
                    // and none of its files are checked; for example, 1 of 5 files present logs
                    // "not found" rather than 4 missing files.
                    if (modFiles.Count >= 2)
                    {
                        Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_CurrentMod_Found"), supportedMod.ModsName), false);
                        int changedMods = 0;
                        // Files ending in .url, and any path containing main_sound_modes.xml, are
                        // left out of the per-file comparison.
                        foreach (var etalonModFile in _etalonModsFileInfos.Where(item => !item.FilePath.ToLower().EndsWith(".url") && !item.FilePath.ToLower().Contains("main_sound_modes.xml")))
                        {
                            var modFile = modFiles.FirstOrDefault(item => etalonModFile.FilePath.ToLower().Equals(item.FilePath.ToLower()));

                            if (modFile == null)
                            {
                                Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_File_Mods_Didnt_Exists"), supportedMod.ModsName, etalonModFile.FilePath), false);
                                changedMods++;
                            }
                            else if (!modFile.FileHash.ToLower().Equals(etalonModFile.FileHash.ToLower()))
                            {
                                // Mod hashes are compared case-insensitively. A mismatch is
                                // ignored when the client path contains any
                                // _restrictFilesFromHotfix path as a substring, so files on that
                                // list are never reported as modified.
                                bool isUpdated = _restrictFilesFromHotfix.Any(locItem => modFile.FilePath.ToLower().Contains(locItem.FilePath.ToLower()));
                                if (!isUpdated)
                                {
                                    Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_File_Mods_Modified"), supportedMod.ModsName, etalonModFile.FilePath), false);
                                    changedMods++;
                                }
                            }
                        }

                        // The counter is local to each mod, so one mod's differences do not change
                        // another mod's summary.
                        if (changedMods == 0)
                        {
                            Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Mods_Full_Match"), supportedMod.ModsName), false);
                        }
                        else
                        {
                            Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Mods_Files_Modified"), supportedMod.ModsName), false);
                        }
                    }
                    else
                    {
                        Logging.LogAction(LogFile, string.Format(LocalizationManager.GetLocalizedString("Message_Mod_Not_Found"), supportedMod.ModsName), false);
                    }
                }

                // Progress is added once after all mods, not per file, and falls back to 1 when
                // the key is missing, unlike the file checks, which fall back to 0. Cancellation
                // inside the loop returns before this point, so a cancelled run adds no progress.
                ViewClientCheckInfo.ProgressValue += Logging.SelectedProcessPercent.ContainsKey("CheckModsFiles") ? Logging.SelectedProcessPercent["CheckModsFiles"] : 1;
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the two file checks, errors here are logged and reported as false rather
                // than rethrown. An exception from one mod's link also skips every remaining mod.
                Logging.LogAction(LogFile, LocalizationManager.GetLocalizedString("Message_Fatal_Error_Occured_While_Checking_Mods_Files") + ":\n" + ex.Message, false);
                return false;
            }
        }
    }
}
