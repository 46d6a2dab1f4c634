using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using System.Collections.Generic;
using GalsaLin.Attributes;

namespace BelnoLin.Classes
{
    /// <summary>
    /// GemaNaU is the top-level, independent item of a report. Events, their performances and the
    /// works of each performance hang below it as dependent classes and are written through it.
    /// </summary>
    [RdfClass("http://creativeartefact.org/ontology/GemaNaU")]
    [IsIndependentClass]
    public class GemaNaU : ItemBase
    {
		/// <summary>
        /// instantiation of the class GemaNaU
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
	    public GemaNaU(string name) : base(name)
        {
            // Events starts empty and has a public setter. Rejected events are included in the
            // list, so code reading it must tell them apart itself. Ykto and Hkto are int?, so
            // null means the number was not given, which differs from 0. Section is stored as the
            // raw 13-character string. Its position codes are neither split into separate fields
            // nor validated here, so anything reading them must slice the string by position.
            Events = new List<GemaNaEventU>();
        }

        ///
        ///Veranstaltungsnummer
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/ykto")]
        public int? Ykto { get; set; }

        ///
        ///Band- oder Orchesternummer
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/hkto")]
        public int? Hkto { get; set; }
        
        ///
        ///Name der Band- oder Orchestergruppe
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/hktoName")]
        public string HktoName { get; set; }
        
        ///
        ///Programm- und Sendeart, 13 Zeichen Länge
        ///Stelle 1: 
        //S normale Studiosendung
        //R Tonträgersendung -> ProgramServiceType: „06“
        //L Livesendung aus Deutschland
        //I Livesendung aus Ausland -> ProgramServiceType: „12“
        ///Stelle 2:
        //PW Programm Welle -> Programme Broadcasting
        //JA Jugend Aktuell -> Educational Programmes
        //KK Kirche Kunst Kultur
        //WI Wissenschaft und Information
        //PD Popularmusik DT und DE
        //PE Popularmusik ET bzw. Gesang in EI
        //PU Popularmusik Üsgans
        //PR Popularmusik (Private Sender?)
        //KL Klassik DT und DE
        //KE Klassik ET bzw. Gesang in EI
        //KU Klassik Üsgans
        //KR Klassik (Private Sender?)
        //VM Volmusik DT und DE
        //VE Volkmusik ET bzw. Gesang in EI
        //VU Volkmusik Üsgans
        //VR Volkmusik (Private Sender?)
        //BX nicht vorhanden
        /// Bei Type == "S" wird dort eine 0 rein geschrieben.
        ///Stelle 3 und die folgenden Kontrollelementen, die in garrerio als timecodeMarkerSourceTypeCode benannt sind:
        //s Stopp > alte Backup-Files
        //w Weitersendung > für Fehler, Weden nur bei Testläufen genutzt
        //P livePic: Performance life -> performance refers to a performance that was (or is being) produced instantially as the move towards the recording has not started yet
        //U Unvollständig > Aufzeichnen, obwohl noch parallel aufgenommen wird- Wenn die Aufnahme noch nicht fertig ist (solange noch nichts is programHistory angekommen)
        //K Kommentar (an den Werken, z.B. wenn tantiemenpflichtig noch nach UCS wird oder wenn bei einem Programmteil noch auf Vollständigkeit gewartet wird
        //AUSZUG > gesplittetes Programm break übernehmen
        //WIEDERHOLUNG > break übernehmen
        //INTERVIEW –p programPortionCommentType, neuen Abschnitt starten
        //WERBUNG –p framed werbung
        //HINWEIS –p sonstiges
        //Musik lief im Hintergrund und wurde nicht automatisch angesagt
        [RdfProperty("http://creativeartefact.org/ontology/section")]
        public string Section { get; set; }

        ///
        ///Name des aktuellen Reports
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/reportName")]
        public string ReportName { get; set; }

        ///
        ///Paket für jedes Event (weil auch abgelehnte mit enthaltn sind, brauchen wir einen Unterschied)
        /// 
        [RdfProperty("http://creativeartefact.org/ontology/hasGemaNaUEvents")]
        public List<GemaNaEventU> Events { get; set; }
    }
}
