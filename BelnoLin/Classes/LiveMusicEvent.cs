/*
 * Holds one live music event: begin and end as DateTimeValueWrapper values, the performances,
 * organiser, venue, and several free-text or nullable details, each tagged with an ontology
 * property through RdfProperty. The class is marked independent, while LivePerformance declares
 * itself dependent on it, so performances are reached through the Performances list here.
 */
using System.Collections.Generic;
using GalsaLin.Extensions;
using DevFsSparql.RdfCreation;
using BelnoLin.ValueWrapper;

#pragma warning disable 1591

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/LiveMusicEvent")]
    [IsIndependentClass]
    public class LiveMusicEvent : ItemBase
    {
        public LiveMusicEvent(string name) : base(name)
        {
            // Performances has a private setter, so this list is the only instance; callers add to
            // it rather than replace it, and it is not null after construction.
            Performances = new List<LivePerformance>();
        }

        [RdfProperty("http://creativeartefact.org/ontology/begin")]
        public DateTimeValueWrapper Begin { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/end")]
        public DateTimeValueWrapper End { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/eventPerformance")]
        public List<LivePerformance> Performances { get; private set; }

        [RdfProperty("http://creativeartefact.org/ontology/organisedBy")]
        public Organiser Organiser { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/takesPlaceAt")]
        public Venue Venue { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/eventType")]
        public string EventType { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/eventRoom")]
        public string EventRoom { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/admission")]
        public string Admission { get; set; }

        /// <summary>
        /// Null leaves the guest-count answer unset, which stays distinct from false.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/lessThan10Guests")]
        public bool? LessThanTenGuests { get; set; }

        /// <summary>
        /// StartTime and EndTime are plain strings, unlike Begin and End; nothing in this class
        /// parses them.
        /// </summary>
        [RdfProperty("http://creativeartefact.org/ontology/startTime")]
        public string StartTime { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/endTime")]
        public string EndTime { get; set; }

        [RdfProperty("http://creativeartefact.org/ontology/segment")]
        public int? Segment { get; set; }
    }
}
