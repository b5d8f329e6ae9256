/*
 * Defines bindable models for a news feed: a page with items and a total count, a category, and a
 * news item. Each setter stores its value and then raises a change notification under the
 * property's name. The news item changes values on read. Its url is the stored prefix plus the id,
 * and its title and preview are HTML-encoded with the guillemet entities turned back into
 * characters.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using WGDevTools.model;

namespace TalnoNor.Model
{
    public class CscNews : ViewModelNotify
    {
        private ObservableCollection<News> _news;
        private int _total;

        public ObservableCollection<News> news
        {
            get
            {
                return _news;
            }
            set
            {
                _news = value;
                RaisePropertyChanged("news");
            }
        }

        public int total
        {
            get
            {
                return _total;
            }
            set
            {
                _total = value;
                RaisePropertyChanged("total");
            }
        }
    }

    public class Category : ViewModelNotify
    {
        private int _id;
        private string _title;

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }

        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                RaisePropertyChanged("title");
            }
        }
    }

    public class News : ViewModelNotify
    {
        private string _url;
        private int _id;
        private string _title;
        private string _preview;

        /// <summary>
        /// This is the public field behind category, so writing it directly raises no change
        /// notification.
        /// </summary>
        public Category _category;

        public string url
        {
            get
            {
                // Example: a stored prefix "news/" with id 42 gives "news/42", and a null prefix
                // gives "42". The id setter raises only "id", so bound url text refreshes only
                // when url itself is set.
                return _url + _id.ToString();
            }
            set
            {
                _url = value;
                RaisePropertyChanged("url");
            }
        }

        public int id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }

        public string title
        {
            get
            {
                try
                {
                    // HtmlEncode escapes characters such as < and &, and writes characters 160 to
                    // 255 as numeric entities, so « and » become &#171; and &#187;, which the next
                    // lines restore.
                    string title = WebUtility.HtmlEncode(_title);
                    if (title.Contains("&#171;") || title.Contains("&#187;"))
                    {
                        title = title.Replace("&#171;", "«").Replace("&#187;", "»");
                    }
                    return title;
                }
                catch (Exception)
                {
                    // With a null stored title, HtmlEncode returns null, Contains throws, and this
                    // catch returns the raw null.
                    return _title;
                }
            }
            set
            {
                _title = value;
                RaisePropertyChanged("title");
            }
        }

        public string preview
        {
            get
            {
                try
                {
                    // This uses the same encoding as title. For example, a stored preview "A &
                    // «B»" reads back as "A &amp; «B»".
                    string text = WebUtility.HtmlEncode(_preview);
                    if (text.Contains("&#171;") || text.Contains("&#187;"))
                    {
                        text = text.Replace("&#171;", "«").Replace("&#187;", "»");
                    }
                    return text;
                }
                catch(Exception)
                {
                    return _preview;
                }
            }
            set
            {
                _preview = value;
                RaisePropertyChanged("preview");
            }
        }

        public Category category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
                RaisePropertyChanged("category");
            }
        }
    }
}
