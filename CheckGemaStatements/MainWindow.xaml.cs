/*
 * The window hosts whatever step control the singleton Controller hands over and mirrors its
 * events in the status area. Window_Loaded subscribes every handler before calling Init, so any
 * event that Init raises already reaches the window. Afterwards it opens a log window only if Init
 * wrote entries. Every state, configuration or import change re-reads IsNextStepAvailable to
 * enable or disable the next-step button. The step buttons only forward to the controller's
 * navigation methods. On closing, Exit reports into a fresh log, and its entries are shown in a
 * message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GalsaLin.Events;
using GalsaLin.Logging;

namespace CheckGemaStatements
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: shows the step the Controller hands over
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var controller = Controller.Instance;
            controller.DisplayControl += DisplayControlHandler;
            controller.StateChanged += StateChangedHandler;
            controller.ConfigurationUpdated += ConfigurationUpdatedHandler;
            controller.ConcertlistImportDone += ConcertlistImportDoneHandler;
            controller.GemaNaImportDone += GemaNaImportDoneHandler;
            controller.UpdateUserHelpText += UpdateUserHelpTextHandler;
            controller.ReportCheckProgress += ReportCheckProgressHandler;
            controller.CheckFinished += CheckFinishedHandler;

            // A fresh log collects what Init reports; passing false to ShowLogWindow keeps an
            // empty log from opening a window.
            var log = new Log();
            controller.Init(log);
            log.ShowLogWindow(false);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var log = new Log();
            Controller.Instance.Exit(log);
            // Closing is never cancelled here, since e.Cancel is not set, so the message only
            // informs the user after Exit failed somewhere.
            if (log.Count > 0) MessageBox.Show(log.ToString(), "Error saving data");
        }

        private void DisplayControlHandler(object sender, EventArgs<UserControl> e)
        {
            // The controller chooses the view for the current step; the window only places it in
            // its content area.
            ContentControl_Step.Content = e.theArgument;
        }

        private void StateChangedHandler(object sender, EventArgs<State> e)
        {
            UpdateNextStep();
        }

        private void ConfigurationUpdatedHandler(object sender, EventArgs<bool> e)
        {
            UpdateNextStep();
        }

        private void ConcertlistImportDoneHandler(object sender, EventArgs<int> e)
        {
            // e.theArgument carries the number of imported concerts, e.g. 12 shows as "Concerts:
            // 12".
            TextBlock_ConcertlistCount.Text = "Concerts: " + e.theArgument;
            UpdateNextStep();
        }

        private void GemaNaImportDoneHandler(object sender, EventArgs<int> e)
        {
            TextBlock_GemaNaCount.Text = "GEMA performances: " + e.theArgument;
            UpdateNextStep();
        }

        private void UpdateUserHelpTextHandler(object sender, EventArgs<string> e)
        {
            TextBlock_UserHelp.Text = e.theArgument;
        }

        private void ReportCheckProgressHandler(object sender, EventArgs<KeyValuePair<string, int>> e)
        {
            TextBlock_CheckProgress.Text = e.theArgument.Key;
            // The pair holds the progress text as its key and the bar value as its value.
            ProgressBar_Check.Value = e.theArgument.Value;
        }

        private void CheckFinishedHandler(object sender, EventArgs e)
        {
            TextBlock_CheckProgress.Text = "Check finished";
            // The bar is set to 100 whatever value ReportCheckProgress reported last.
            ProgressBar_Check.Value = 100;
        }

        private void UpdateNextStep()
        {
            // Called after every change event, so the button follows the controller's current
            // answer instead of keeping a stale one.
            Button_NextStep.IsEnabled = Controller.Instance.IsNextStepAvailable;
        }

        private void Button_Step1_Click(object sender, RoutedEventArgs e)
        {
            Controller.Instance.NavigationToStep1();
        }

        private void Button_Step2_Click(object sender, RoutedEventArgs e)
        {
            Controller.Instance.NavigationToStep2();
        }

        private void Button_Step3_Click(object sender, RoutedEventArgs e)
        {
            Controller.Instance.NavigationToStep3();
        }

        private void Button_Step4_Click(object sender, RoutedEventArgs e)
        {
            Controller.Instance.NavigationToStep4();
        }

        private void Button_NextStep_Click(object sender, RoutedEventArgs e)
        {
            Controller.Instance.NextStep();
        }
    }
}
