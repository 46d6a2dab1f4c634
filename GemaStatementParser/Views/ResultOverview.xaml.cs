/*
 * Fills the result view from the parsed statements by flattening each statement's nested records
 * into one display row per innermost record, tagged with the name of its source file. Three
 * sections are built the same way, each list is handed to its display control, and each section's
 * tab is collapsed when the section has no rows.
 */
namespace GemaStatementParser.Views
{
  using GemaStatementParser.Model;
  using BelnoLin.Classes;
  using BelnoLin.Classes.SocietySpecific;
  using System.Collections.Generic;
  using System.IO;
  using System.Windows;
  using System.Windows.Controls;

  /// <summary>
  /// Interaction logic for ResultOverview.xaml
  /// </summary>
  public partial class ResultOverview : UserControl
  {
    public ResultOverview()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Walks parserItems once per section, three times in all. A parent with no child entries adds
    /// no row, and Path.GetFileName keeps only the file name, without its directory.
    /// </summary>
    internal void Init(IEnumerable<General.SocietyStatementParserItem> parserItems)
    {
      List<GemaNaUDisplayItem> gemaNaUDisplayItems = new List<GemaNaUDisplayItem>();

      foreach (var parserItem in parserItems)
      {
        foreach (GemaNaU gemaNaU in parserItem.ResultSet.Get<GemaNaU>())
        {
          foreach (GemaNaEventU gemaNaEventU in gemaNaU.Events)
          {
            foreach (GemaNaPerformanceU gemaNaPerformanceU in gemaNaEventU.Performances)
            {
              // Each row carries the statement, event and performance it comes from.
              gemaNaUDisplayItems.Add(new GemaNaUDisplayItem(gemaNaU, gemaNaEventU, gemaNaPerformanceU, Path.GetFileName(parserItem.FullFilename)));
            }
          }
        }
      }

      this.GemaNaUDisplay_Object.Init(gemaNaUDisplayItems);
      // Collapsed rather than Hidden, so an empty section takes no space in the tab strip.
      this.TabItem_NA.Visibility = gemaNaUDisplayItems.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

      List<GemaEaUDisplayItem> gemaEaUDisplayItems = new List<GemaEaUDisplayItem>();

      foreach (var parserItem in parserItems)
      {
        foreach (GemaEaU gemaEaU in parserItem.ResultSet.Get<GemaEaU>())
        {
          foreach (GemaEaUBeneficiary gemaEaUBeneficiary in gemaEaU.Beneficiaries)
          {
            // One row per beneficiary, paired with its statement.
            gemaEaUDisplayItems.Add(new GemaEaUDisplayItem(gemaEaU, gemaEaUBeneficiary, Path.GetFileName(parserItem.FullFilename)));
          }
        }
      }
      this.GemaEaUDisplay_Object.Init(gemaEaUDisplayItems);
      this.TabItem_EA.Visibility = gemaEaUDisplayItems.Count == 0 ? Visibility.Collapsed : Visibility.Visible;

      List<GemaEaAuslandDisplayItem> gemaEaAuslandDisplayItems = new List<GemaEaAuslandDisplayItem>();

      foreach (var parserItem in parserItems)
      {
        foreach (GemaEaAusland gemaEaAusland in parserItem.ResultSet.Get<GemaEaAusland>())
        {
          foreach (GemaEaAuslandLicencee gemaEaAuslandLicencee in gemaEaAusland.Licencees)
          {
            foreach (GemaEaAuslandLicencor gemaEaAuslandLicencor in gemaEaAuslandLicencee.Licencors)
            {
              // One row per licencor, carrying its licencee and statement as well.
              gemaEaAuslandDisplayItems.Add(new GemaEaAuslandDisplayItem(gemaEaAusland, gemaEaAuslandLicencee, gemaEaAuslandLicencor, Path.GetFileName(parserItem.FullFilename)));
            }
          }
        }
      }
      this.GemaEaAuslandDisplay_Object.Init(gemaEaAuslandDisplayItems);
      // Same rule as the other tabs: shown only when at least one row was built.
      this.TabItem_EAAusland.Visibility = gemaEaAuslandDisplayItems.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
    }
  }
}
