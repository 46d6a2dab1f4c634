/*
 * A WPF user control that edits how concert-list fields map to spreadsheet columns. The
 * constructor links each configuration property to a column text box and, for optional columns, a
 * "use" check box. Init copies an existing configuration into these controls and radio buttons.
 * GetConfiguration reads them back into a new configuration and logs errors and warnings along the
 * way; it returns null when the call itself logged any error. Leaving a column text box clears
 * every other text box in the main grid that holds the same text.
 */
using ConcertlistImporterDefaultGUI.Model;
using CymeVik;
using GalsaLin.Logging;
using GalsaLin.WPF;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;

namespace ConcertlistImporterDefaultGUI.Views.ConfigSnippets
{
   public partial class ExcelColumnAssignment : UserControl
   {
      /// <summary>
      /// Links one configuration property to its column text box and optional check box. A null
      /// CheckBox marks the column as mandatory: GetConfiguration logs errors for it where optional
      /// columns only get warnings.
      /// </summary>
      internal class ElementAssigment
      {
         internal PropertyInfo Property { get; }
         internal TextBox TextBox { get; }
         internal CheckBox CheckBox { get; }
         public ElementAssigment(PropertyInfo property, TextBox textBox, CheckBox checkBox)
         {
            Property = property;
            TextBox = textBox;
            CheckBox = checkBox;
         }
      }

      /// <summary>
      /// Lookups into this set scan for a matching Property with FirstOrDefault rather than by
      /// hash, so at most one entry per property is expected.
      /// </summary>
      private HashSet<ElementAssigment> _elementAssignments;

