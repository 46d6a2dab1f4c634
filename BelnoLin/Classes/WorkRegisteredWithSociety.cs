/*
 * Registration of a work with one collecting society, holding the society, the society's work
 * number, dates and ownership shares. Create reuses an existing registration for the same society
 * rather than adding a second one, and it logs a warning when a different number arrives.
 */
using GalsaLin.Logging;
using DevFsSparql.RdfCreation;
using BelnoLin.ValueWrapper;
using System.Collections.Generic;
using System.Linq;

namespace BelnoLin.Classes {
    [RdfClass("http://creativeartefact.org/ontology/WorkRegisteredWithSociety")]
    [IsDependentClass(typeof(Work))]
    public class WorkRegisteredWithSociety : ItemBase {
        public WorkRegisteredWithSociety(string name) : base(name) {
            // A HashSet, so adding an OwnershipShare equal to one already held leaves the set
            // unchanged.
            OwnershipShares = new HashSet<OwnershipShare>();
        }

        [MustBeEqualForListItemComparing]
        [IsKey("socKey")]
        [RdfProperty("http://creativeartefact.org/ontology/registeredWithSociety")]
        public CopyrightCollectingSociety CopyrightCollectingSociety { get; set; }

        [IsKey("socKey")]
        [RdfProperty("http://creativeartefact.org/ontology/societyWorkNumber")]
        public string SocietyWorkNumber { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/registrationDate")]
        public DateTimeValueWrapper RegistrationDate { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/lastUpdate")]
        public DateTimeValueWrapper LastUpdate { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/hasOwnershipShare")]
        public HashSet<OwnershipShare> OwnershipShares { get; set; }

        /// <summary>
        /// Looks up an existing registration by comparing societies with Equals. If one is found, a
        /// blank stored number is filled from worknumber, while a different stored number is kept
        /// and a DataIntegrity warning is logged. For example, with stored "123" and new "456", the
        /// registration is returned still holding "123". Otherwise a new registration named
        /// "&lt;work Display&gt; at &lt;society Display&gt;" is added to the work and returned.
        /// </summary>
        public static WorkRegisteredWithSociety Create(Work work, CopyrightCollectingSociety copyrightCollectingSociety, string worknumber, Log log) {
            var workRegisteredWithSociety = work.WorkRegisteredWithSocieties.FirstOrDefault(x => x.CopyrightCollectingSociety.Equals(copyrightCollectingSociety));
            if (workRegisteredWithSociety != null) {
                if (string.IsNullOrWhiteSpace(workRegisteredWithSociety.SocietyWorkNumber)) {
                    workRegisteredWithSociety.SocietyWorkNumber = worknumber;
                }
                // Runs after the fill-in above, so a blank number that was just replaced by
                // worknumber compares equal and logs nothing.
                if(!string.Equals(workRegisteredWithSociety.SocietyWorkNumber, worknumber)) {
                    log.Add($"Unable to create the society registration for work [{work.Display}] at society [{copyrightCollectingSociety.Display}], because there already exists a registration with the worknumber [{ workRegisteredWithSociety.SocietyWorkNumber }] and you tried to create a registration with the worknumber [{ worknumber }]. There should only be EXACTLY ONE registration for a work at any given society. We are using the existing worknumber, ignoring the new one.", EnumLogLevel.Warning, LogMsgType.DataIntegrity);
                }
                return workRegisteredWithSociety;
            }
            var name = work.Display + " at " + copyrightCollectingSociety.Display;
            var result = new WorkRegisteredWithSociety(name);
            result.CopyrightCollectingSociety = copyrightCollectingSociety;
            result.SocietyWorkNumber = worknumber;
            work.WorkRegisteredWithSocieties.Add(result);
            return result;
        }
    }
}
