/*
 * Provides link models for WPF binding. LinkDependencyObject stores an address, a text and a
 * visibility as dependency properties, so values can come from bindings and styles. SocialLinks
 * holds six single links. UsefulLinks holds six pairs, each a base link plus a collection of links
 * sharing the same suffix. Link is the plain notifying form with an address and a text. In the
 * notifying classes here, every setter raises its change event even when the new value equals the
 * old one.
 */
using System.Collections.ObjectModel;
using System.Windows;
using WGDevTools.model;

namespace TalnoNor.Model
{
    public class LinkDependencyObject : DependencyObject
    {
        /// <summary>
        /// The wrappers contain only GetValue and SetValue, because WPF bindings and XAML set the
        /// value through SetValue directly and skip any extra code placed in a wrapper.
        /// </summary>
        public string Adress
        {
            get { return (string)GetValue(AdressProperty); }
            set { SetValue(AdressProperty, value); }
        }

        public string LinkText
        {
            get { return (string)GetValue(LinkTextProperty); }
            set { SetValue(LinkTextProperty, value); }
        }

        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        /// <summary>
        /// The registered name matches the wrapper property name, which bindings rely on. A null
        /// default means an unset Adress reads back as null.
        /// </summary>
        public static readonly DependencyProperty AdressProperty =
        DependencyProperty.Register("Adress", typeof(string), typeof(LinkDependencyObject), new UIPropertyMetadata(null));

        /// <summary>
        /// Like Adress, this is registered with a null default, so unset link text reads back as
        /// null.
        /// </summary>
        public static readonly DependencyProperty LinkTextProperty =
        DependencyProperty.Register("LinkText", typeof(string), typeof(LinkDependencyObject), new UIPropertyMetadata(null));

        /// <summary>
        /// The default is Visible: Register rejects a null default for the Visibility enum type.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
        DependencyProperty.Register("Visibility", typeof(Visibility), typeof(LinkDependencyObject), new UIPropertyMetadata(Visibility.Visible));
    }

    /// <summary>
    /// Each setter replaces a whole Link and raises a change under its own name. Editing the fields
    /// of the current Link raises on that Link instead, which views bound through a property path
    /// still see.
    /// </summary>
    public class SocialLinks : ViewModelNotify
    {
        /// <summary>
        /// These fields start as null, so a view bound to a link nobody has set gets null values.
        /// </summary>
        Link facebookLink;
        Link vkLink;
        Link twitchLink;
        Link youtubeLink;
        Link instagram;
        Link twitterLink;

        public Link FacebookLink
        {
            get { return facebookLink; }
            set
            {
                facebookLink = value;
                RaisePropertyChanged("FacebookLink");
            }
        }

        public Link VkLink
        {
            get { return vkLink; }
            set
            {
                vkLink = value;
                RaisePropertyChanged("VkLink");
            }
        }

        public Link TwitchLink
        {
            get { return twitchLink; }
            set
            {
                twitchLink = value;
                RaisePropertyChanged("TwitchLink");
            }
        }

        public Link YoutubeLink
        {
            get { return youtubeLink; }
            set
            {
                youtubeLink = value;
                RaisePropertyChanged("YoutubeLink");
            }
        }

        public Link Instagram
        {
            get { return instagram; }
            set
            {
                instagram = value;
                RaisePropertyChanged("Instagram");
            }
        }

        public Link TwitterLink
        {
            get { return twitterLink; }
            set
            {
                twitterLink = value;
                RaisePropertyChanged("TwitterLink");
            }
        }
    }

    /// <summary>
    /// Each base link is paired with a collection under the same suffix. Replacing a collection
    /// raises a property change, while adding to or removing from it raises only the collection's
    /// own change event.
    /// </summary>
    public class UsefulLinks : ViewModelNotify
    {
        private Link linkKnownBase_PC;
        private Link linkKnownBase_WOTL;
        private Link linkKnownBase_WOWSL;
        private Link linkKnownBase_WOTBlitzL;
        private Link linkKnownBase_NET;
        private Link linkKnownBase_REP;