      public ExcelColumnAssignment()
      {
         // Must run before the table below is built, because the named text boxes and check boxes
         // are only assigned by InitializeComponent.
         InitializeComponent();
         // Properties are looked up by name string. If a name has no matching property, that
         // entry's Property is null and no loop below will ever find it. Entries passed a null
         // check box are the mandatory columns.
         _elementAssignments = new HashSet<ElementAssigment>
         {
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("Artist"), TextBox_Column_Artist, CheckBox_Use_Artist),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("Bandleader"), TextBox_Column_Bandleader, CheckBox_Use_Bandleader),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("CheckShow"), TextBox_Column_CheckShow, CheckBox_Use_CheckShow),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("Comment"), TextBox_Column_Comment, CheckBox_Use_Comment),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("EventDate"), TextBox_Column_EventDate, null),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("EventName"), TextBox_Column_EventName, CheckBox_Use_EventName),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("OrganiserCity"), TextBox_Column_OrganiserCity, CheckBox_Use_OrganiserCity),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("OrganiserName"), TextBox_Column_OrganiserName, CheckBox_Use_OrganiserName),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("OrganiserPostalcode"), TextBox_Column_OrganiserPostalcode, CheckBox_Use_OrganiserPostalcode),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("OrganiserPostalcodeAndCity"), TextBox_Column_OrganiserPostalcodeAndCity, CheckBox_Use_OrganiserPostalcodeAndCity),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("OrganiserStreet"), TextBox_Column_OrganiserStreet, CheckBox_Use_OrganiserStreet),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("Setlist"), TextBox_Column_Setlist, null),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("ShowType"), TextBox_Column_ShowType, CheckBox_Use_ShowType),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("SocietyReferenceCode"), TextBox_Column_SocietyReferenceCode, CheckBox_Use_SocietyReferenceCode),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("TimeOfShow"), TextBox_Column_TimeOfShow, CheckBox_Use_TimeOfShow),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("VenueCity"), TextBox_Column_VenueCity, null),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("VenueCountry"), TextBox_Column_VenueCountry, CheckBox_Use_VenueCountry),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("VenueName"), TextBox_Column_VenueName, null),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("VenuePostalcode"), TextBox_Column_VenuePostalcode, null),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("VenuePostalcodeAndCity"), TextBox_Column_VenuePostalcodeAndCity, null),
            new ElementAssigment(typeof(ExcelColumnAssignmentConfiguration).GetProperty("VenueStreet"), TextBox_Column_VenueStreet,CheckBox_Use_VenueStreet),
         };
      }

      /// <summary>
      /// For each property of the configuration's runtime type that has an entry, this writes the
      /// value's ToString into the text box. It ticks the check box exactly when that text is not
      /// blank. Example: Comment = "F" gives text "F" and a ticked box; a null Comment gives no
      /// text and an unticked box.
      /// </summary>
      public void Init(ExcelColumnAssignmentConfiguration excelColumnAssignmentConfiguration, Log log)
      {
         foreach (var property in excelColumnAssignmentConfiguration.GetType().GetProperties())
         {
            var elementAssignment = _elementAssignments.FirstOrDefault(x => x.Property == property);
            if (elementAssignment != null)
            {
               var text = property.GetValue(excelColumnAssignmentConfiguration)?.ToString();
               elementAssignment.TextBox.Text = text;

               if (elementAssignment.CheckBox != null)
                  elementAssignment.CheckBox.IsChecked = !string.IsNullOrWhiteSpace(text);
            }
         }

         // Selects the venue layout: one combined postal code and city column, or separate
         // columns.
         if (excelColumnAssignmentConfiguration.OneStringVenuePostalCodeCity)
            RadioButton_VenueCityOneColumn.IsChecked = true;
         else
            RadioButton_VenueCitySeparateColumns.IsChecked = true;

         if (excelColumnAssignmentConfiguration.OneStringOrganiserPostalCodeCity)
            RadioButton_OrganiserCityOneColumn.IsChecked = true;
         else
            RadioButton_OrganiserCitySeparateColumns.IsChecked = true;

         // FirstDataRow is shown as plain decimal text, which GetConfiguration parses back.
         TextBox_FirstDataRow.Text = excelColumnAssignmentConfiguration.FirstDataRow.ToString();
         TextBox_ConcertlistSheetName.Text = excelColumnAssignmentConfiguration.ConcertlistSheetName;
      }

      /// <summary>
      /// Starts from a fresh configuration, so any property that is skipped below keeps that
      /// object's default value.
      /// </summary>
      public ExcelColumnAssignmentConfiguration GetConfiguration(Log log)
      {
         var retVal = new ExcelColumnAssignmentConfiguration();

         // Only errors logged during this call count toward the null result; errors already in the
         // log are ignored.
         int errorCountTillThisPoint = log.CountByType(EnumLogLevel.ERROR);

         foreach (var property in retVal.GetType().GetProperties())
         {
            var elementAssignment = _elementAssignments.FirstOrDefault(x => x.Property == property);
            if (elementAssignment != null)
            {
               // A blank entry is never stored. Mandatory columns log an error and checked
               // optional columns log a warning. Unchecked optional columns log nothing.
               if (string.IsNullOrWhiteSpace(elementAssignment.TextBox.Text))
               {
                  if (elementAssignment.CheckBox == null)
                  {
                     // The venue postal code and city columns are mandatory only for the selected
                     // layout. Example: with the one-column layout, an empty VenuePostalcode logs
                     // nothing, but an empty VenuePostalcodeAndCity logs an error.
                     if (elementAssignment.Property.Name.Equals("VenuePostalcodeAndCity"))
                     {
                        if (RadioButton_VenueCityOneColumn.IsChecked == true)
                           log.Add("The column [Venue Postalcode and City] is mandatory and can't be empty", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryMissing);
                     }
                     else if (elementAssignment.Property.Name.Equals("VenuePostalcode"))
                     {
                        if (RadioButton_VenueCitySeparateColumns.IsChecked == true)
                           log.Add("The column [Venue Postalcode] is mandatory and can't be empty", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryMissing);
                     }
                     else if (elementAssignment.Property.Name.Equals("VenueCity"))
                     {
                        if (RadioButton_VenueCitySeparateColumns.IsChecked == true)
                           log.Add("The column [Venue City] is mandatory and can't be empty", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryMissing);
                     }
                     else
                        log.Add($"The column [{elementAssignment.Property.Name}] is mandatory and can't be empty", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryMissing);
                  }
                  else if (elementAssignment.CheckBox.IsChecked == true)
                  {
                     // The organiser columns get readable names only when they belong to the
                     // chosen layout. Otherwise they fall through to the last branch and are
                     // warned about under their raw property name.
                     if (elementAssignment.Property.Name.Equals("OrganiserPostalcodeAndCity") && RadioButton_OrganiserCityOneColumn.IsChecked == true)
                        log.Add("The column [Organiser Postalcode and City] is marked for use but is empty", EnumLogLevel.WARNING, LogMessageType.EntryMissing);
                     else if (elementAssignment.Property.Name.Equals("OrganiserPostalcode") && RadioButton_OrganiserCitySeparateColumns.IsChecked == true)
                        log.Add("The column [Organiser Postalcode] is marked for use but is empty", EnumLogLevel.WARNING, LogMessageType.EntryMissing);
                     else if (elementAssignment.Property.Name.Equals("OrganiserCity") && RadioButton_OrganiserCitySeparateColumns.IsChecked == true)
                        log.Add("The column [Organiser City] is marked for use but is empty", EnumLogLevel.WARNING, LogMessageType.EntryMissing);
                     else
                        log.Add($"The column [{elementAssignment.Property.Name}] is marked for use but is empty", EnumLogLevel.WARNING, LogMessageType.EntryMissing);
                  }

                  // Skips column validation and assignment for this blank entry.
                  continue;
               }

               if (!elementAssignment.TextBox.Text.IsValidColumnString(true))
               {
                  // An invalid entry is never stored. For mandatory columns it is an error, except
                  // for venue columns of the layout that was not chosen.
                  if (elementAssignment.CheckBox == null)
                  {
                     if (elementAssignment.Property.Name.Equals("VenuePostalcodeAndCity") && RadioButton_VenueCityOneColumn.IsChecked == true)
                        log.Add("The entry for [Venue Postalcode and City] is not a valid excel column name.", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryNotAColumnName);
                     else if (elementAssignment.Property.Name.Equals("VenuePostalcode") && RadioButton_VenueCitySeparateColumns.IsChecked == true)
                        log.Add("The entry for [Venue Postalcode] is not a valid excel column name", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryNotAColumnName);
                     else if (elementAssignment.Property.Name.Equals("VenueCity") && RadioButton_VenueCitySeparateColumns.IsChecked == true)
                        log.Add("The entry for [Venue City] is not a valid excel column name", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryNotAColumnName);
                     else if (!new[] { "VenuePostalcodeAndCity", "VenuePostalcode", "VenueCity" }.Contains(elementAssignment.Property.Name)) // the venue column(s) of the layout not chosen are unused
                        log.Add($"The entry for [{elementAssignment.Property.Name}] is not a valid excel column name", EnumLogLevel.ERROR, LogMessageType.MandatoryEntryNotAColumnName);

                  }
                  else if (elementAssignment.CheckBox.IsChecked == true)
                  {
                     if (elementAssignment.Property.Name.Equals("OrganiserPostalcodeAndCity") && RadioButton_OrganiserCityOneColumn.IsChecked == true)
                        log.Add($"The entry for [Organiser Postalcode and City] is not a valid excel column name. The column can't " +
                           $"be identified and thus will be ignored.", EnumLogLevel.WARNING, LogMessageType.EntryNotAColumnName);
                     else if (elementAssignment.Property.Name.Equals("OrganiserPostalcode") && RadioButton_OrganiserCitySeparateColumns.IsChecked == true)
                        log.Add($"The entry for [Organiser Postalcode] is not a valid excel column name. The column can't " +
                           $"be identified and thus will be ignored.", EnumLogLevel.WARNING, LogMessageType.EntryNotAColumnName);
                     else if (elementAssignment.Property.Name.Equals("OrganiserCity") && RadioButton_OrganiserCitySeparateColumns.IsChecked == true)
                        log.Add($"The entry for [Organiser City] is not a valid excel column name. The column can't " +
                           $"be identified and thus will be ignored.", EnumLogLevel.WARNING, LogMessageType.EntryNotAColumnName);
                     else
                        log.Add($"The entry for [{elementAssignment.Property.Name}] is not a valid excel column name. The column can't " +
                           $"be identified and thus will be ignored.", EnumLogLevel.WARNING, LogMessageType.EntryNotAColumnName);
                  }
               }
               else
               {
                  // Valid text is kept for mandatory columns and checked optional columns. An
                  // unchecked optional column is stored as an empty string even when it holds a
                  // valid entry; for example, Comment "C" left unchecked becomes "".
                  property.SetValue(retVal, elementAssignment.CheckBox == null || elementAssignment.CheckBox.IsChecked == true ? elementAssignment.TextBox.Text : string.Empty);
               }
            }
         }

         // Only integers above zero are accepted. For "0" or "abc" an error is logged and
         // FirstDataRow keeps its default.
         if (!(int.TryParse(TextBox_FirstDataRow.Text, out var firstDataRow) && firstDataRow > 0))
            log.Add("The entry for the first data row has to be a positiv Number.", EnumLogLevel.ERROR, LogMessageType.DataError);
         else
            retVal.FirstDataRow = firstDataRow;

         // Warnings never block the result; a single new error makes the whole configuration null.
         if (log.CountByType(EnumLogLevel.ERROR) - errorCountTillThisPoint > 0)
            return null;

         // The casts need IsChecked to have a value. Init checks one button of each pair, which
         // gives them one.
         retVal.OneStringVenuePostalCodeCity = (bool)RadioButton_VenueCityOneColumn.IsChecked;
         retVal.OneStringOrganiserPostalCodeCity = (bool)RadioButton_OrganiserCityOneColumn.IsChecked;
         // The sheet name is taken as typed, with no check in this method.
         retVal.ConcertlistSheetName = TextBox_ConcertlistSheetName.Text;

         return retVal;
      }

      /// <summary>
      /// Keeps each column entry unique across the grid. When a text box loses focus, any other
      /// text box under Grid_Main with identical text is emptied. Example: leaving Artist with "B"
      /// clears a Comment box that also held "B". The comparison is case-sensitive, so a box
      /// holding "b" is kept.
      /// </summary>
      private void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
      {
         // The handler expects to be attached only to text boxes.
         TextBox txtBox = sender as TextBox;

         foreach (var item in Grid_Main.FindVisualChildren<TextBox>())
         {
            if (item != txtBox && item.Text.Equals(txtBox.Text))
               item.Text = string.Empty;
         }
      }
   }
}
