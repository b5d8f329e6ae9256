/*
 * Chooses how the game was installed from game_info.xml beside the executable. If the text of
 * /protocol/game/id contains any configured install id, the result is LGC. A missing file, a
 * missing node or any error gives CDN, and errors are also appended to GameCheckError.log.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace TalnoNor.Manager
{
    public class GameCheckManager
    {
        private readonly string _gameInfoFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game_info.xml");

        public Model.AppConfig.DeliveryType GetDeliveryType()
        {
            try
            {
                if (File.Exists(_gameInfoFilePath))
                {
                    var gameInfo = new XmlDocument();
                    gameInfo.Load(_gameInfoFilePath);

                    var gameIdnode = gameInfo.SelectSingleNode("/protocol/game/id");

                    // The match is by substring, so an id that appears anywhere inside the node
                    // text counts.
                    if (TalnoNor.Model.AppConfig.AppSettings.Properties.InstallIds.Any(id => gameIdnode?.InnerText.Contains(id) ?? false))
                        return Model.AppConfig.DeliveryType.LGC;
                }
            }
            catch (Exception ex)
            {
                File.AppendAllText($"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GameCheckError.log")}", $"{DateTime.Now} - Ошибка при определении способа установки: {ex.Message}|{ex.StackTrace}{Environment.NewLine}");
            }
            // Reached when the file is absent, no id matched, or loading threw.
            return Model.AppConfig.DeliveryType.CDN;
        }
    }
}