        /// <summary>
        /// The collections start as null, so a caller must assign one before adding links to it.
        /// </summary>
        private ObservableCollection<Link> links_PC;
        private ObservableCollection<Link> links_WOTL;
        private ObservableCollection<Link> links_WOWSL;
        private ObservableCollection<Link> links_WOTBlitzL;
        private ObservableCollection<Link> links_NET;
        private ObservableCollection<Link> links_REP;

        /// <summary>
        /// Like every setter in this class, this one replaces the reference and raises a change,
        /// even if the same Link is assigned again.
        /// </summary>
        public Link LinkKnownBase_PC
        {
            get { return linkKnownBase_PC; }
            set
            {
                linkKnownBase_PC = value;
                RaisePropertyChanged("LinkKnownBase_PC");
            }
        }
        public Link LinkKnownBase_WOTL
        {
            get { return linkKnownBase_WOTL; }
            set
            {
                linkKnownBase_WOTL = value;
                RaisePropertyChanged("LinkKnownBase_WOTL");
            }
        }
        public Link LinkKnownBase_WOWSL
        {
            get { return linkKnownBase_WOWSL; }
            set
            {
                linkKnownBase_WOWSL = value;
                RaisePropertyChanged("LinkKnownBase_WOWSL");
            }
        }
        public Link LinkKnownBase_WOTBlitzL
        {
            get { return linkKnownBase_WOTBlitzL; }
            set
            {
                linkKnownBase_WOTBlitzL = value;
                RaisePropertyChanged("LinkKnownBase_WOTBlitzL");
            }
        }
        public Link LinkKnownBase_NET
        {
            get { return linkKnownBase_NET; }
            set
            {
                linkKnownBase_NET = value;
                RaisePropertyChanged("LinkKnownBase_NET");
            }
        }
        public Link LinkKnownBase_REP
        {
            get { return linkKnownBase_REP; }
            set
            {
                linkKnownBase_REP = value;
                RaisePropertyChanged("LinkKnownBase_REP");
            }
        }

        /// <summary>
        /// Assigning a new collection makes bound lists rebuild from it, and the old collection's
        /// later changes are no longer shown.
        /// </summary>
        public ObservableCollection<Link> Links_PC
        {
            get { return links_PC; }
            set
            {
                links_PC = value;
                RaisePropertyChanged("Links_PC");
            }
        }
        public ObservableCollection<Link> Links_WOTL
        {
            get { return links_WOTL; }
            set
            {
                links_WOTL = value;
                RaisePropertyChanged("Links_WOTL");
            }
        }
        public ObservableCollection<Link> Links_WOWSL
        {
            get { return links_WOWSL; }
            set
            {
                links_WOWSL = value;
                RaisePropertyChanged("Links_WOWSL");
            }
        }
        public ObservableCollection<Link> Links_WOTBlitzL
        {
            get { return links_WOTBlitzL; }
            set
            {
                links_WOTBlitzL = value;
                RaisePropertyChanged("Links_WOTBlitzL");
            }
        }
        public ObservableCollection<Link> Links_NET
        {
            get { return links_NET; }
            set
            {
                links_NET = value;
                RaisePropertyChanged("Links_NET");
            }
        }
        public ObservableCollection<Link> Links_REP
        {
            get { return links_REP; }
            set
            {
                links_REP = value;
                RaisePropertyChanged("Links_REP");
            }
        }
    }

    /// <summary>
    /// Link has the same property names as LinkDependencyObject, so a binding path written for one
    /// resolves on the other. Change events come from notification instead of the dependency
    /// property system.
    /// </summary>
    public class Link : ViewModelNotify
    {
        string adress;
        string linkText;
        public string Adress
        {
            get { return adress; }
            set
            {
                // The value is stored without any check, so null or empty addresses pass through
                // to whatever binds them.
                adress = value;
                RaisePropertyChanged("Adress");
            }
        }

        public string LinkText
        {
            get { return linkText; }
            set
            {
                linkText = value;
                RaisePropertyChanged("LinkText");
            }
        }
    }
}
