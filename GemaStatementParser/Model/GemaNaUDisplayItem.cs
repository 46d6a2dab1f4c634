/*
 * Builds one display row per performance at an event from a GemaNaU report, the event and the
 * performance. All values are computed once in the constructor. The works are expanded by their
 * count into a text block and a list. The city is cut from the combined postcode-and-city text. A
 * multi-line report detail is assembled from the report name and header fields.
 */
using GalsaLin.Extensions;
using BelnoLin.Classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GemaStatementParser.Model
{
    public class GemaNaUDisplayItem
    {
        public DateTime EventDate { get; private set; }
        public DateTime? Until { get; private set; }
        public int Segment { get; private set; }
        public string Location { get; private set; }
        public string Artist { get; private set; }
        public string Bandleader { get; private set; }
        public string BandleaderDisplay { get => string.IsNullOrWhiteSpace(Bandleader) ? "[empty]" : Bandleader; }
        public string Starttime { get; private set; }
        public int WorkCount { get; private set; }
        public string Works { get; private set; }
        public string Report { get; private set; }
        public string ReportDetail { get; private set; }
        public string Venue { get; private set; }
        public string PostalcodeAndCity { get; private set; }
        public string Filename { get; private set; }
        public List<string> WorksList { get; private set; }
        public string City { get; private set; }

        /// <summary>
        /// The event's Begin must hold a date and PostalcodeAndCity must not be null, because both
        /// are read directly; a missing End becomes null and a missing Segment becomes 0.
        /// </summary>
        internal GemaNaUDisplayItem(GemaNaU gemaNaU, GemaNaEventU naEventU, GemaNaPerformanceU naPerformanceU, string filename)
        {
            EventDate = naEventU.Begin.Value.Value;
            Until = naEventU.End?.Value;
            Segment = naEventU.Segment.GetValueOrDefault();
            Location = $"{naEventU.NameOfVenue}, {naEventU.PostalcodeAndCity}";
            Venue = naEventU.NameOfVenue;
            PostalcodeAndCity = naEventU.PostalcodeAndCity;
            Artist = naPerformanceU.NameOfBand;
            Bandleader = naPerformanceU.NameOfBandleader;
            Starttime = naPerformanceU.StartTime;
            WorkCount = GetNAWorksCount(naPerformanceU.Works);

            StringBuilder sb = new StringBuilder();
            WorksList = new List<string>();
            // A work with Count 3 adds three identical text lines and three WorksList entries, so
            // each work appears once per unit of its Count.
            foreach(var work in naPerformanceU.Works)
            {
                for(int workcount = 0; workcount < work.Count; workcount++)
                {
                    var workString = $"{work.WorkNumber}-{work.WorkVersionNumber:000} | {work.WorkTitle}";
                    sb.AppendLine($"{workString} | {work.NameOfComposer}");
                    WorksList.Add(workString);
                }
            }

            Works = sb.ToString().Shorten(2);

            // The city is the text after the first space, e.g. "80331 München" gives "München";
            // with no space, or with the only space at the end, the whole text is kept.
            int cityPos = naEventU.PostalcodeAndCity.IndexOf(" ");
            if (cityPos >= 0 && cityPos < naEventU.PostalcodeAndCity.Length - 1)
                City = naEventU.PostalcodeAndCity.Substring(cityPos + 1);
            else
                City = naEventU.PostalcodeAndCity;

            Report = gemaNaU.ReportName;
            Filename = filename;

            var sb2 = new StringBuilder();
            sb2.Append("Year: ");
            // The year comes from the second space-separated word of the report name, e.g. "NA
            // 2021" gives 2021, and a non-numeric word gives "[unknown]". With a single word, no
            // line break follows "Year: ", so the Section entry continues on that line.
            var reportNameParts = gemaNaU.ReportName.Split(" ".ToCharArray());
            if(reportNameParts.Length > 1)
            {
                if (int.TryParse(reportNameParts[1], out var tmp))
                    sb2.AppendLine(tmp.ToString());
                else
                    sb2.AppendLine("[unknown]");
            }

            sb2.AppendLine("Section: " + gemaNaU.Section);
            sb2.AppendLine("Beneficary: " + gemaNaU.Hkto + " | " + gemaNaU.HktoName);
            sb2.AppendLine("File: " + filename);

            ReportDetail = sb2.ToString();
        }

        /// <summary>
        /// Sums Count over all works, converting each to int; an empty list gives 0.
        /// </summary>
        private int GetNAWorksCount(List<GemaNaWork> works)
        {
            int count = 0;
            foreach (var work in works)
                count += Convert.ToInt32(work.Count);
            return count;
        }
    }
}
