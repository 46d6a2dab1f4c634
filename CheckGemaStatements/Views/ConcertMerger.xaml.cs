/*
 * Lets a user compare two concerts, a target and a source, side by side and pick which side's
 * date, artist, venue and organiser a merge keeps. Init must run first: it stores the six model
 * objects and fills four TextBlock pairs and two setlists. After that the border colors hold all
 * of the selection state: LightGreen or DarkGreen marks a kept value, DarkRed a dropped one and
 * LightGray an empty one. Clicking a DarkRed value swaps the colors of its pair. The Merge button
 * reads the source borders to build a ConcertMergeItem and raises it through the Merge event.
 */
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using GalsaLin.Events;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CheckGemaStatements.Views
{
    /// <summary>
    /// Interaction logic for ConcertMerger.xaml
    /// </summary>
    public partial class ConcertMerger : UserControl
    {
        /// <summary>
        /// Target side of the comparison, set only by Init and read by DisplayData and the Merge
        /// button.
        /// </summary>
        private LiveMusicEvent _targetEvent;
        private LivePerformance _targetPerformance;
        private Artist _targetArtist;

        /// <summary>
        /// Source side of the comparison, set only by Init; its values go into the merge only where
        /// its border is green.
        /// </summary>
        private LiveMusicEvent _sourceEvent;
        private LivePerformance _sourcePerformance;
        private Artist _sourceArtist;

        /// <summary>
        /// Maps each value TextBlock to the one on the other side in the same row, so a click on
        /// either side can find its partner.
        /// </summary>
        private Dictionary<TextBlock, TextBlock> _textBlockAssociation;

        public event EventHandler<EventArgs<ConcertMergeItem>> Merge;
        public event EventHandler Cancel;

        public ConcertMerger()
        {
            InitializeComponent();
            _textBlockAssociation = new Dictionary<TextBlock, TextBlock>();

            // Both directions are registered because the click handler looks up whichever
            // TextBlock was clicked.
            _textBlockAssociation.Add(TextBlock_Target_Date, TextBlock_Source_Date);
            _textBlockAssociation.Add(TextBlock_Target_Artist, TextBlock_Source_Artist);
            _textBlockAssociation.Add(TextBlock_Target_Venue, TextBlock_Source_Venue);
            _textBlockAssociation.Add(TextBlock_Target_Organiser, TextBlock_Source_Organiser);

            _textBlockAssociation.Add(TextBlock_Source_Date, TextBlock_Target_Date);
            _textBlockAssociation.Add(TextBlock_Source_Artist, TextBlock_Target_Artist);
            _textBlockAssociation.Add(TextBlock_Source_Venue, TextBlock_Target_Venue);
            _textBlockAssociation.Add(TextBlock_Source_Organiser, TextBlock_Target_Organiser);
        }

        /// <summary>
        /// All six arguments are dereferenced in DisplayData, so none of them may be null.
        /// </summary>
        public void Init(LiveMusicEvent targetEvent, LivePerformance targetPerformance, Artist targetArtist, LiveMusicEvent sourceEvent, LivePerformance sourcePerformance, Artist sourceArtist)
        {
            this._targetEvent = targetEvent;
            this._targetPerformance = targetPerformance;
            this._targetArtist = targetArtist;
            this._sourceEvent = sourceEvent;
            this._sourcePerformance = sourcePerformance;
            this._sourceArtist = sourceArtist;

            DisplayData();
        }

        private void DisplayData()
        {
            // Date and start time are joined with "|" so that the comparison below sees a
            // difference in either one.
            TextBlock_Target_Date.Text = _targetEvent.Begin.OriginalValue + "|" + _targetPerformance.StartTime;
            TextBlock_Target_Artist.Text = _targetArtist.Display;
            TextBlock_Target_Venue.Text = _targetEvent.Venue?.Display;
            TextBlock_Target_Organiser.Text = _targetEvent.Organiser?.Display;

            TextBlock_Source_Date.Text = _sourceEvent.Begin.OriginalValue + "|" + _sourcePerformance.StartTime;
            TextBlock_Source_Artist.Text = _sourceArtist.Display;
            TextBlock_Source_Venue.Text = _sourceEvent.Venue?.Display;
            TextBlock_Source_Organiser.Text = _sourceEvent.Organiser?.Display;

            // Runs only after all texts are set, because each call compares the finished strings
            // of a row.
            SetBorderColors(TextBlock_Target_Date, TextBlock_Source_Date, Border_Target_Date, Border_Source_Date);
            SetBorderColors(TextBlock_Target_Artist, TextBlock_Source_Artist, Border_Target_Artist, Border_Source_Artist);
            SetBorderColors(TextBlock_Target_Venue, TextBlock_Source_Venue, Border_Target_Venue, Border_Source_Venue);
            SetBorderColors(TextBlock_Target_Organiser, TextBlock_Source_Organiser, Border_Target_Organiser, Border_Source_Organiser);

            // Setlists are listed for reading only and have no influence on the merge selection.
            DisplaySetlist(StackPanel_Setlist_Target, _targetPerformance.Setlist.Works);
            DisplaySetlist(StackPanel_Setlist_Source, _sourcePerformance.Setlist.Works);
        }

        /// <summary>
        /// Sets the starting colors of one row. Equal texts make both sides green, so both count as
        /// kept. If one side is empty, the filled side wins. If both are filled but differ, the
        /// target starts as chosen (DarkGreen) and the source as dropped (DarkRed).
        /// </summary>
        private void SetBorderColors(TextBlock targetTextBlock, TextBlock sourceTextBlock, Border targetBorder, Border sourceBorder)
        {
            if (targetTextBlock.Text.Equals(sourceTextBlock.Text))
            {
                targetBorder.BorderBrush = new SolidColorBrush(Colors.LightGreen);
                sourceBorder.BorderBrush = new SolidColorBrush(Colors.LightGreen);
            }
            else if (string.IsNullOrEmpty(targetTextBlock.Text))
            {
                // Empty target and filled source: the source is marked as kept.
                targetBorder.BorderBrush = new SolidColorBrush(Colors.LightGray);
                sourceBorder.BorderBrush = new SolidColorBrush(Colors.LightGreen);
            }
            else if (string.IsNullOrEmpty(sourceTextBlock.Text))
            {
                // Filled target and empty source: the target is kept and the source border is
                // gray, so the source is not used.
                targetBorder.BorderBrush = new SolidColorBrush(Colors.LightGreen);
                sourceBorder.BorderBrush = new SolidColorBrush(Colors.LightGray);
            }
            else
            {
                // Only this case creates DarkRed, which is the one color the click handler reacts
                // to.
                targetBorder.BorderBrush = new SolidColorBrush(Colors.DarkGreen);
                sourceBorder.BorderBrush = new SolidColorBrush(Colors.DarkRed);
            }
        }

        /// <summary>
        /// Rebuilds the panel from scratch, listing the works by display name and numbering them
        /// from 1 through the pre-increment.
        /// </summary>
        private void DisplaySetlist(StackPanel stackPanel, List<Work> works)
        {
            stackPanel.Children.Clear();
            var worksSorted = works.OrderBy(x => x.NameDisplay);
            int count = 0;
            foreach (var work in worksSorted)
            {
                TextBox textBox = GetWorkUIElement(work, ++count);
                stackPanel.Children.Add(textBox);
            }
        }

        /// <summary>
        /// Builds one line such as "1. Title | A: 123, B: 456". The work is kept in Tag so the
        /// element can be traced back to it.
        /// </summary>
        private TextBox GetWorkUIElement(Work work, int count)
        {
            TextBox textBox = new TextBox();
            textBox.Margin = new Thickness(0, 2, 0, 2);
            textBox.Text = count.ToString() + ". " + work.NameDisplay;
            textBox.Tag = work;

            // No background, no border and read-only, so the box looks like plain text but still
            // lets the text be selected.
            textBox.Background = null;
            textBox.BorderThickness = new Thickness(0);
            textBox.IsReadOnly = true;

            if (work.WorkRegisteredWithSocieties.Count > 0)
            {
                textBox.Text += " | ";
                foreach (var workSociety in work.WorkRegisteredWithSocieties)
                {
                    textBox.Text += workSociety.CopyrightCollectingSociety.Display + ": " + workSociety.SocietyWorkNumber + ", ";
                }
                // Cuts off the trailing ", " left by the last society entry; this runs only when
                // at least one entry was appended.
                textBox.Text = textBox.Text.Substring(0, textBox.Text.Length - 2);
            }

			return textBox;
        }

        /// <summary>
        /// Both concerts are sent as mapping keys. A source property is listed when its border is
        /// LightGreen or DarkGreen, which includes rows where both sides are equal.
        /// </summary>
        private void Button_Merge_Click(object sender, RoutedEventArgs e)
        {
            ConcertMergeItem concertMergeItem = new ConcertMergeItem();
            concertMergeItem.TargetConcert = ConcertMappingKey.Create(this._targetEvent, this._targetPerformance, this._targetArtist);
            concertMergeItem.SourceConcert = ConcertMappingKey.Create(this._sourceEvent, this._sourcePerformance, this._sourceArtist);

            if (IsBorderSelected(Border_Source_Date))
                concertMergeItem.UsePropertyValuesFromSource.Add(ConcertMergeProperty.Date);
            if (IsBorderSelected(Border_Source_Artist))
                concertMergeItem.UsePropertyValuesFromSource.Add(ConcertMergeProperty.Artist);
            if (IsBorderSelected(Border_Source_Venue))
                concertMergeItem.UsePropertyValuesFromSource.Add(ConcertMergeProperty.Venue);
            if (IsBorderSelected(Border_Source_Organiser))
                concertMergeItem.UsePropertyValuesFromSource.Add(ConcertMergeProperty.Organiser);

            Merge?.Invoke(this, new EventArgs<ConcertMergeItem>(concertMergeItem));
        }

        /// <summary>
        /// Needs SetBorderColors to have run, since the cast assumes a SolidColorBrush.
        /// </summary>
        private bool IsBorderSelected(Border border)
        {
            SolidColorBrush solidColorBrush = border.BorderBrush as SolidColorBrush;
            if (solidColorBrush.Color.Equals(Colors.LightGreen) ||  solidColorBrush.Color.Equals(Colors.DarkGreen))
                return true;
            else 
                return false;
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Cancel?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Only a dropped (DarkRed) value reacts: it becomes DarkGreen and its partner DarkRed.
        /// Clicking a kept, equal or gray value changes nothing.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock textBlock = sender as TextBlock;
            Border border = GalsaLin.WPF.WpfHelper.FindAncestor<Border>(textBlock);
            SolidColorBrush solidColorBrush = border.BorderBrush as SolidColorBrush;
            if (solidColorBrush.Color.Equals(Colors.DarkRed))
            {
                border.BorderBrush = new SolidColorBrush(Colors.DarkGreen);

                // The lookup finds the partner in the other column; this works for either side
                // thanks to the two-way map.
                TextBlock associatedTextBlock = _textBlockAssociation[textBlock];
                Border associatedBorder = GalsaLin.WPF.WpfHelper.FindAncestor<Border>(associatedTextBlock);
                associatedBorder.BorderBrush = new SolidColorBrush(Colors.DarkRed);
            }
        }
    }
}
