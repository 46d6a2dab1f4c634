/*
 * Lists the distinct setlists an artist has performed. Each setlist is shown once, as a header
 * line followed by a list box with one line per work, giving the work's society registrations and
 * its name. All content is built in code from the Artist passed to the constructor, and a null
 * artist leaves the panel empty.
 */
using BelnoLin.Classes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ConcertlistImporterDefaultGUI.Views
{
    /// <summary>
    /// Interaction logic for DisplaySetlists.xaml
    /// </summary>
    internal partial class DisplaySetlists : UserControl
    {
        internal DisplaySetlists(Artist artist)
        {
            InitializeComponent();
            CreateDisplay(artist);
        }

		private void CreateDisplay(Artist artist)
        {
            // check if there is data to show
            if (artist == null) return;

            // Tracks the setlists already rendered. Contains relies on the Setlist type's
            // equality, so two performances sharing a setlist produce only one block.
            HashSet<Setlist> alreadyShownVariations = new HashSet<Setlist>();

            foreach (LivePerformance performance in artist.Performances)
            {
                // don't show duplicate setlists
                if (alreadyShownVariations.Contains(performance.Setlist)) continue;

                alreadyShownVariations.Add(performance.Setlist);

                /* Create decoration */
                Border border = new Border();
                border.BorderBrush = new SolidColorBrush(Color.FromRgb(204, 204, 204));
                border.BorderThickness = new Thickness(0, 0, 0, 1);
                border.Padding = new Thickness(0, 0, 30, 2);
                border.Margin = new Thickness(0, 5, 5, 5);
                border.HorizontalAlignment = HorizontalAlignment.Left;

                /* Create header for each setlist */
                TextBlock setlistVariationTextBlock = new TextBlock();
                setlistVariationTextBlock.Text = performance.Setlist.Display;

                border.Child = setlistVariationTextBlock;
                StackPanel_Main.Children.Add(border);

                /* Create display of the setlist itself -> all works connected to it*/
                ListBox listBox = new ListBox();
                listBox.Padding = new Thickness(0);
                foreach (var work in performance.Setlist.Works)
                {
                    string workString = string.Empty;
                    foreach (var regSociety in work.WorkRegisteredWithSocieties)
                    {
                        // Each registration adds a bracketed "society: number" part followed by a
                        // comma and a space, for example "[A: 12], [B: 7], " for two
                        // registrations.
                        workString = workString + "[" + regSociety.CopyrightCollectingSociety.Display + ": " + regSociety.SocietyWorkNumber + "], ";
                    }

                    // if there is no society number registered
                    if (workString.Length > 1)
                    {
                        // Drops the trailing ", " left by the last registration, giving "[A: 12],
                        // [B: 7]". The string is empty only when the work has no registrations at
                        // all.
                        workString = workString.Substring(0, workString.Length - 2);

                    }
                    else
                    {
                        workString = "[no society number]";
                    }


                    // The finished line reads like "[A: 12] | Work name".
                    workString = workString + " | " + work.NameDisplay;

                    listBox.Items.Add(workString);
                }

                StackPanel_Main.Children.Add(listBox);
            }
        }

	}
}
