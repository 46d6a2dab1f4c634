using BelnoLin.Individuals;
using DevFsSparql.RdfCreation;
using GalsaLin.Attributes;
using System.Linq;

namespace BelnoLin.Classes
{
    [RdfClass("http://creativeartefact.org/ontology/WorkTitle")]
    [IsDependentClass(typeof(Work))]
    public class WorkTitle : ItemBase
    {

        /// <summary>
        /// instantiation of the class WorkTitle
        /// </summary>
        /// <param name="name">
        /// The name parameter is set to rdfs:label
        /// </param>
        public WorkTitle(string name) : base(name)
        {
            WorkTitleType = EnumWorkTitleType.notSet;
        }

        /// <summary>
        /// Indicates the type of the work title, such as 'original title', or 'alternative title'.
        /// XML-Tag: WorkTitleType
        /// </summary>
        /// <value/>
        /// Range: [0..1]
        [RdfIndividual("http://creativeartefact.org/ontology/hasWorkTitleType")]
        public EnumWorkTitleType WorkTitleType { get; set; }
        
        /// <summary>
        /// xml:lang language tag
        /// </summary>
        /// <value/>
        [RdfLanguageProperty]
        public string LanguageTag { get; set; }

        /// <summary>
        /// Get or create for a title of a given type on a work. work must not be null, because its
        /// WorkTitles are read at once. Only a new title is added, so repeated calls do not create
        /// duplicates.
        /// </summary>
        public static WorkTitle Create(Work work, string title, EnumWorkTitleType titleType)
        {
            // A title matches when any of its names equals title, ignoring case under the current
            // culture, and its type is the same. "Yesterday" and "YESTERDAY" therefore share one
            // entry, and the casing first stored wins. The result can depend on the thread's
            // culture.
            var existing = work.WorkTitles.FirstOrDefault(x => 
                x.Names.Contains(title, System.StringComparer.CurrentCultureIgnoreCase)
                && x.WorkTitleType.Equals(titleType));
            if (existing != null)
            {
                return existing;
            }

            // The title text becomes the label. LanguageTag stays null.
            var workTitle = new WorkTitle(title);
            workTitle.WorkTitleType = titleType;
            work.WorkTitles.Add(workTitle);
            return workTitle;
        }
    }
}
