/*
 * Compares reported works against accounted works and sorts every work into one of five lists, all
 * in the constructor. Reported works are taken in order and paired with the first remaining
 * accounted work that CompareHelper.WorksEqual accepts. Reported works left unmatched are split by
 * CompareHelper.IsAdministeredWork into administered and foreign. Accounted works left unmatched
 * become not reported. Read-only properties and counts are then derived from these lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelnoLin.Classes;

namespace CheckGemaStatementsLib.Models;

public class SetlistComparer
{
    #region privates

    /// <summary>
    /// Reported works that IsAdministeredWork accepts but that found no equal accounted work;
    /// exposed as NotAccountedWorks.
    /// </summary>
    private List<Work> _reportedWorksNOTinGema;
    private List<Work> _reportedWorksInGema;
    private List<Work> _accountedWorksNOTreported;
    private List<Work> _accountedWorksReported;
    /// <summary>
    /// Unmatched reported works that IsAdministeredWork rejects; they are left out of
    /// AdministeredWorksCount.
    /// </summary>
    private List<Work> _reportedWorksForeign;

    #endregion
    #region properties
    /// <summary>
    /// Each property wraps its list in an iterator, so callers can enumerate it but cannot cast it
    /// back to List and modify it.
    /// </summary>
    public IEnumerable<Work> NotAccountedWorks
    {
        get
        {
            foreach (var w in _reportedWorksNOTinGema)
                yield return w;
        }
    }
    public IEnumerable<Work> ReportedWorksAccounted
    {
        get
        {
            foreach (var w in _reportedWorksInGema)
                yield return w;
        }
    }
    public IEnumerable<Work> AccountedWorksReported
    {
        get
        {
            foreach (var w in _accountedWorksReported)
                yield return w;
        }
    }
    public IEnumerable<Work> AccountedWorksNotReported
    {
        get
        {
            foreach (var w in _accountedWorksNOTreported)
                yield return w;
        }
    }
    public IEnumerable<Work> ReportedWorksForeign
    {
        get
        {
            foreach (var w in _reportedWorksForeign)
                yield return w;
        }
    }
    #endregion

    #region ctor

    public SetlistComparer(IEnumerable<Work> reportedWorks, IEnumerable<Work> accountedWorks,
        CheckerSourceData checkerSourceData)
    {
        //this has to be a copy of the list, otherwise both items would be edited
        var workListA = new List<Work>(reportedWorks);

        //in case of complains the list might be sent empty.. 
        var workListB = new List<Work>();
        //so only copy it, if it was given
        if (accountedWorks != null) workListB = new List<Work>(accountedWorks);

        _reportedWorksNOTinGema = new List<Work>();
        _reportedWorksInGema = new List<Work>();
        _accountedWorksNOTreported = new List<Work>();
        _accountedWorksReported = new List<Work>();
        _reportedWorksForeign = new List<Work>();

        // With nothing reported, every accounted work counts as accounted but not reported.
        if (workListA.Count == 0)
        {
            //A ... reportedWorks is empty (but accountedWorks might have works)

            _accountedWorksNOTreported = workListB;
            return;
        }

        //B... reportedWorks IS NOT empty
        {
            Work lookAt;
            // No accounted works means nothing can match, so each reported work is only classified
            // as administered or foreign.
            if (workListB.Count == 0)
            {
                //B1 ... accounted works is empty

                foreach (var reportedWork in workListA)
                    if (CompareHelper.IsAdministeredWork(reportedWork, checkerSourceData))
                        _reportedWorksNOTinGema.Add(reportedWork);
                    else
                        _reportedWorksForeign.Add(reportedWork);

                return;
            }

            //B2 ... both of them have something..
            lookAt = workListA.ElementAt(0);
            // Reported works are consumed front to back, so workListA always holds the works still
            // waiting to be compared.
            workListA.Remove(lookAt);
            while (lookAt != null)
            {
                var worksMatched = false;

                // The first equal accounted work wins; removing it afterwards stops it from
                // pairing with a second reported work.
                foreach (var work in workListB)
                    if (CompareHelper.WorksEqual(lookAt, work, false))
                    {
                        _reportedWorksInGema.Add(lookAt);
                        _accountedWorksReported.Add(work);

                        if (workListA.Count > 0)
                        {
                            lookAt = workListA.ElementAt(0);
                            workListA.Remove(lookAt);
                        }
                        else
                            lookAt = null;

                        worksMatched = true;
                        workListB.Remove(work);
                        // The break is required because workListB was just modified, and
                        // continuing the foreach over it would throw.
                        break;
                    }

                if (!worksMatched)
                {
                    if (CompareHelper.IsAdministeredWork(lookAt, checkerSourceData))
                        _reportedWorksNOTinGema.Add(lookAt);
                    else
                        _reportedWorksForeign.Add(lookAt);

                    if (workListA.Count > 0)
                    {
                        lookAt = workListA.ElementAt(0);
                        workListA.Remove(lookAt);
                    }
                    else
                        lookAt = null;
                }
            }

            // Whatever no reported work claimed is still in workListB and becomes the not-reported
            // list.
            _accountedWorksNOTreported = workListB;
        }
    }

    #endregion
    #region publicMethods
    public int MatchCount => _reportedWorksInGema.Count;
    /// <summary>
    /// Foreign reported works are excluded. Example: 5 reported works with 3 matched, 1 unmatched
    /// administered and 1 foreign, against 6 accounted works, give 4 administered and 6 accounted.
    /// </summary>
    public int AdministeredWorksCount => _reportedWorksInGema.Count + _reportedWorksNOTinGema.Count;
    private int AccountedWorksCount => _accountedWorksReported.Count + _accountedWorksNOTreported.Count;
    /// <summary>
    /// Clamped at zero; in the example above the excess is 6 - 4 = 2 and the shortcoming is 0.
    /// </summary>
    public int AccountedExcessCount => Math.Max(AccountedWorksCount - AdministeredWorksCount, 0);
    public int AccountedShortComingCount => Math.Max((AdministeredWorksCount - AccountedWorksCount), 0);
    public int NotAccountedWorksCount => _reportedWorksNOTinGema.Count;
    public int AccountedButNotReportedCount => _accountedWorksNOTreported.Count;
    #endregion
}
