/*
 * Builds the configuration screen for checking GEMA statements. Init counts each author's works
 * from all works, and each publisher's works only from their GEMA registrations, then turns both
 * counts into selectable list items. Choosing a role radio button sets the check mode, shows the
 * matching list and raises ConfigurationUpdated. GetConfiguration then packs the two lists, the
 * mode, the member text fields and the end date into a ConfigurationResultSet. Init must run
 * before a role is chosen, because the displayed lists come from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using BelnoLin;
using BelnoLin.Classes;
using CheckGemaStatements.Models;
using System.Runtime.CompilerServices;
using GalsaLin.Events;

namespace CheckGemaStatements.Views
{
    /// <summary>
    /// Interaktionslogik für ConfigureCheck.xaml
    /// </summary>
    public partial class ConfigureCheck : UserControl
    {
        public ConfigureCheck()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Filled by Init and shared with GetConfiguration. The list view shows these same item
        /// objects in sorted order, so ticks made in the view are held here.
        /// </summary>
        List<PublisherAuthorConfigurationItem> _authorDisplay;
        List<PublisherAuthorConfigurationItem> _publisherDisplay;

        HashSet<string> _configuredPublishers;
        HashSet<string> _configuredAuthors;
        /// <summary>
        /// Set only by RadioButton_Role_Checked, not by Init directly.
        /// </summary>
        CheckGemaStatementsLib.Models.Enums.CheckMode _checkMode;

        internal event EventHandler ExportForeignCountries;

        internal event EventHandler<EventArgs<bool>> ConfigurationUpdated;

        /// <summary>
        /// Init keeps the configuration's name sets by reference and rebuilds both display lists
        /// from the datastore on each call.
        /// </summary>
        public void Init(ItemBaseDatastore data, Configuration configuration)
        {
            _configuredPublishers = configuration.AdministeredPublishers;
            _configuredAuthors = configuration.AdministeredAuthors;

            // Maps each author or publisher to its number of counted works. Keys are ItemBase
            // objects, so two entities with equal display names stay separate.
            Dictionary<ItemBase, int> works2Author = new Dictionary<ItemBase, int>();
            Dictionary<ItemBase, int> works2Publisher = new Dictionary<ItemBase, int>();

            foreach (Work w in data.Get<Work>())
            {
                foreach (AuthorWorkRightShare authorWorkRightShare in w.AuthorWorkRightShares)
                {
                    if (!works2Author.ContainsKey(authorWorkRightShare.Author))
                        works2Author.Add(authorWorkRightShare.Author, 0);
                    // Counts once per right share, so an author holding two shares on one work
                    // counts that work twice.
                    works2Author[authorWorkRightShare.Author]++;
                }

                // Takes the first registration whose society has a name equal to "GEMA", ignoring
                // case. This is a whole-name match, not a substring match. Publishers of works
                // without such a registration are never counted.
                WorkRegisteredWithSociety regWorkRightAtGema = w.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
                if (regWorkRightAtGema != null)
                {
                    foreach (OwnershipShare os in regWorkRightAtGema.OwnershipShares)
                    {
                        // Only publisher ownership shares are counted; other kinds of share are
                        // skipped.
                        OwnershipSharePublisher osp = os as OwnershipSharePublisher;
                        if (osp != null)
                        {
                            if (!works2Publisher.ContainsKey(osp.Publisher))
                                works2Publisher.Add(osp.Publisher, 0);
                            works2Publisher[osp.Publisher]++;
                        }
                    }
                }
            }

            _authorDisplay = CreateDisplayItemList(works2Author, configuration.AdministeredAuthors);
            _publisherDisplay = CreateDisplayItemList(works2Publisher, configuration.AdministeredPublishers);

            // Setting IsChecked raises the Checked handler when the state changes, and that
            // handler sets _checkMode. CheckAll has no button of its own, so it shows as Publisher
            // mode and comes back from GetConfiguration as CheckModePublisher.
            switch (configuration.CheckMode)
            {
                case CheckGemaStatementsLib.Models.Enums.CheckMode.CheckModeAuthor:
                    RadioButton_RoleAuthor.IsChecked = true;
                    break;
                case CheckGemaStatementsLib.Models.Enums.CheckMode.CheckModePublisher:
                case CheckGemaStatementsLib.Models.Enums.CheckMode.CheckAll:
                    RadioButton_RolePublisher.IsChecked = true;
                    break;
            }

            TextBox_NameMitglied.Text = configuration.MemberName;
            TextBox_GemaNr.Text = configuration.GemaMembershipNumber;
            TextBox_GemaUserID.Text = configuration.GemaUserId;

            // The checkbox mirrors whether an end date exists. Setting the picker date then fires
            // SelectedDateChanged, which re-checks the box.
            if (configuration.MaxCheckDate == null)
            {
                CheckBox_UseEndDate.IsChecked = false;
                DatePicker_MaxCheckDate.SelectedDate = null;
            }
            else
            {
                CheckBox_UseEndDate.IsChecked = true;
                DatePicker_MaxCheckDate.SelectedDate = configuration.MaxCheckDate;
            }
        }

        /// <summary>
        /// Does nothing for modes other than Author and Publisher, so the list and text stay as
        /// they were.
        /// </summary>
        void DisplayConfiguration()
        {
            switch (_checkMode)
            {
                case CheckGemaStatementsLib.Models.Enums.CheckMode.CheckModeAuthor:
                    {
                        CreateDisplay(_authorDisplay,
                            "Mark all the authors of works that you expect to be included in the GEMA-NA. If works of authors you marked are missing in the GEMA-NA, you will create a complaint for them.");
                        break;
                    }
                case CheckGemaStatementsLib.Models.Enums.CheckMode.CheckModePublisher:
                    {
                        CreateDisplay(_publisherDisplay,
                         "Mark all the publishers that are represented by you. If a publisher is marked, you expect that the works represented by this publisher are included in the GEMA-NA send to you. If they are not, you'll going to create a complaint for this work.");
                        break;
                    }
            }
        }

        private void CreateDisplay(List<PublisherAuthorConfigurationItem> list2Display, string explanationText)
        {
            // OrderByDescending is lazy, so the view sees the works counts as they are when it
            // enumerates. For example, counts 5, 12 and 1 are listed as 12, 5, 1.
            // IsSelectionCheckable depends on this ordered type.
            ListView_Configuration.ItemsSource = list2Display.OrderByDescending(x => x.WorksCount);
            TextBlock_Description.Text = explanationText;
        }

        private List<PublisherAuthorConfigurationItem> CreateDisplayItemList(Dictionary<ItemBase, int> data, HashSet<string> configuration)
        {
            List<PublisherAuthorConfigurationItem> res = new List<PublisherAuthorConfigurationItem>();
            foreach (ItemBase k in data.Keys)
            {
                PublisherAuthorConfigurationItem item = new PublisherAuthorConfigurationItem();
                item.EntityName = k.NameDisplay;
                item.WorksCount = data[k];
                // Matches stored names against display names with ordinal, case-insensitive
                // comparison. For example, a stored "ANNA" selects an author shown as "Anna".
                if (configuration.Contains(k.NameDisplay, StringComparer.OrdinalIgnoreCase))
                    item.IsSelected = true;
                else
                    item.IsSelected = false;
                res.Add(item);
            }
            return res;
        }

        /// <summary>
        /// The end date comes from the picker, not the checkbox. An unchecked box still yields
        /// null, because unchecking clears the picker.
        /// </summary>
        internal ConfigurationResultSet GetConfiguration()
        {
            return new ConfigurationResultSet(
                _authorDisplay,
                _publisherDisplay,
                _checkMode,
                TextBox_NameMitglied.Text,
                TextBox_GemaNr.Text,
                TextBox_GemaUserID.Text,
                DatePicker_MaxCheckDate.SelectedDate
                );
        }

        /// <summary>
        /// True once any shown item is selected. It is false while nothing has been displayed yet,
        /// because ItemsSource is then null and fails the type test.
        /// </summary>
        public bool IsSelectionCheckable
        {
            get
            {
                if (ListView_Configuration.ItemsSource is IOrderedEnumerable<PublisherAuthorConfigurationItem> list)
                {
                    foreach (PublisherAuthorConfigurationItem item in list)
                    {
                        if (item.IsSelected)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only raises the event; the export itself is done by the subscriber.
        /// </summary>
        private void Button_CreateForeignCountriesList_Click(object sender, RoutedEventArgs e)
        {
            ExportForeignCountries?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Both role buttons share this handler. The sender decides the mode, then the view is
        /// redrawn before subscribers learn whether the new list has a selection.
        /// </summary>
        private void RadioButton_Role_Checked(object sender, RoutedEventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb == RadioButton_RolePublisher)
                _checkMode = CheckGemaStatementsLib.Models.Enums.CheckMode.CheckModePublisher;
            else if (rb == RadioButton_RoleAuthor)
                _checkMode = CheckGemaStatementsLib.Models.Enums.CheckMode.CheckModeAuthor;
            else MessageBox.Show("This is just a joke refering to a Stone Temple Pilots song. Why did you clicked that one anyway?");

            DisplayConfiguration();

            ConfigurationUpdated?.Invoke(this, new EventArgs<bool>(IsSelectionCheckable));
        }

        /// <summary>
        /// Runs on every click of a role button, even one that is already checked, and shows a note
        /// that the other mode's settings are kept.
        /// </summary>
        private void RadioButton_Role_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("The checker can be used in 'Publisher' mode or in 'Author' mode. In Publisher mode, the settings of Author mode will be ignored and vica versa (though we are gonne save them, if you made changes to them");
        }

        /// <summary>
        /// Clearing the date keeps the picker in step with the unchecked box.
        /// </summary>
        private void CheckBox_UseEndDate_Unchecked(object sender, RoutedEventArgs e)
        {
            DatePicker_MaxCheckDate.SelectedDate = null;
        }

        /// <summary>
        /// Choosing any date turns the end-date option on. Clearing the date does not uncheck it.
        /// </summary>
        private void DatePicker_MaxCheckDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (DatePicker_MaxCheckDate.SelectedDate != null)
                CheckBox_UseEndDate.IsChecked = true;
        }

        /// <summary>
        /// Gives subscribers the new IsSelectionCheckable value each time an item's check state
        /// changes, so they can enable or disable the check.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, RoutedEventArgs e)
        {
            ConfigurationUpdated?.Invoke(this, new EventArgs<bool>(IsSelectionCheckable));
        }
    }

    /// <summary>
    /// Holds a fixed set of values taken when GetConfiguration is called. The two lists are the
    /// screen's own list objects, passed on as they are.
    /// </summary>
    class ConfigurationResultSet
    {
        public List<PublisherAuthorConfigurationItem> AuthorConfigurationData { get; }
        public List<PublisherAuthorConfigurationItem> PublisherConfigurationData { get; }
        public CheckGemaStatementsLib.Models.Enums.CheckMode CheckMode { get; }
        public string MemberName { get; }
        public string GemaNr { get; }
        public string GemaUserID { get; }
        public DateTime? MaxCheckDate { get;}

        public ConfigurationResultSet(List<PublisherAuthorConfigurationItem> authorConfigurationData, List<PublisherAuthorConfigurationItem> publisherConfigurationData, CheckGemaStatementsLib.Models.Enums.CheckMode checkMode, string memberName, string gemaNr, string gemaUserID, DateTime? maxCheckDate)
        {
            AuthorConfigurationData = authorConfigurationData;
            PublisherConfigurationData = publisherConfigurationData;
            CheckMode = checkMode;
            MemberName = memberName;
            GemaNr = gemaNr;
            GemaUserID = gemaUserID;
            MaxCheckDate = maxCheckDate;
        }
    }
}
