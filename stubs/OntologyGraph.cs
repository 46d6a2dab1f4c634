// Stand-in for VDS.RDF.Ontology.OntologyGraph of the package dotNetRdf.Ontology, which is not
// served here. BelnoLin and MBDM_PluginContract use it only as a graph, so it is a plain Graph
// of dotNetRdf.Core.
namespace VDS.RDF.Ontology
{
    public class OntologyGraph : Graph
    {
    }
}
