/*
 * Two one-way WPF converters total the amounts of grouped display items per currency and render
 * them as "amount currency" pairs joined by commas. Each first walks the top-level entries of a
 * ReadOnlyObservableCollection<object>, summing matching items and queuing any CollectionViewGroup
 * it meets. It then drains that queue, so items in nested groups at any depth are included. The
 * first converter also adds each item's outage extra amount under its own currency; the second
 * sums only AmountValues of GemaEaAuslandDisplayItem. Items of other types add nothing to the
 * text.
 */
using GalsaLin.Extensions;
using GemaStatementParser.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace GemaStatementParser.Helper
{
  public class ValueConverterEaList2Sum : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var cnt = 0;
      var sum = new Dictionary<string, double>();
      // Work set of groups still to visit; a HashSet keeps the same group object from being queued
      // twice.
      var nextGroups = new HashSet<CollectionViewGroup>();

      // A value of any other type queues no groups and adds no sums.
      var list = value as ReadOnlyObservableCollection<object>;
      if (list != null)
      {
        foreach (var item in list)
        {
          var group = item as CollectionViewGroup;
          if(group != null)
          {
            nextGroups.Add(group);
            continue;
          }

          var ea = item as GemaEaUDisplayItem;
          if (ea != null)
          {
            // Blank currency keys are ignored and equal keys accumulate, e.g. 10 EUR from one item
            // and 5.5 EUR from another give 15.5 under EUR.
            foreach (var e in ea.AmountValues)
              if(!string.IsNullOrWhiteSpace(e.Key))
                if (sum.ContainsKey(e.Key))
                  sum[e.Key] += e.Value;
                else
                  sum.Add(e.Key, e.Value);

            // The outage extra is merged into the same per-currency total as AmountValues, so it
            // is not shown separately.
            if(!string.IsNullOrWhiteSpace(ea.OutageExtraCurrency))
              if (sum.ContainsKey(ea.OutageExtraCurrency))
                sum[ea.OutageExtraCurrency] += ea.OutageExtraValue;
              else
                sum.Add(ea.OutageExtraCurrency, ea.OutageExtraValue);
          }
          else
            cnt++;
        }
      }

      while (nextGroups.Count > 0)
      {
        // Takes an arbitrary queued group and removes it before scanning, so subgroups found below
        // are queued and the loop ends once no group is left.
        var g = nextGroups.ElementAt(0);
        nextGroups.Remove(g);
        foreach (var item in g.Items)
        {
          var group = item as CollectionViewGroup;
          if (group != null)
          {
            nextGroups.Add(group);
            continue;
          }

          var ea = item as GemaEaUDisplayItem;
          if (ea != null)
          {
            foreach (var e in ea.AmountValues)
              if (!string.IsNullOrWhiteSpace(e.Key))
                if (sum.ContainsKey(e.Key))
                  sum[e.Key] += e.Value;
                else
                  sum.Add(e.Key, e.Value);

            if (!string.IsNullOrWhiteSpace(ea.OutageExtraCurrency))
              if (sum.ContainsKey(ea.OutageExtraCurrency))
                sum[ea.OutageExtraCurrency] += ea.OutageExtraValue;
              else
                sum.Add(ea.OutageExtraCurrency, ea.OutageExtraValue);
          }
          else
            cnt++;
        }
      }

      var str = String.Empty;
      // Builds text such as "15.5 EUR, 3 USD, " and then calls Shorten with 2, the length of the
      // trailing ", "; numbers use the thread's current culture, not the culture argument.
      foreach (var key in sum.Keys)
        str += $"{sum[key].ToString()} {key}, ";

      return str.Shorten(2);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }

  /// <summary>
  /// Same traversal and output format as the converter above, applied to foreign display items and
  /// without any outage extra.
  /// </summary>
  public class ValueConverterEaAuslandList2Sum : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      var cnt = 0;
      var sum = new Dictionary<string, double>();
      var nextGroups = new HashSet<CollectionViewGroup>();

      var list = value as ReadOnlyObservableCollection<object>;
      if (list != null)
      {
        foreach (var item in list)
        {
          var group = item as CollectionViewGroup;
          if (group != null)
          {
            nextGroups.Add(group);
            continue;
          }

          var ea = item as GemaEaAuslandDisplayItem;
          if (ea != null)
          {
            foreach (var e in ea.AmountValues)
              if (!string.IsNullOrWhiteSpace(e.Key))
                if (sum.ContainsKey(e.Key))
                  sum[e.Key] += e.Value;
                else
                  sum.Add(e.Key, e.Value);
          }
          else
            cnt++;
        }
      }

      while (nextGroups.Count > 0)
      {
        var g = nextGroups.ElementAt(0);
        nextGroups.Remove(g);
        foreach (var item in g.Items)
        {
          var group = item as CollectionViewGroup;
          if (group != null)
          {
            nextGroups.Add(group);
            continue;
          }

          var ea = item as GemaEaAuslandDisplayItem;
          if (ea != null)
          {
            foreach (var e in ea.AmountValues)
              if (!string.IsNullOrWhiteSpace(e.Key))
                if (sum.ContainsKey(e.Key))
                  sum[e.Key] += e.Value;
                else
                  sum.Add(e.Key, e.Value);
          }
          else
            cnt++;
        }
      }

      var str = String.Empty;
      foreach (var key in sum.Keys)
        str += $"{sum[key].ToString()} {key}, ";

      return str.Shorten(2);
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
      throw new NotImplementedException();
    }
  }
}
