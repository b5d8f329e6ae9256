namespace TalnoNor.Model.AppConfig
{
    /// <summary>
    /// Ссылки на обновление игр. Формат: GameCanterId{0} + регион(стринг с маленькими буквами, с определенной игры)
    /// </summary>
    public class GameCenterLinks
    {
        private readonly string gameCanterWOTUpdateServerFormatString = "http://update-server-a{0}.example/";
        private readonly string gameCanterWOWPUpdateServerFormatString = "http://update-server-b{0}.example/";
        private readonly string gameCanterWOWSUpdateServerFormatString = "http://update-server-c{0}.example/";

        /// <summary>
        /// Fixed address per region; only the first link uses https.
        /// </summary>
        private readonly string gameCanterWOWSSTUpdateServerLink = "https://update-naval-st.example/";
        private readonly string gameCanterWOWSPTUpdateServerLink = "http://update-naval-pt.example/";
        private readonly string gameCanterWOWSRUUpdateServerLink = "http://update-naval-ru.example/";
        private readonly string gameCanterWOWSEUUpdateServerLink = "http://update-naval-eu.example/";
        private readonly string gameCanterWOWSNAUpdateServerLink = "http://update-naval-na.example/";
        private readonly string gameCanterWOWSASIAUpdateServerLink = "http://update-naval-asia.example/";
        private readonly string gameCanterWOTBlitzUpdateServerLink = "https://update-mobile-eu.example/";

        /// <summary>
        /// Virtual, so a variant class can swap the address without touching callers.
        /// </summary>
        public virtual string
            WOTUpdateServerFormatString
        {
            get { return gameCanterWOTUpdateServerFormatString; }
        }

        public virtual string WOWPUpdateServerFormatString
        {
            get { return gameCanterWOWPUpdateServerFormatString; }
        }

        public virtual string WOWSUpdateServerFormatString
        {
            get { return gameCanterWOWSUpdateServerFormatString; }
        }

        public virtual string WOWSSTUpdateServerLink
        {
            get { return gameCanterWOWSSTUpdateServerLink; }
        }

        public virtual string WOWSPTUpdateServerLink
        {
            get { return gameCanterWOWSPTUpdateServerLink; }
        }

        public virtual string WOWSRUUpdateServerLink
        {
            get { return gameCanterWOWSRUUpdateServerLink; }
        }

        public virtual string WOWSEUUpdateServerLink
        {
            get { return gameCanterWOWSEUUpdateServerLink; }
        }

        public virtual string WOWSNAUpdateServerLink
        {
            get { return gameCanterWOWSNAUpdateServerLink; }
        }

        public virtual string WOWSASIAUpdateServerLink
        {
            get { return gameCanterWOWSASIAUpdateServerLink; }
        }

        public virtual string WOTBlitzUpdateServerLink
        {
            get { return gameCanterWOTBlitzUpdateServerLink; }
        }
    }

    /// <summary>
    /// Ссылки на обновление игр для второго игрового центра.
    /// </summary>
    public class GameCenterLinksLGC : GameCenterLinks
    {
    }
}
