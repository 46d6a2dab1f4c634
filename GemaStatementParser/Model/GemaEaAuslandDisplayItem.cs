/*
 * Builds a view row from a GemaEaAusland statement header, a licensee and a licensor with its
 * works. The constructor formats the header and party fields once. Work, WorkDetails, Amount and
 * AmountValues are recomputed from the copied Works list on every read. Amounts are never added
 * across currencies: AmountValues sums them per currency code, and Amount joins those sums into
 * one line. The lookups for distribution category and role return a fallback text for unknown
 * codes instead of failing.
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
    public class GemaEaAuslandDisplayItem
    {
        public string ReportName { get; private set; }
        public string Period { get; private set; }
        public string Licensor { get; private set; }
        public string LicensorDetails { get; private set; }
        public string Licensee { get; private set; }
        /// <summary>
        /// Shows only the count, e.g. three works show as "3 Works".
        /// </summary>
        public string Work { get => $"{Works.Count:0} Works"; }
        public string Section { get; private set; }
        public string Role { get; private set; }
        public string ReportNameDetails { get; private set; }
        public string PeriodDetails { get; private set; }
        public string Filename { get; private set; }
        public DateTime Begin { get; private set; }
        public DateTime End { get; private set; }
        public List<GemaEaAuslandWork> Works { get; private set; }

        /// <summary>
        /// One line per work in list order, e.g. "12345-001 | Title | 1,234.50 EUR", with the
        /// version padded to three digits; number grouping follows the current culture.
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
        /// Joins the per-currency sums as "value currency, " pieces; the trailing separator is two
        /// characters long, which matches the distToEnd of 2 passed to Shorten.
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
        /// Sums work amounts per currency code, e.g. EUR 10.00, USD 5.00 and EUR 2.50 give EUR
        /// 12.50 and USD 5.00. With no works the result is empty. A new dictionary is built on each
        /// read, so editing the returned one does not change this item.
        /// </summary>
        public Dictionary<string, double> AmountValues
        {
            get
            {
                Dictionary<string, double> result = new Dictionary<string, double>();
                foreach (var work in Works)
                {
                    // The first amount in a currency creates the key and later ones are added to
                    // it, since += on a missing key would throw KeyNotFoundException.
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

        public string Land { get; set; }
        public string DistributionCategoryDisplay { get; set; }
        

        /// <summary>
        /// Period and PeriodDetails read both header dates directly, so both must be present; only
        /// the Begin and End properties fall back to DateTime.MinValue and DateTime.MaxValue.
        /// </summary>
        public GemaEaAuslandDisplayItem(GemaEaAusland gemaEaAusland, GemaEaAuslandLicencee licencee,
                                        GemaEaAuslandLicencor licencor, string filename)
        {
            ReportName = gemaEaAusland.ReportName;
            ReportNameDetails = $"Source file: [{filename}";
            Period = GetPeriodDisplay(gemaEaAusland.Begin, gemaEaAusland.End);
            PeriodDetails = $"{gemaEaAusland.Begin.Value.Value.ToLongDateString()} - {gemaEaAusland.End.Value.Value.ToLongDateString()}";
            Begin = gemaEaAusland.Begin?.Value ?? DateTime.MinValue;
            End = gemaEaAusland.End?.Value ?? DateTime.MaxValue;
            Licensee = licencee.LicenceeName;
            Licensor = licencor.HktoName;
            LicensorDetails = "Überkonto:  " + licencor.Ykto.ToString() + " | " + licencor.YktoName + Environment.NewLine +
                "Hauptkonto: " + licencor.Hkto.ToString() + " | " + licencor.HktoName;
            // The licensor's works are copied into a new list, so later additions to or removals
            // from the licensor's list do not reach this item.
            Works = new List<GemaEaAuslandWork>(licencor.Works);
            Section = gemaEaAusland.Section.GetDisplay();
            DistributionCategoryDisplay = GetDistributionCategoryDisplay(licencee.DistributionCategory);
            Role = GetRole(licencor.Role);
            Land = licencee.TisCode;

            Filename = filename;
        }

        /// <summary>
        /// Codes are compared as exact strings, so e.g. "010" does not match "10"; any unlisted
        /// code, e.g. "99", shows as "unknown (99)".
        /// </summary>
        private string GetDistributionCategoryDisplay(string code)
        {
            switch (code)
            {
                case "10": return "Tonträger";
                case "11": return "Bildtonträger";
                case "12": return "Herstellungsrechte";
                case "20": return "Radio";
                case "21": return "Fernsehen";
                case "30": return "Private Überspielungen";
                case "31": return "Vermietung und Verleih";
                case "40": return "On - Demand - Dienste";
                case "50": return "Live - Aufführungen";
                case "60": return "Diskotheken";
                case "70": return "Aufführungen mittels elektronischer oder mechanischer Vorrichtungen";
                case "80": return "Filmtheater";
                case "0": return "not specidied";
                default: return $"unknown ({code})";
            }
        }

        /// <summary>
        /// A missing role gives "[empty]"; numbers outside 1 to 4, e.g. 7, give "Unknown (7)".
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
        /// A span from 1 January to 31 December of one year collapses to the year, e.g. "2021". Any
        /// other span, including one covering several whole years, shows both dates in the current
        /// culture's short date format.
        /// </summary>
        private string GetPeriodDisplay(BelnoLin.ValueWrapper.DateTimeValueWrapper begin, BelnoLin.ValueWrapper.DateTimeValueWrapper end)
        {
            DateTime b = begin.Value.Value;
            DateTime e = end.Value.Value;

            if (b.Day == 1 && b.Month == 1 && e.Day == 31 && e.Month == 12 && b.Year == e.Year)
                return $"{b.Year}";

            return $"{b.ToShortDateString()} - {e.ToShortDateString()}";
        }
    }
}
