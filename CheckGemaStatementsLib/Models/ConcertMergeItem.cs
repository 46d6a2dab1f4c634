/*
 * Describes merging one concert into another: the target and source keys, plus which properties
 * take their value from the source. The constructor starts with an empty property set.
 */
using System.Collections.Generic;
using CheckGemaStatementsLib.Models.Enums;

namespace CheckGemaStatementsLib.Models
{
    public class ConcertMergeItem
    {
        public ConcertMappingKey TargetConcert { get; set; }
        public ConcertMappingKey SourceConcert { get; set; }
        public HashSet<ConcertMergeProperty> UsePropertyValuesFromSource { get; set; }

        public ConcertMergeItem()
        {
            this.UsePropertyValuesFromSource = new HashSet<ConcertMergeProperty>();
        }
    }
}
