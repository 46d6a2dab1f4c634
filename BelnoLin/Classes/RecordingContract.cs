/*
 * Ties an artist, a label and a release group together with begin and end strings; unlike its
 * neighbours, none of its members carry ontology attributes.
 */
#pragma warning disable 1591

namespace BelnoLin.Classes
{
    public class RecordingContract : ItemBase
    {
        public RecordingContract(string name) : base(name)
        {
        }

        public string Begin { get; set; }

        public string End { get; set; }

        public Artist ContractedArtist { get; set; }

        public Label ContractedLabel { get; set; }

        public ReleaseGroup ContractedReleaseGroup { get; set; }
    }
}
