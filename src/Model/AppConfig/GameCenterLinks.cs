/*
 * Supplies the update-server addresses for each game through read-only virtual properties, each
 * returning a private readonly string. Three entries are format strings with one {0} slot that the
 * caller fills. The rest are complete per-region addresses used as they are. GameCenterLinksLGC
 * inherits everything and overrides nothing, so it returns the same addresses; a per-variant
 * difference would come only from overriding a getter.
 */
namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// Ссылки на обновление игр. Формат: GameCenterId{0} + регион(стринг с маленькими буквами, с определенной игры)
    /// </summary>
    public class GameCenterLinks
    {
        private readonly string gameCenterWOTUpdateServerFormatString = "http://update-server-a{0}.example/";
        private readonly string gameCenterWOWPUpdateServerFormatString = "http://update-server-b{0}.example/";
        private readonly string gameCenterWOWSUpdateServerFormatString = "http://update-server-c{0}.example/";

        /// <summary>
        /// These are complete addresses with no placeholder, and each one already ends with a
        /// trailing slash.
        /// </summary>
        private readonly string gameCenterWOWSSTUpdateServerLink = "https://update-naval-st.example/";
        private readonly string gameCenterWOWSPTUpdateServerLink = "http://update-naval-pt.example/";
        private readonly string gameCenterWOWSRUUpdateServerLink = "http://update-naval-ru.example/";
        private readonly string gameCenterWOWSEUUpdateServerLink = "http://update-naval-eu.example/";
        private readonly string gameCenterWOWSNAUpdateServerLink = "http://update-naval-na.example/";
        private readonly string gameCenterWOWSASIAUpdateServerLink = "http://update-naval-asia.example/";
        private readonly string gameCenterWOTBlitzUpdateServerLink = "https://update-mobile-eu.example/";

        /// <summary>
        /// The getter is virtual so a subclass can replace a single address while inheriting the
        /// others; the field is read on every call.
        /// </summary>
        public virtual string
            WOTUpdateServerFormatString
        {
            get { return gameCenterWOTUpdateServerFormatString; }
        }

        public virtual string WOWPUpdateServerFormatString
        {
            get { return gameCenterWOWPUpdateServerFormatString; }
        }

        public virtual string WOWSUpdateServerFormatString
        {
            get { return gameCenterWOWSUpdateServerFormatString; }
        }

        public virtual string WOWSSTUpdateServerLink
        {
            get { return gameCenterWOWSSTUpdateServerLink; }
        }

        public virtual string WOWSPTUpdateServerLink
        {
            get { return gameCenterWOWSPTUpdateServerLink; }
        }

        public virtual string WOWSRUUpdateServerLink
        {
            get { return gameCenterWOWSRUUpdateServerLink; }
        }

        public virtual string WOWSEUUpdateServerLink
        {
            get { return gameCenterWOWSEUUpdateServerLink; }
        }

        public virtual string WOWSNAUpdateServerLink
        {
            get { return gameCenterWOWSNAUpdateServerLink; }
        }

        public virtual string WOWSASIAUpdateServerLink
        {
            get { return gameCenterWOWSASIAUpdateServerLink; }
        }

        public virtual string WOTBlitzUpdateServerLink
        {
            get { return gameCenterWOTBlitzUpdateServerLink; }
        }
    }

    /// <summary>
    /// Ссылки на обновление игр для второго игрового центра.
    /// </summary>
    public class GameCenterLinksLGC : GameCenterLinks
    {
    }
}
