using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using System.Collections.Generic;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Zugehörige Performances zu den jeweiligen Events
    /// Statt mit WorkRecord wird hier mit Bands gearbeitet (WorkRecord entspricht z.B. jede Zeile in GemaliveTRepAdnVP)
    /// Diese dann zu Bands mit den zugehörigen Title-Records verbinden.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/GemaNaPerformanceU")]
    [IsDependentClass(typeof(GemaNaEventU))]
    public class GemaNaPerformanceU : ItemBase
    {
		/// <summary>
        /// instantiation of the class GemaNaPerformanceU
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
		public GemaNaPerformanceU(string name) : base(name)
        {
            // Works starts empty and has a public setter. StartTime is a plain string that
            // includes its offset, e.g. "+0200" for local time. It is not parsed or converted to
            // UTC here, so comparing two start times as strings is only meaningful for the same
            // offset.
            Works = new List<GemaNaWork>();
        }

        ///
        ///Beginn der Performance inkl Zeitzone (+0200) -- also lokale Zeit
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/startTime")]
        public string StartTime { get; set; }
        
        ///
        ///Name des Kapellenmeisters (angesetzt?)
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/bandLeaderName")]
        public string NameOfBandleader { get; set; }
        
        ///
        ///Name der Band
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/nameOfBand")]
        public string NameOfBand { get; set; }

        ///
        ///Zur Performance gehörige Werke
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/hasGemaNaUWork")]
        public List<GemaNaWork> Works { get; set; }
    }
}
