/*
 * Decides whether two works are the same piece and builds counts on that test: how much two
 * setlists overlap, which works in one setlist have no partner in the other, and how many works
 * fall under the configured administration rules. WorksEqual first compares the GEMA registration
 * numbers of both works. Only when either work lacks such a registration does it fall back to
 * first title plus first composer. The counting methods pair works greedily and one-to-one on a
 * copied list, so no work is counted twice. IsAdministeredWork consults the precomputed set in
 * CheckerSourceData before applying the author, publisher or check-all mode.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaLin.Extensions;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using CheckGemaStatementsLib.Models;
using CheckGemaStatementsLib.Models.Enums;
using System;

namespace CheckGemaStatementsLib
{
    public class CompareHelper
    {
        /// <summary>
        /// When both works carry a GEMA registration, the decision rests on the work numbers alone
        /// and titles are never compared. A false from that branch is final.
        /// </summary>
        public static bool WorksEqual(Work one, Work two, bool ignoreVersionNumber)
        {
            if (one == null || two == null)
                return false;

            #region // WR Word-Registered-Number
            WorkRegisteredWithSociety one_SocietyGema = null;
            WorkRegisteredWithSociety two_SocietyGema = null;
            // Takes the first registration whose first society name equals GEMA, ignoring case;
            // any later registration with the same society is not looked at.
            foreach (var x in one.WorkRegisteredWithSocieties)
            {
                if (x.CopyrightCollectingSociety.Names[0].Equals("GEMA", StringComparison.InvariantCultureIgnoreCase))
                {
                    one_SocietyGema = x;
                    break;
                }

            }
            foreach (var x in two.WorkRegisteredWithSocieties)
            {
                if (x.CopyrightCollectingSociety.Names[0].Equals("GEMA", StringComparison.InvariantCultureIgnoreCase))
                {
                    two_SocietyGema = x;
                    break;
                }

            }

            if (one_SocietyGema != null && two_SocietyGema != null)
            {
                // Matching rules are tried in this order: identical numbers; one number starting
                // with the other and exactly four characters longer, in either direction; numbers
                // equal after Shorten(4) when ignoreVersionNumber is set; then the single-author
                // exception below. Example of the length rule: "1234567" and "12345670001" match
                // because the longer starts with the shorter and its length is 11 = 7 + 4.
                if (one_SocietyGema.SocietyWorkNumber.Equals(two_SocietyGema.SocietyWorkNumber))
                    return true;

                else if (two_SocietyGema.SocietyWorkNumber.StartsWith(one_SocietyGema.SocietyWorkNumber) && two_SocietyGema.SocietyWorkNumber.Length == one_SocietyGema.SocietyWorkNumber.Length + 4)       // WorkNummer hat im Posting vier Stellen mehr
                    return true;

                else if (one_SocietyGema.SocietyWorkNumber.StartsWith(two_SocietyGema.SocietyWorkNumber) && one_SocietyGema.SocietyWorkNumber.Length == two_SocietyGema.SocietyWorkNumber.Length + 4)       // WorkNummer hat im Posting vier Stellen mehr
                    return true;

                else if (one_SocietyGema.SocietyWorkNumber.Shorten(4).Equals(two_SocietyGema.SocietyWorkNumber.Shorten(4)) && ignoreVersionNumber) // letzten vier Stellen abschneiden
                    return true;
                else
                {
                    // The exception applies when an ownership share of the first work names one
                    // hard-coded author. In that case the works match if the numbers agree after
                    // Shorten(4) and both suffixes taken from Length - 3 are "001" or "002", even
                    // when ignoreVersionNumber is false. Only the first work's shares are checked,
                    // so argument order matters here.
                    foreach (var ownerShipShareOnOne in one_SocietyGema.OwnershipShares)
                    {
                        var ownerShipShareAuthorOne = ownerShipShareOnOne as OwnershipShareAuthor;
                        if (ownerShipShareAuthorOne != null)
                        {
                            var authorOne = ownerShipShareAuthorOne.Author;

                            if ("Mustermann".Equals(authorOne.LastName, StringComparison.CurrentCultureIgnoreCase) &&
                                "Erika".Equals(authorOne.FirstName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                if (one_SocietyGema.SocietyWorkNumber.Shorten(4).Equals(two_SocietyGema.SocietyWorkNumber.Shorten(4)))
                                {
                                    if (one_SocietyGema.SocietyWorkNumber.SaveSubString(one_SocietyGema.SocietyWorkNumber.Length - 3, 0).Equals("001") ||
                                        one_SocietyGema.SocietyWorkNumber.SaveSubString(one_SocietyGema.SocietyWorkNumber.Length - 3, 0).Equals("002"))
                                    {
                                        // hat der Work#1 die drei letzten Zeichen "001|002" -> "00X" ist das gleiche Stück
                                        if (two_SocietyGema.SocietyWorkNumber.SaveSubString(two_SocietyGema.SocietyWorkNumber.Length - 3, 0).Equals("001") ||
                                            two_SocietyGema.SocietyWorkNumber.SaveSubString(two_SocietyGema.SocietyWorkNumber.Length - 3, 0).Equals("002"))
                                        {
                                            // hat diese Work#2 die drei letzten Zeichen "001|002" -> "00X" ist das der Autor weicht ab "aber das spielt ja keine Rolle -> Work#1 und Work#2 sind der "gleiche Work"
                                            return true;
                                        }
                                    }
                                }
                            }

                        }

                    }


                    // Returning here means title and composer are never consulted once both works
                    // have a GEMA registration.
                    return false;
                }
                    
            }
            #endregion

            #region // f( NamePure, Composer)

            // Fallback used when at least one work has no GEMA registration: the first titles must
            // match, ignoring case.
            if (!one.Names[0].Equals(two.Names[0], StringComparison.InvariantCultureIgnoreCase))
                return false;

            var composerOne = GetAuthorFirstOrDefault(one, EnumAuthorRole.Composer);
            var composerTwo = GetAuthorFirstOrDefault(two, EnumAuthorRole.Composer);
            // String.Equals treats two nulls as equal, so works where neither side has a Composer
            // share match on title alone. A composer present on only one side makes the comparison
            // fail.
            if (!String.Equals(composerOne?.NameDisplay, composerTwo?.NameDisplay, StringComparison.InvariantCultureIgnoreCase))
                return false;
                
            return true;

            #endregion
                   
        }

        /// <summary>
        /// Counts works in one's setlist that find a partner in two's. Each matched work of two is
        /// removed from the copy, so duplicates pair up one-to-one: one [A, A] against two [A]
        /// gives 1. The break right after Remove leaves the inner loop before its enumerator is
        /// used again, which would otherwise throw because the list changed.
        /// </summary>
        public static int GetEqualWorksCount(LivePerformance one, LivePerformance two, bool ignoreVersionNumber)
        {
            int res = 0;

            List<Work> twoClone = new List<Work>(two.Setlist.Works);
            foreach (Work oneWork in one.Setlist.Works)
            {
                foreach (Work twoWork in twoClone)
                {
                    if (WorksEqual(oneWork, twoWork, ignoreVersionNumber))
                    {
                        res++;
                        twoClone.Remove(twoWork);
                        break;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Counts accounted works that have no partner among the reported works, using the same
        /// one-to-one pairing with ignoreVersionNumber always false. Example: accounted [A, B, B]
        /// against reported [A, B] gives 1. The accounted work is passed as the first work to
        /// WorksEqual, which matters for its single-author exception.
        /// </summary>
        public static int GetExcessWorksCount(LivePerformance reported, LivePerformance accounted)
        {

            int excessWorksCount = 0;

            List<Work> twoClone = new List<Work>(reported.Setlist.Works);
            foreach (Work oneWork in accounted.Setlist.Works)
            {
                bool doesMatch = false;
                foreach (Work twoWork in twoClone)
                {
                    if (WorksEqual(oneWork, twoWork, false))
                    {
                        doesMatch = true;
                        twoClone.Remove(twoWork);
                        break;
                    }
                }
                if (!doesMatch)
                    excessWorksCount++;
            }

            return excessWorksCount;
        }

        /// <summary>
        /// Returns the author of the first right share with the given role, in list order, or null
        /// when no share has that role.
        /// </summary>
        private static Author GetAuthorFirstOrDefault(Work work, EnumAuthorRole authorRole)
        {
            foreach (var authorWorkRightShare in work.AuthorWorkRightShares)
            {
                if (authorWorkRightShare.AuthorRole == authorRole)
                    return authorWorkRightShare.Author;

            }

            return null;
        }

        /// <summary>
        /// Counts the candidates accepted by IsAdministeredWork; an empty sequence gives 0.
        /// </summary>
        public static int GetAdministeredWorksCount(IEnumerable<Work> candidates, CheckerSourceData checkerSourceData)
        {
            int administeredWorksCount = 0;

            foreach (var work in candidates)
            {
                if (IsAdministeredWork(work, checkerSourceData))
                    administeredWorksCount++;

            }


            return administeredWorksCount;
        }

        public static bool IsAdministeredWork(Work work, CheckerSourceData checkerSourceData)
        {
            bool isAdministered;

            // A reported work already paired with a GEMA work while CheckerSourceData was built
            // counts as administered in every mode. Membership is decided by the HashSet's
            // equality for Work.
            if (checkerSourceData.AdministeredReportedWorksFoundInGemaNA.Contains(work))
                isAdministered = true;

            else
            {
                switch (checkerSourceData.CheckMode)
                {

                    case CheckMode.CheckModeAuthor:
                        isAdministered = IsAdministeredByAuthor(work, checkerSourceData.AdministeredNames);
                        break;

                    case CheckMode.CheckModePublisher:
                        isAdministered = IsAdministeredByPublisher(work, checkerSourceData.AdministeredNames);
                        break;

                    case CheckMode.CheckAll:
                        isAdministered = true;
                        break;

                    default:
                        // Any CheckMode value other than the three handled ones raises an
                        // exception rather than returning a result.
                        throw new Exception("Unexpected configuration state [" + checkerSourceData.CheckMode.ToString() + "] in method [CheckGemaStatements.BusinessLogic.CheckGemaNA.IsAdministeredWork]");
                }
            }

            return isAdministered;
        }

        private static bool IsAdministeredByPublisher(Work reportedWork, HashSet<string> administeredPublishers)
        {
            // When no names are configured, every work counts as administered.
            if (administeredPublishers == null || administeredPublishers.Count() == 0)
                return true;


            // mindestens ein Publisher muss uns gehören
            List<Publisher> publishers = new List<Publisher>();
            // Unlike WorksEqual, this accepts GEMA as any of the society's names, not only the
            // first.
            var workRegisteredWithSociety = reportedWork.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Names.Contains("GEMA", StringComparer.InvariantCultureIgnoreCase));
            if (workRegisteredWithSociety != null)
            {
                foreach (var ownerShipShare in workRegisteredWithSociety.OwnershipShares)
                {
                    var ownerShipSharePublisher = ownerShipShare as OwnershipSharePublisher;
                    if (ownerShipSharePublisher != null)
                        publishers.Add(ownerShipSharePublisher.Publisher);
                }
            }
            // In publisher mode, a work is not administered if it has no GEMA registration or its
            // registration has no publisher shares.
            if (publishers.Count == 0)
                return false;

            foreach (var publisher in publishers)
            {
                // Contains with a comparer is the LINQ extension, so it scans the whole set
                // comparing display names ordinally and ignoring case, instead of using the set's
                // own lookup.
                if (administeredPublishers.Contains(publisher.NameDisplay, StringComparer.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// In author mode, a work is administered when any distinct author on its right shares has
        /// a display name in the configured set. Unlike publisher mode, a work with no authors at
        /// all counts as administered.
        /// </summary>
        private static bool IsAdministeredByAuthor(Work reportedWork, HashSet<string> administeredAuthors)
        {
            if (administeredAuthors == null || administeredAuthors.Count() == 0)
                return true;

            List<Author> authors = new List<Author>();
            foreach (var authorWorkRightShare in reportedWork.AuthorWorkRightShares)
            {
                if (!authors.Contains(authorWorkRightShare.Author))
                    authors.Add(authorWorkRightShare.Author);
            }
            if (authors.Count == 0)
                return true;

            foreach (var author in authors)
            {
                if (administeredAuthors.Contains(author.NameDisplay, StringComparer.OrdinalIgnoreCase))
                    return true;
            }

            return false;
        }


    }
}
