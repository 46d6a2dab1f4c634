using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// Nothing is initialised here, so every field stays null until set. WorkNumber is a long
    /// rather than an int. Count is a double?, so fractional counts per marking are possible, and
    /// null means no count, not zero.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/GemaNaWork")]
    [IsDependentClass(typeof(GemaNaEventU))]
    public class GemaNaWork : ItemBase
    {
		/// <summary>
        /// instantiation of the class GemaNaWork
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
		public GemaNaWork(string name) : base(name)
        {

        }

        ///
        ///Name des Komponisten
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/nameOfComposer")]
        public string NameOfComposer { get; set; }
        
        ///
        ///Name des Arrangeurs 
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/nameOfArranger")]
        public string NameOfArranger { get; set; }
        
        ///
        ///Titel des Werkes 
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/workTitle")]
        public string WorkTitle { get; set; }
        
        ///
        ///Werknummer
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/workNumber")]
        public long? WorkNumber { get; set; }
        
        ///
        ///Version der Werknummer
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/workVersionNumber")]
        public int? WorkVersionNumber { get; set; }
        
        ///
        ///Anzahl der Aufführungen auf einem Event (je Markierung)
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/count")]
        public double? Count { get; set; }
        
        ///
        ///komplexe Referenznummer von HKTO
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/referenceNumber")]
        public string ReferenceNumber { get; set; }
    }
}
