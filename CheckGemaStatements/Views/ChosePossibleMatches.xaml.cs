/*
 * Shows a reported concert beside one candidate GEMA concert at a time, taken from the item's
 * PossibleHits, and marks which fields and setlist works differ. The user can choose the shown
 * candidate, reject all candidates, step through them, or merge a candidate into (or out of) the
 * concert already matched to the item. Init must run first: it stores the item and source data,
 * fills the reported side once and calls DisplayMatch for the first candidate. DisplayMatch copies
 * the shown hit into the _currentGema* fields, which FormatSetlist and the remove handler then
 * read. Merges and removals go through Controller.Instance, after which the item is invalidated
 * and DisplayMatch redraws the candidate's state.
 */
using CheckGemaStatementsLib;
using CheckGemaStatementsLib.Models;
using GalsaLin.Events;
using GalsaLin.Extensions;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CheckGemaStatements.Views
{
    public partial class ChosePossibleMatches : UserControl
    {
        /// <summary>
        /// Set by Init and read with the null-forgiving operator everywhere else, so every other
        /// member assumes Init has already run.
        /// </summary>
        private CheckGemaNaResultItem? _checkerResultItem = null;
        /// <summary>
        /// Index into PossibleHits of the candidate on screen; Prev and Next keep it between 0 and
        /// Count - 1, and Init resets it to 0.
        /// </summary>
        private int _currentMatchIndex = 0;
        /// <summary>
        /// These three fields hold the parts of the hit at _currentMatchIndex; DisplayMatch
        /// refreshes them, and FormatSetlist and the remove handler use them. They keep their old
        /// values when the hit list is empty.
        /// </summary>
        private LivePerformance _currentGemaPerformance = null;
        private LiveMusicEvent _currentGemaEvent = null;
        private Artist _currentGemaArtist = null;
        /// <summary>
        /// Decides which works count as administered, both for setlist ordering and for the
        /// SetlistComparer in FormatSetlist.
        /// </summary>
        private CheckerSourceData _checkerSourceData = null;


        public ChosePossibleMatches()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Raised with the hit currently shown when the choose button is clicked.
        /// </summary>
        public event EventHandler<GalsaLin.Events.EventArgs<PossibleHit>> SelectedMatch;
        public event EventHandler NoMatch;
        public event EventHandler BackToArtistDisplay;



        /// <summary>
        /// Fills the reported (left) side once, then shows the first candidate. Any missing value
        /// marked with '!' (event, begin, performance, venue, address, setlist) throws a
        /// NullReferenceException here.
        /// </summary>
        public void Init(CheckGemaNaResultItem item, CheckerSourceData checkerSourceData)
        {
            _checkerResultItem = item;
            _checkerSourceData = checkerSourceData;

            TextBox_Reported_Date.Text = item.ReportedEvent!.Begin!.OriginalValue;
            TextBox_Reported_StartTime.Text = item.ReportedPerformance!.StartTime!.SaveSubString(0, 5);
            TextBox_Reported_Event.Text = item.ReportedEvent!.Display;
            // The same "unknown" fallback is used on the match side, so two missing artists
            // compare as equal and are not marked as different.
            TextBox_Reported_Artist.Text = item.ReportedArtist?.Display ?? "unknown";
            TextBox_Reported_VenueName.Text = item.ReportedEvent.Venue!.Display;
            TextBox_Reported_VenuePostalcode.Text = item.ReportedEvent!.Venue!.Address!.Postalcode!;
            TextBox_Reported_VenueCity.Text = item.ReportedEvent!.Venue!.Address!.City!;
            TextBox_Reported_Organiser.Text = item.ReportedEvent?.Organiser?.NameDisplay!;
            // This administered-works count is later compared as text with the match's equal-works
            // count to colour the works fields.
            TextBox_Reported_Works.Text = item.SetlistCompared.AdministeredWorksCount.ToString();
            DisplaySetlist(StackPanel_Setlist, item.ReportedPerformance!.Setlist!.Works);
            TextBlock_OptionsCount.Text = _checkerResultItem.PossibleHits.Count.ToString();
            // Resetting the index means a repeated Init starts again at the first candidate.
            _currentMatchIndex = 0;
            DisplayMatch();
        }


        /// <summary>
        /// Redraws the right side for the hit at _currentMatchIndex. It picks one of three states
        /// (already the current match, already merged into it, or a plain candidate), then fills
        /// the fields and colours each one by whether it agrees with the reported value.
        /// </summary>
        private void DisplayMatch()
        {
            // With no candidates, only the label and buttons are changed and the match-side fields
            // keep whatever they showed before.
            if(_checkerResultItem!.PossibleHits.Count == 0)
            {
                TextBlock_MatchingConfidence.Text = "NO FITTING GEMA EVENT";
                TextBlock_MatchingConfidence_Percent.Visibility = Visibility.Hidden;
                StackPanel_MatchingConfidence.Visibility = Visibility.Hidden;

                Button_AddToCurrentMatch.IsEnabled = false;
                Button_Chose.IsEnabled = false;

                return;
            }
            _currentGemaEvent = _checkerResultItem.PossibleHits[_currentMatchIndex].GemaEvent;
            _currentGemaPerformance = _checkerResultItem.PossibleHits[_currentMatchIndex].GemaPerformance;
            _currentGemaArtist = _checkerResultItem.PossibleHits[_currentMatchIndex].GemaArtist;
            TextBlock_MatchingConfidence.Text = _checkerResultItem.PossibleHits[_currentMatchIndex].Similarity.MatchingConfidence.ToString();
            TextBlock_Label_Reported_Concert.Text = "Reported Concert";
            // Reference equality: the candidate is the very performance object already matched to
            // this item, so choosing or adding it again is disabled.
            if (object.ReferenceEquals(_checkerResultItem!.GemaPerformance, _currentGemaPerformance))
            {
                TextBlock_Label_Gema_Concert.Text = "Currently matched GEMA concert";
                Rectangle_ThisIsTheCurrentMatch.Visibility = Visibility.Visible;
                Rectangle_ThisIsMerged.Visibility = Visibility.Hidden;
                Button_Chose.IsEnabled = false;
                Button_AddToCurrentMatch.IsEnabled = false;
                Button_AddToCurrentMatch.Visibility = Visibility.Visible;
                Button_RemoveFromCurrentMatch.Visibility = Visibility.Hidden;
            }
            else
            {
                // The key identifies the candidate concert. IsConcertMappingSource being true
                // means it is already merged into a match, so only removal is offered.
                var concertMappingKey = ConcertMappingKey.Create(_currentGemaEvent, _currentGemaPerformance, _currentGemaArtist);
                if (Controller.Instance.IsConcertMappingSource(concertMappingKey))
                {
                    TextBlock_Label_Gema_Concert.Text = "GEMA concert added to current match";
                    Rectangle_ThisIsTheCurrentMatch.Visibility = Visibility.Hidden;
                    Rectangle_ThisIsMerged.Visibility = Visibility.Visible;
                    Button_Chose.IsEnabled = false;
                    Button_AddToCurrentMatch.Visibility = Visibility.Hidden;
                    Button_RemoveFromCurrentMatch.Visibility = Visibility.Visible;
                }
                else
                {
                    TextBlock_Label_Gema_Concert.Text = "Possible GEMA concert Match";
                    Rectangle_ThisIsTheCurrentMatch.Visibility = Visibility.Hidden;
                    Rectangle_ThisIsMerged.Visibility = Visibility.Hidden;
                    Button_Chose.IsEnabled = true;
                    Button_AddToCurrentMatch.Visibility = Visibility.Visible;
                    Button_RemoveFromCurrentMatch.Visibility = Visibility.Hidden;
                    // Adding needs an existing match to merge into, so the button is enabled only
                    // when the item already has a GEMA performance.
                    if (_checkerResultItem.GemaPerformance != null)
                        Button_AddToCurrentMatch.IsEnabled = true;
                    else
                        Button_AddToCurrentMatch.IsEnabled = false;
                }
            }
            // Shows the begin value, followed by " - " and the end value only when the end is
            // valid.
            TextBox_Match_Date.Text = _currentGemaEvent.Begin!.OriginalValue + (_currentGemaEvent.End!.Valid ? " - " + _currentGemaEvent.End!.OriginalValue : "");
            TextBox_Match_StartTime.Text = _currentGemaPerformance!.StartTime;
            TextBox_Match_Artist.Text = _currentGemaArtist?.Display ?? "unknown";
            TextBox_Match_VenueName.Text = _currentGemaEvent.Venue!.Display;
            TextBox_Match_VenuePostalCode.Text = _currentGemaEvent!.Venue!.Address!.Postalcode!;
            TextBox_Match_VenueCity.Text = _currentGemaEvent!.Venue!.Address!.City!;
            TextBox_Match_Organiser.Text = _currentGemaEvent.Organiser?.NameDisplay;
            
            TextBox_Match_Works.Text = CompareHelper.GetEqualWorksCount(_checkerResultItem.ReportedPerformance!, _currentGemaPerformance!, false).ToString();
            TextBox_Match_Works_Sum.Text = _checkerResultItem.SetlistCompared.AdministeredWorksCount.ToString();

            // Extra works are shown as a suffix. For example, a count of 2 gives " (+2)" and a
            // count of 0 gives an empty text.
            int excessWorksCount = CompareHelper.GetExcessWorksCount(_checkerResultItem.ReportedPerformance!, _currentGemaPerformance!);
            if (excessWorksCount > 0)
                TextBox_Excess_Works.Text = " (+" + excessWorksCount.ToString() + ")";
            else
                TextBox_Excess_Works.Text = string.Empty;

            DisplaySetlist(StackPanel_Match_Setlist, _currentGemaPerformance!.Setlist!.Works);
            FormatSetlist();

            // Both brushes come from the first merged resource dictionary. color_CC marks a field
            // that agrees with the report and color_00 marks one that differs.
            var color_CC = this.Resources.MergedDictionaries[0]["SolidColorBrush_GreyCC"] as SolidColorBrush;
            var color_00 = this.Resources.MergedDictionaries[0]["SolidColorBrush_Grey00"] as SolidColorBrush;
            // The date counts as agreeing unless the similarity flags it as one day off.
            if (!_checkerResultItem.PossibleHits[_currentMatchIndex].Similarity.OneDayOff)
                TextBox_Match_Date.Foreground = color_CC;
            else
                TextBox_Match_Date.Foreground = color_00;

            // Start time, artist and postal code are compared ordinally ignoring case. Venue name,
            // city and organiser are compared with current-culture rules ignoring case.
            if (TextBox_Reported_StartTime.Text.Equals(TextBox_Match_StartTime.Text, StringComparison.OrdinalIgnoreCase))
                TextBox_Match_StartTime.Foreground = color_CC;
            else
                TextBox_Match_StartTime.Foreground = color_00;

            if (TextBox_Reported_Artist.Text.Equals(TextBox_Match_Artist.Text, StringComparison.OrdinalIgnoreCase))
                TextBox_Match_Artist.Foreground = color_CC;
            else
                TextBox_Match_Artist.Foreground = color_00;

            if (TextBox_Reported_VenueName.Text.Equals(TextBox_Match_VenueName.Text, StringComparison.CurrentCultureIgnoreCase))
                TextBox_Match_VenueName.Foreground = color_CC;
            else
                TextBox_Match_VenueName.Foreground = color_00;

            if (TextBox_Reported_VenuePostalcode.Text.Equals(TextBox_Match_VenuePostalCode.Text, StringComparison.OrdinalIgnoreCase))
                TextBox_Match_VenuePostalCode.Foreground = color_CC;
            else
                TextBox_Match_VenuePostalCode.Foreground = color_00;

            if (TextBox_Reported_VenueCity.Text.Equals(TextBox_Match_VenueCity.Text, StringComparison.CurrentCultureIgnoreCase))
                TextBox_Match_VenueCity.Foreground = color_CC;
            else
                TextBox_Match_VenueCity.Foreground = color_00;

            if (TextBox_Reported_Organiser.Text.Equals(TextBox_Match_Organiser.Text, StringComparison.CurrentCultureIgnoreCase))
                TextBox_Match_Organiser.Foreground = color_CC;
            else
                TextBox_Match_Organiser.Foreground = color_00;

            // The values are compared as text. For example, "5" reported and "5" equal means every
            // administered reported work was found, and all three works fields get color_CC.
            if (TextBox_Reported_Works.Text.Equals(TextBox_Match_Works.Text, StringComparison.CurrentCultureIgnoreCase))
            {
                TextBox_Match_Works.Foreground = color_CC;
                TextBox_Match_Works_Splitter.Foreground = color_CC;
                TextBox_Match_Works_Sum.Foreground = color_CC;
            }
            else
            {
                TextBox_Match_Works.Foreground = color_00;
                TextBox_Match_Works_Splitter.Foreground = color_00;
                TextBox_Match_Works_Sum.Foreground = color_00;
            }
        }


        /// <summary>
        /// Must run after DisplaySetlist has rebuilt both panels, because it walks their TextBoxes
        /// and uses each Tag to find the Work. Reported works not accounted for become bold, and
        /// accounted works on the match side get color_CC.
        /// </summary>
        private void FormatSetlist()
        {
            var comparer = new SetlistComparer(_checkerResultItem!.ReportedPerformance!.Setlist!.Works, _currentGemaPerformance!.Setlist!.Works, _checkerSourceData!);
            List<Work> reportedWorksAccounted = comparer.ReportedWorksAccounted.ToList();
            List<Work> accountedWorksReported = comparer.AccountedWorksReported.ToList();

            // Only direct TextBox children are visited. The unadministered works wrapped in
            // horizontal panels with an info button are nested one level deeper and are left as
            // they are.
            foreach (UIElement child in StackPanel_Setlist.Children)
            {
                if (child is TextBox textBox)
                {
                    var work = textBox.Tag as Work;
                    if (work != null)
                    {
                        if (reportedWorksAccounted.Contains(work))
                        {
                            textBox.FontWeight = FontWeights.Normal;
                            // Removing the work after a hit makes duplicates count once each. If a
                            // work appears twice in the setlist but once in the accounted list,
                            // the first box is normal and the second is bold.
                            reportedWorksAccounted.Remove(work);
                        }
                        else
                            textBox.FontWeight = FontWeights.Bold;
                    }
                }
            }

            foreach (UIElement child in StackPanel_Match_Setlist.Children)
            {
                if (child is TextBox textBox)
                {
                    var work = textBox.Tag as Work;
                    if (work != null)
                    {
                        if (accountedWorksReported.Contains(work))
                        {
                            textBox.Foreground = this.Resources.MergedDictionaries[0]["SolidColorBrush_GreyCC"] as SolidColorBrush;
                            // Same one-for-one consumption as above, so a repeated work is greyed
                            // only as often as it was accounted.
                            accountedWorksReported.Remove(work);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Rebuilds a setlist panel with administered works first, then unadministered ones, each
        /// group sorted by NameDisplay. Numbering runs on across both groups, so 3 administered and
        /// 2 unadministered works are numbered 1 to 3, then 4 and 5.
        /// </summary>
        private void DisplaySetlist(StackPanel stackPanel, IEnumerable<Work> works)
        {
            stackPanel.Children.Clear();
            List<Work> administered = new List<Work>();
            List<Work> unAdministered = new List<Work>();
            foreach (var item in works)
                if (CompareHelper.IsAdministeredWork(item, _checkerSourceData!))
                    administered.Add(item);
                else
                    unAdministered.Add(item);

            var orderedAdmin = administered.OrderBy(x => x.NameDisplay);
            var orderedUnAdmin = unAdministered.OrderBy(x => x.NameDisplay);
            int count = 0;
            foreach (var item in orderedAdmin)
            {
                TextBox uiElement = GetWorkUIElement(item, ++count);
                stackPanel.Children.Add(uiElement);
            }

            // The panel is chosen by its XAML name, so only the reported setlist gets an info
            // button beside each unadministered work.
            if (stackPanel.Name.Equals("StackPanel_Setlist"))
                foreach (var item in orderedUnAdmin)
                {
                    TextBox uiElement = GetWorkUIElement(item, ++count);
                    StackPanel panel = new StackPanel();
                    panel.Orientation = Orientation.Horizontal;
                    panel.Children.Add(uiElement);
                    panel.Children.Add(GetInfoButton(item));
                    stackPanel.Children.Add(panel);
                }
            else
                foreach (var item in orderedUnAdmin)
                {
                    TextBox uiElement = GetWorkUIElement(item, ++count);
                    stackPanel.Children.Add(uiElement);
                }
        }


        /// <summary>
        /// Builds a small 15 by 15 rounded badge showing "i". Its tooltip explains why the work is
        /// not administered.
        /// </summary>
        private Border GetInfoButton(Work work)
        {
            Border border = new Border();
            border.Height = 15;
            border.Width = 15;
            border.CornerRadius = new CornerRadius(8);
            border.Background = this.Resources.MergedDictionaries[0]["SolidColorBrush_Grey66"] as SolidColorBrush;
            border.Margin = new Thickness(5, 0, 0, 0);

            ToolTip toolTip = new ToolTip();

            // The tooltip text depends on whether the GEMA registration lists any publisher share.
            if (WorkHasNoPublisher(work))
                toolTip.Content = "This work is not administered by a Publishers";
            else
                toolTip.Content = "This work is not administered by one of the configured Publishers, therefore not appearing in the GEMA statement";

            border.ToolTip = toolTip;

            TextBlock textBlock = new TextBlock();
            textBlock.Text = "i";
            textBlock.HorizontalAlignment = HorizontalAlignment.Center;
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            textBlock.Margin = new Thickness(0, -1, 0, 0);
            border.Child = textBlock;

            return border;
        }


        /// <summary>
        /// Looks only at the first registration whose society names contain "GEMA", ignoring case.
        /// It returns true when there is no such registration or it has no shares, and false as
        /// soon as any share is an OwnershipSharePublisher.
        /// </summary>
        private bool WorkHasNoPublisher(Work work)
        {
            var gemaWorkRegistration = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety!.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
            if (gemaWorkRegistration?.OwnershipShares is null)
                return true;

            foreach (var item in gemaWorkRegistration.OwnershipShares)
                if (item is OwnershipSharePublisher)
                    return false;

            return true;
        }


        /// <summary>
        /// Builds a read-only, borderless TextBox whose Tag holds the work, which is how
        /// FormatSetlist maps boxes back to works. The text looks like "2. Name | Society: number,
        /// Society: number".
        /// </summary>
        private TextBox GetWorkUIElement(Work work, int count)
        {
            TextBox textBox = new TextBox();
            textBox.Margin = new Thickness(0, 2, 0, 2);
            textBox.Text = count.ToString() + ". " + work.NameDisplay;
            textBox.Tag = work;
            textBox.Background = null;
            textBox.BorderThickness = new Thickness(0);
            textBox.IsReadOnly = true;
            if (work.WorkRegisteredWithSocieties.Count > 0)
            {
                textBox.Text += " | ";
                foreach (var registration in work.WorkRegisteredWithSocieties)
                {
                    textBox.Text += registration.CopyrightCollectingSociety!.Display + ": " + registration.SocietyWorkNumber + ", ";
                }
                // Cuts off the trailing ", " left after the last registration.
                textBox.Text = textBox.Text.Substring(0, textBox.Text.Length - 2);
            }

            return textBox;
        }


        /// <summary>
        /// The button is only enabled for a plain candidate, which is never the current match or an
        /// already merged concert.
        /// </summary>
        private void Button_Chose_Click(object sender, RoutedEventArgs e)
        {
            SelectedMatch?.Invoke(this, new EventArgs<PossibleHit>(_checkerResultItem!.PossibleHits[_currentMatchIndex]));
        }


        private void Button_NoMatch_Click(object sender, RoutedEventArgs e)
        {
            if (NoMatch != null)
                NoMatch.Invoke(this, new EventArgs());
        }


        /// <summary>
        /// The position label is updated only when the index actually moves, so nothing changes at
        /// the first entry.
        /// </summary>
        private void Button_Prev_Click(object sender, RoutedEventArgs e)
        {
            if(_currentMatchIndex > 0)
            {
                _currentMatchIndex--;
                DisplayMatch();
                TextBlock_CurrentSelectionNumber.Text = (_currentMatchIndex + 1).ToString();
            }
        }


        /// <summary>
        /// Stops at the last candidate. With an empty list, Count - 1 is -1 and the condition is
        /// false.
        /// </summary>
        private void Button_Next_Click(object sender, RoutedEventArgs e)
        {
            if (_currentMatchIndex < _checkerResultItem!.PossibleHits.Count - 1)
            {
                _currentMatchIndex++;
                DisplayMatch();
                TextBlock_CurrentSelectionNumber.Text = (_currentMatchIndex + 1).ToString();
            }
        }


        /// <summary>
        /// Opens a ConcertMerger overlay with the current match first and the shown candidate
        /// second. The outcome arrives through the Merge or Cancel handler.
        /// </summary>
        private void Button_AddToCurrentMatch_Click(object sender, RoutedEventArgs e)
        {
            if (_checkerResultItem!.GemaEvent == null)
            {
                MessageBox.Show("No GEMA concert is currently matched.");
                return;
            }

            // Events are compared by reference, so only the very same event object is refused.
            if (object.ReferenceEquals(_currentGemaEvent, _checkerResultItem.GemaEvent))
            {
                MessageBox.Show("The current GEMA concert is the matched concert. Cannot add concert to itself.");
                return;
            }

            var merger = new ConcertMerger();
            merger.Init(_checkerResultItem.GemaEvent, _checkerResultItem.GemaPerformance!, _checkerResultItem.GemaArtist,
                _checkerResultItem.PossibleHits[_currentMatchIndex].GemaEvent,
                _checkerResultItem.PossibleHits[_currentMatchIndex].GemaPerformance!,
                _checkerResultItem.PossibleHits[_currentMatchIndex].GemaArtist);
            merger.Cancel += MergerCancelHandler;
            merger.Merge += MergerMergeHandler;

            Border_Merger.Child = merger;
            Border_Merger.Visibility = Visibility.Visible;
        }


        /// <summary>
        /// Applies the merge, invalidates the item and redraws, so the candidate now shows its
        /// merged state. Both handlers are then detached and the overlay is closed.
        /// </summary>
        private void MergerMergeHandler(object? sender, EventArgs<ConcertMergeItem> e)
        {
            Controller.Instance.MergeConcerts(e.theArgument, true);
            _checkerResultItem!.Invalidate();
            DisplayMatch();
            var merger = sender as ConcertMerger;
            merger!.Cancel -= MergerCancelHandler;
            merger!.Merge -= MergerMergeHandler;

            Border_Merger.Child = null;
            Border_Merger.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Closes the overlay without merging and detaches both handlers, as the merge path does.
        /// </summary>
        private void MergerCancelHandler(object? sender, EventArgs e)
        {
            var merger = sender as ConcertMerger;
            merger!.Cancel -= MergerCancelHandler;
            merger!.Merge -= MergerMergeHandler;

            Border_Merger.Child = null;
            Border_Merger.Visibility = Visibility.Hidden;
        }


        private void Button_Back2Artistview_Click(object sender, RoutedEventArgs e)
        {
            BackToArtistDisplay?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Builds keys for the shown candidate and for the item's current match and asks the
        /// controller to undo the merge between them. It then invalidates the item and redraws the
        /// candidate's state.
        /// </summary>
        private void Button_RemoveFromCurrentMatch_Click(object sender, RoutedEventArgs e)
        {
            var keyToRemove = ConcertMappingKey.Create(_currentGemaEvent, _currentGemaPerformance, _currentGemaArtist);
            var keyOfMainItem = ConcertMappingKey.Create(_checkerResultItem.GemaEvent, _checkerResultItem.GemaPerformance, _checkerResultItem.GemaArtist);
             
            Controller.Instance.RemoveConcertMerges(keyToRemove, keyOfMainItem);
            _checkerResultItem.Invalidate();
            DisplayMatch();
        }
    }
}
