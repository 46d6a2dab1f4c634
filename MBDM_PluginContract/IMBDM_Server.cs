/*
 * Host contract passed to export and functionality plugins in Init: item lookup by type, ontology
 * graphs, namespace mapping and datastore.
 */
using GalsaLin.Logging;
using BelnoLin;
using System.Collections.Generic;
using VDS.RDF;
using VDS.RDF.Ontology;

namespace MBDM_PluginContract
{
    public interface IMBDM_Server
    {
        IEnumerable<ItemBase> GetAllItems(System.Type type, Log log);
        Dictionary<OntologyGraph, string> UserOntologies { get; }
        INamespaceMapper NamespaceMap { get; }
        ItemBaseDatastore Datastore { get; }
    }
}
