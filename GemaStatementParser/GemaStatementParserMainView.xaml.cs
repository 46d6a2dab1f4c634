/*
 * A WPF control that hosts the parser UI. A header of clickable borders switches the main area
 * between the item overview, the parsed-data view and the log view, and detail text blocks on the
 * header show counts. It subscribes to the Controller singleton's events, so file reads, progress
 * and parse completion update the busy indicator and counters, and parse completion can switch
 * views on its own. The overview control's Parse and RemoveItem events are passed on to the
 * Controller.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GalsaLin;
using GalsaLin.Events;
using GalsaLin.Logging;
using GalsaLin.WPF;
using BelnoLin.Classes;
using GemaStatementParser.Views;
using GemaStatementParser.General;
using BelnoLin.Classes.SocietySpecific;

namespace GemaStatementParser
{
    /// <summary>
    /// Interaction logic for GemaStatementParserMainView.xaml
    /// </summary>
    public partial class GemaStatementParserMainView : UserControl
    {
        private GemaStatementParserOverview _overview;
        private ResultOverview _result;
        private LogView _logView;

        public GemaStatementParserMainView()
        {
            InitializeComponent();

            TextBlock_ViewImportLog_Details.Text = "";
            TextBlock_ViewParserStatus_Details.Text = "";
            TextBlock_ViewData_Details.Text = "";

            // The singleton keeps these handlers, so every view constructed receives every
            // Controller event.
            Controller.Instance.Progress += new EventHandler<ProgressChangedEventArgs>(ProgressHandler);
            Controller.Instance.ParserFinished += new EventHandler<EventArgs<Boolean>>(ParserFinishedHandler);
            Controller.Instance.FileReadFinished += new EventHandler(FileReadFinishedHandler);
            _overview = new GemaStatementParserOverview();
            _overview.Parse += new EventHandler(ParseHandler);
            _overview.RemoveItem += new EventHandler<EventArgs<SocietyStatementParserItem>>(RemoveItemHandler);

            _result = new ResultOverview();
            _logView = new LogView();
            // The log view is initialised again on each click of the log header, so it picks up
            // entries added since.
            _logView.Init(Controller.Instance.ParserLog);

            // The view starts on the parser status tab.
            DisplayParserStatus();
        }
        
        private void UpdateLogCountDisplay()
        {
            // Produces text such as "3 Info | 1 Warning | 0 Error" from the shared log.
            TextBlock_ViewImportLog_Details.Text = Controller.Instance.ParserLog.CountByType(EnumLogLevel.Info) +" Info | " + Controller.Instance.ParserLog.CountByType(EnumLogLevel.Warning) + " Warning | " + Controller.Instance.ParserLog.CountByType(EnumLogLevel.Error) + " Error"; 
        
            Int32 parsed = 0;
            Int32 unparsed = 0;
            foreach (SocietyStatementParserItem item in Controller.Instance.ParserItems)
                if (item.ResultSet == null || item.ResultSet.CountAll == 0) unparsed++; else parsed++;
            TextBlock_ViewParserStatus_Details.Text = unparsed.ToString() + " unparsed | " + parsed.ToString() + " parsed";
        }

        private void UpdateDataCountDisplay()
        {
            // Counts individual works, not result objects: for GemaNaU it sums works over each
            // event's performances, for GemaEaU over beneficiaries, and for GemaEaAusland over
            // each licencee's licencors.
            Int32 statementsParsed = 0;

            foreach (SocietyStatementParserItem item in Controller.Instance.ParserItems)
            {
                if (item.ResultSet == null)
                    continue;
                // For example, one GemaNaU with two events, each having one performance with 3 and
                // 4 works, adds 7.
                foreach (GemaNaU nau in item.ResultSet.Get<GemaNaU>())
                    foreach (GemaNaEventU c in nau.Events)
                        foreach (GemaNaPerformanceU p in c.Performances)
                            statementsParsed += p.Works.Count;
                foreach (GemaEaU ea in item.ResultSet.Get<GemaEaU>())
                    foreach (GemaEaUBeneficiary b in ea.Beneficiaries)
                        statementsParsed += b.Works.Count;
                foreach (GemaEaAusland au in item.ResultSet.Get<GemaEaAusland>())
                    foreach (GemaEaAuslandLicencee l in au.Licencees)
                        foreach (GemaEaAuslandLicencor rh in l.Licencors)
                            statementsParsed += rh.Works.Count;

            }

            TextBlock_ViewData_Details.Text = statementsParsed.ToString() + " statements";
        }

        private void Border_ViewImportLog_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _logView.Init(Controller.Instance.ParserLog);
            DisplayLog();
        }

        private void Border_ViewParserStatus_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayParserStatus();
        }

        private void Border_ViewParserData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DisplayData();
        }

        private void DisplayParserStatus()
        {
            DisplayActiveHeader(Border_ViewParserStatus);
            ContentControl_Main.Content = _overview;
        }
        private void DisplayLog()
        {
            DisplayActiveHeader(Border_ViewImportLog);
            ContentControl_Main.Content = _logView;
        }

        private void DisplayData()
        {
            DisplayActiveHeader(Border_ViewParsedData);

            // Initialised again on every display so it reflects the current item list.
            _result.Init(Controller.Instance.ParserItems);

            ContentControl_Main.Content = _result;
        }

        private void DisplayActiveHeader(System.Windows.Controls.Border activeHeader)
        {
            // Only the active border is shaded grey; every other border found under Grid_Header is
            // reset to white.
            foreach (System.Windows.Controls.Border border in WpfHelper.FindVisualChildren<Border>(Grid_Header))
            {
                if (border.Equals(activeHeader))
                {
                    border.SetValue(BackgroundProperty, new SolidColorBrush(Color.FromArgb(255, 230, 230, 230)));
                }
                else
                {
                    border.SetValue(BackgroundProperty, new SolidColorBrush(Colors.White));
                }
            }
        }

        private void FileReadFinishedHandler(object sender, System.EventArgs e)
        {
            // The overview is rebuilt after every read, because new items may have been added.
            _overview.Init(Controller.Instance.ParserItems);
            DisplayParserStatus();
            HideProgress();
            UpdateLogCountDisplay();
        }

        private void RemoveItemHandler(object sender, EventArgs<SocietyStatementParserItem> e)
        {
            Controller.Instance.RemoveParserItem(e.theArgument);
            // Only the data count is refreshed here; RemoveParserItem raises ParserFinished, whose
            // handler below updates all counters and may switch views.
            UpdateDataCountDisplay();
        }

        private void ParseHandler(object sender, EventArgs e)
        {
            // The busy indicator is shown before the call; on the synchronous path ParserFinished
            // arrives inside Parse and hides it again.
            ShowProgress(0, "Start parsing all files");
            Controller.Instance.Parse();
        }

        private void ParserFinishedHandler(object sender, EventArgs e)
        {
            //Update counters and UI
            UpdateLogCountDisplay();
            UpdateDataCountDisplay();
            _overview.UpdateStatus();
            HideProgress();

            //Automatically switch view, if finished
            if (!TextBlock_ViewData_Details.Text.StartsWith("0"))
                DisplayData();
            else if(Controller.Instance.ParserLog.CountByType(EnumLogLevel.Warning) > 0 || Controller.Instance.ParserLog.CountByType(EnumLogLevel.Error) > 0)
                DisplayLog();
        }

        private void ProgressHandler(object sender, ProgressChangedEventArgs e)
        {
            // UserState is null for percentage-only reports, so ShowProgress then shows the
            // number.
            ShowProgress(e.ProgressPercentage, e.UserState?.ToString());
        }

        private void ShowProgress(int percentage, string message)
        {
            Border_BusyIndicator.Visibility = Visibility.Visible;

            // A report carries either a message or a percentage: a message leaves the percentage
            // text unchanged, and a percentage leaves the message unchanged.
            if (String.IsNullOrWhiteSpace(message))
                TextBlock_BusyPercent.Text = percentage.ToString();
            else
                TextBlock_BusyText.Text = message;
        }

        private void HideProgress()
        {
            Border_BusyIndicator.Visibility = Visibility.Collapsed;
        }

        private void Border_Export_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
