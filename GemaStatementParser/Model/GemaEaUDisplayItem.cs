/*
 * Builds a view row from a GemaEaU statement header and one beneficiary with its works. The
 * constructor formats the header, the beneficiary's accounts and the extra amount once. Work,
 * WorkDetails, Amount and AmountValues are recomputed from the copied Works list on every read,
 * with sums kept per currency. The period is shown by month and year, and the row also carries the
 * segment and an extra amount.
 */
using GalsaLin.Attributes;
using GalsaLin.Extensions;
using BelnoLin.Classes.SocietySpecific;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GemaStatementParser.Model
{
    public class GemaEaUDisplayItem
    {
        public string ReportName { get; private set; }
        public string Period { get; private set; }
        public string Beneficiary { get; private set; }
        public string Work { get => $"{Works.Count:0} Works"; }
        public string Section { get; private set; }
        public string Segment { get; private set; }
        public string Role { get; private set; }
        public string ReportNameDetails { get; private set; }
        public string PeriodDetails { get; private set; }
        public string BeneficiaryDetails { get; private set; }
        public string SegmentDetails { get; private set; }
        public string Filename { get; private set; }
        public DateTime Begin { get; private set; }
        public DateTime End { get; private set; }
        public List<GemaEaUWork> Works { get; private set; }

        /// <summary>
        /// One line per work in list order, e.g. "12345-001 | Title | 1,234.50 EUR", with the
        /// version padded to three digits.
        /// </summary>
        public string WorkDetails
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var work in Works)
                    sb.AppendLine($"{work.WorkNumber}-{work.WorkVersionNumber:000} | {work.WorkTitle} | {work.Amount:#,##0.00} {work.Currency}");

                return sb.ToString().Shorten(distToEnd: 1);
            }
        }

        /// <summary>
        /// Per-currency sums are joined with ", "; the last two characters of the built text are
        /// that trailing separator, which matches the distToEnd of 2.
        /// </summary>
        public string Amount
        {
            get
            {
                var values = AmountValues;
                string value = string.Empty;
                foreach (var key in values.Keys)
                    value += $"{values[key]:#,##0.00} {key}, ";

                return value.Shorten(distToEnd: 2);
            }
        }

        /// <summary>
        /// Recomputed on each read: e.g. two works with EUR 10.00 and EUR 2.50 give one EUR entry
        /// of 12.50. No works give an empty dictionary.
        /// </summary>
        public Dictionary<string, double> AmountValues
        {
            get
            {
                Dictionary<string, double> result = new Dictionary<string, double>();
                foreach (var work in Works)
                {
                    if (!result.Keys.Contains(work.Currency))
                    {
                        result.Add(work.Currency, work.Amount);
                        continue;
                    }

                    result[work.Currency] += work.Amount;
                }

                return result;
            }
        }

        /// <summary>
        /// A missing extra amount was stored as 0 by GetValueOrDefault, so it shows as "0.00"
        /// followed by the currency.
        /// </summary>
        public string OutageExtra { get => $"{OutageExtraValue:#,##0.00} {OutageExtraCurrency}"; }
        public double OutageExtraValue { get; private set; }
        public string OutageExtraCurrency { get; private set; }

        /// <summary>
        /// Period and PeriodDetails read both header dates directly, so both must hold a date; only
        /// the Begin and End properties fall back to DateTime.MinValue and DateTime.MaxValue.
        /// </summary>
        public GemaEaUDisplayItem(GemaEaU gemaEaU, GemaEaUBeneficiary gemaEaUBeneficiary, string filename)
        {
            ReportName = gemaEaU.ReportName;
            ReportNameDetails = $"Source file: [{filename}";
            Period = GetPeriodDisplay(gemaEaU.Begin, gemaEaU.End);
            PeriodDetails = $"{gemaEaU.Begin.Value.Value.ToLongDateString()} - {gemaEaU.End.Value.Value.ToLongDateString()}";
            Begin = gemaEaU.Begin?.Value ?? DateTime.MinValue;
            End = gemaEaU.End?.Value ?? DateTime.MaxValue;
            Beneficiary = gemaEaUBeneficiary.HktoName;
            // The Überkonto label sits on its own line above its number and name, while the
            // Hauptkonto label shares a line with its values.
            BeneficiaryDetails = "Überkonto:" + Environment.NewLine + 
                gemaEaUBeneficiary.Ykto.ToString() + " | " + gemaEaUBeneficiary.YktoName + Environment.NewLine +
                "Hauptkonto: " + gemaEaUBeneficiary.Hkto.ToString() + " | " + gemaEaUBeneficiary.HktoName;
            // A copy of the beneficiary's list, so later changes to that list do not reach this
            // item.
            Works = new List<GemaEaUWork>(gemaEaUBeneficiary.Works);
            // A missing segment shows as "[empty]" rather than as an empty string.
            Segment = gemaEaU.Segment?.ToString() ?? "[empty]";
            Section = gemaEaU.Section.GetDisplay();
            Role = GetRole(gemaEaUBeneficiary.Role);
            OutageExtraValue = gemaEaUBeneficiary.OutageExtraAmount.GetValueOrDefault();
            OutageExtraCurrency = gemaEaUBeneficiary.OutageExtraCurrency;

            Filename = filename;
        }

        /// <summary>
        /// Null gives "[empty]"; codes other than 1 to 4, e.g. 9, give "Unknown (9)".
        /// </summary>
        private string GetRole(int? role)
        {
            if (!role.HasValue)
                return "[empty]";

            switch (role)
            {
                case 1: return "Composer";
                case 2: return "Arranger";
                case 3: return "Texter";
                case 4: return "Publisher";
                default: return $"Unknown ({role})";
            }
        }

        /// <summary>
        /// A full single calendar year shows as the year alone. Otherwise only month and year are
        /// shown, e.g. 1 April to 30 September 2020 gives "04.2020 - 09.2020", so the days are
        /// dropped.
        /// </summary>
        private string GetPeriodDisplay(BelnoLin.ValueWrapper.DateTimeValueWrapper begin, BelnoLin.ValueWrapper.DateTimeValueWrapper end)
        {
            DateTime b = begin.Value.Value;
            DateTime e = end.Value.Value;

            if (b.Day == 1 && b.Month == 1 && e.Day == 31 && e.Month == 12 && b.Year == e.Year)
                return $"{b.Year}";

            return $"{b.Month:00}.{b.Year} - {e.Month:00}.{e.Year}";
        }
    }
}
