using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using BelnoLin.ValueWrapper;
using System.Collections.Generic;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Paket für jedes Event
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/GemaNaEventU")]
    [IsDependentClass(typeof(GemaNaU))]
    public class GemaNaEventU : ItemBase
    {
        /// <summary>
        /// instantiation of the class GemaNaEventU
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public GemaNaEventU(string name) : base(name)
        {
            // Performances starts empty, but it has a public setter and can later be replaced or
            // set to null. Each performance stands for one band and carries that band's works.
            // This keeps the event and work records of one event in separate objects instead of
            // one flat list. Segment is documented as 1 to 9, but this class stores any int or
            // null.
            Performances = new List<GemaNaPerformanceU>();
        }

        ///
        ///Offizieller Start des Events
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/begin")]
        public DateTimeValueWrapper Begin { get; set; }

        ///
        ///Offizielles Ende des Events
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/end")]
        public DateTimeValueWrapper End { get; set; }
        
        ///
        ///Postleitzahl und Ort des Events
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/postalcodeAndCity")]
        public string PostalcodeAndCity { get; set; }
        
        ///
        ///Name des Veranstalter des Events
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/nameOfOrganiser")]
        public string NameOfOrganiser { get; set; }
        
        ///
        ///Segment, 1 bis 9 
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/segment")]
        public int? Segment { get; set; }
        
        ///
        ///Name des Venues
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/nameOfVenue")]
        public string NameOfVenue { get; set; }
        
        ///
        ///Um Performances geordnet wiederzugeben, je eine Performance = ein Band
        /// Zu jedem Band muss die GemaNaUWork-Liste des Bands durchiteriert werden und so die GemaNaU sinnvoll gefüllt werden.
        /// Dabei nicht die Klasse GemaNaU wiederverwenden, da facts (EventRecord und WorkRecord) sonst alle in einer Liste sind.
        /// Vererbungsbeziehungen zwischen den Klassen existieten nicht (nicht gewünscht)
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/hasGemaNaUPerformance")]
        public List<GemaNaPerformanceU> Performances { get; set; }
    }
}
