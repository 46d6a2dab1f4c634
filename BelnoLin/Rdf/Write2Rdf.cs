/*
 * Converts every ItemBase in a datastore into triples of one in-memory dotNetRDF graph, using
 * reflection over class and property attributes. CreateGraph walks the items. CreateUriForObject
 * types each item and hands it to CreatePropertiesForObject, which classifies every public
 * property with GetKindOfProperty and dispatches to a CreateTriple4 method. Referenced items
 * recurse back into CreateUriForObject. Two caches are shared through the whole walk: doneCache
 * stops an item from being typed twice and breaks reference cycles, and propertyCache holds each
 * runtime type's reflected properties. Predicates come from GetUriNode4Predicate, which can mark a
 * predicate as inverse so that subject and object are swapped.
 */
using GalsaLin.Extensions;
using GalsaLin.Logging;
using DevFsSparql.RdfCreation;
using BelnoLin.ValueWrapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using VDS.RDF;

namespace BelnoLin.Rdf
{
public class Write2Rdf
{
    /// <summary>
    /// Converts a ItemBaseDatastore to Rdf.
    /// </summary>
    /// <param name="graphIri">The IRI of the named graph.</param>
    /// <param name="uriFragment">The fragment identifier used for the creation of URIs for instances.</param>
    /// <param name="log">The log.</param>
    /// <param name="source">The source which shall be converted.</param>
    /// <param name="namespaceMapOfDatabaseOntology">The namespace map of database ontology.</param>
    /// <returns></returns>
    /// <exception cref="System.Exception">
    /// The rdf creater doesn't support lists of lists (f.e. List&lt;List&lt;object&gt;&gt;). Please change your datastructure in order to use the converter.
    /// or
    /// An inverse property cannot be declared for a primitiv, because a literal node cannot be the subject.
    /// </exception>
    public static IGraph CreateGraph(string graphIri, string uriFragment, Log log, ItemBaseDatastore source, INamespaceMapper namespaceMapOfDatabaseOntology)
    {
        //configure named graph
        IGraph rdfCreation = new Graph();
        // The base URI is also used by CreateTriple4UnknownProperties to resolve predicate keys
        // that are not absolute URIs.
        rdfCreation.BaseUri = new Uri(graphIri);
        rdfCreation.NamespaceMap.AddNamespace("welrano", new Uri("http://creativeartefact.org/ontology/"));
        // New item URIs are written as "res:" plus a GUID, so each one expands to graphIri, then
        // uriFragment, then the GUID, joined with nothing in between; the fragment must therefore
        // supply any separator.
        rdfCreation.NamespaceMap.AddNamespace("res", new Uri($"{graphIri}{uriFragment}"));
        rdfCreation.NamespaceMap.Import(namespaceMapOfDatabaseOntology);

        //Prepare return. Perform the actual conversion.
        HashSet<ItemBase> doneCache = new HashSet<ItemBase>();
        // Holds reflected properties keyed by runtime type, so GetProperties runs once per
        // concrete class for the whole conversion.
        Dictionary<Type, PropertyInfo[]> propertyCache = new Dictionary<Type, PropertyInfo[]>();
        foreach (ItemBase item in source.GetAll)
        {
            // The returned URI is not needed here; the triples are added to the graph as a side
            // effect.
            CreateUriForObject(rdfCreation, item, doneCache, propertyCache, log);
        }

        return rdfCreation;
    }

    private static IUriNode CreateUriForObject(IGraph graph, ItemBase item, HashSet<ItemBase> doneCache, Dictionary<Type, PropertyInfo[]> propertyCache, Log log)
    {
        // An item that has already been handled returns its existing URI at once. This is what
        // ends the recursion when items reference each other.
        if (doneCache.Contains(item)) return item.Uri;

        Type typeOfObject = item.GetType();

        // When both attributes are present, the static RdfClass IRI is used and the conditional
        // resolver is never called.
        RdfClassAttribute currentRdfClassAttribute = typeOfObject.GetCustomAttribute(typeof(RdfClassAttribute)) as RdfClassAttribute;
        RdfConditionalClassAttribute currentRdfConditionalClassAttribute = typeOfObject.GetCustomAttribute(typeof(RdfConditionalClassAttribute)) as RdfConditionalClassAttribute;

        // Items whose type has neither attribute get no triples, and their current Uri, which may
        // be null, is returned unchanged.
        if (currentRdfClassAttribute != null || currentRdfConditionalClassAttribute != null)
        {
            // The conditional resolver is called with the item itself, so the RDF class can depend
            // on the item's property values.
            Uri classUri = currentRdfClassAttribute != null ?
                    currentRdfClassAttribute.ClassName :
                    currentRdfConditionalClassAttribute.ConditionalClassResolverMethod.Invoke(item);

            //create uri for the object
            if (item.Uri == null) item.Uri = graph.CreateUriNode($"res:{Guid.NewGuid().ToString()}");

            // A URI is minted only when the item has none, so a URI assigned earlier is kept. The
            // rdf:type triple then links that URI to the chosen class.
            graph.Assert(item.Uri, graph.CreateUriNode(new Uri(@"http://www.w3.org/1999/02/22-rdf-syntax-ns#type")), graph.CreateUriNode(classUri));
            // The item is marked done before its properties are written, so a reference back to it
            // during the recursion returns its URI instead of processing it again.
            doneCache.Add(item);

            CreatePropertiesForObject(graph, item, doneCache, propertyCache, log);
        }

        return item.Uri;
    }

    private static void CreatePropertiesForObject(IGraph graph, ItemBase subjectItem, HashSet<ItemBase> doneCache, Dictionary<Type, PropertyInfo[]> propertyCache, Log log)
    {
        // The cache key is the runtime type, not the declared type, so each subclass gets its own
        // entry.
        if (!propertyCache.TryGetValue(subjectItem.GetType(), out PropertyInfo[] properties))
        {
            properties = subjectItem.GetType().GetProperties();
            propertyCache.Add(subjectItem.GetType(), properties);
        }

        foreach (PropertyInfo property in properties)
        {
            // Every public property is read, including properties without RDF attributes.
            // Properties for which GetUriNode4Predicate finds no predicate produce no triples
            // later.
            object propertyValue = property.GetValue(subjectItem);
            KindOfProperty kind = GetKindOfProperty(property, log);

            // Values that ItemBase.IsEmpty rejects are skipped, and so are properties classified
            // as Null or Indeterminate.
            if (!ItemBase.IsEmpty(propertyValue) && kind != KindOfProperty.Null && kind != KindOfProperty.Indeterminate)
            {
                //create triple
                if (kind == KindOfProperty.Primitive)
                {
                    CreateTriple4Primitive(graph, subjectItem.Uri, property, propertyValue, log);
                }
                else if (kind == KindOfProperty.List)
                {
                    // Each element is classified by its own runtime type, not by the collection's
                    // element type. For example, a HashSet<int> yields entries classified as
                    // Primitive, and each entry becomes a separate triple with the same predicate.
                    foreach (object entry in (IEnumerable)propertyValue)
                    {
                        //create triple for each value
                        KindOfProperty listKind = GetKindOfProperty(entry.GetType(), log);
                        if (listKind == KindOfProperty.Primitive)
                            CreateTriple4Primitive(graph, subjectItem.Uri, property, entry, log);
                        else if (listKind == KindOfProperty.List)//actually this case should never happen
                            throw new Exception("The rdf creater doesn't support lists of lists (f.e. List<List<object>>). Please change your datastructure in order to use the converter.");
                        else if (listKind == KindOfProperty.Enum)
                        {
                            CreateTriple4Enum(graph, subjectItem, property, entry, log);
                        }
                        else if (listKind == KindOfProperty.UnknownPropertyContainer)
                        {
                            log.Add($"Unknown Property container should never be elements of an enumeration (Class: [{subjectItem.GetType().Name}], Property: [{property.Name}]).", EnumLogLevel.Warning, LogMsgType.Internal);
                            // This break leaves the whole list, not only the current entry, so the
                            // remaining elements of this property are not written.
                            break;
                        }
                        else if (listKind == KindOfProperty.ItemBase)
                        {
                            ItemBase listEntry = entry as ItemBase;

                            if (listEntry != null)
                                CreateTriple4Class(graph, subjectItem.Uri, property, listEntry, doneCache, propertyCache, log);
                            else
                                log.Add($"Unable to create a Triple for the non-ItemBase list-property [{property.Name}] of class [{subjectItem.GetType().Name}].", EnumLogLevel.Warning, LogMsgType.Internal);
                        }
                        else if (listKind == KindOfProperty.PropertyBase)
                        {
                            // Only the date wrapper is written. Entries of any other
                            // ValueWrapperBase subclass are skipped without a log entry.
                            if (entry is DateTimeValueWrapper dateTimeValueWrapper)
                                CreateTriple4DateTime(graph, subjectItem.Uri, property, dateTimeValueWrapper, log);
                        }
                    }
                }
                else if (kind == KindOfProperty.Enum)
                {
                    CreateTriple4Enum(graph, subjectItem, property, propertyValue, log);
                }
                else if (kind == KindOfProperty.UnknownPropertyContainer)
                {
                    // The property value itself is not used; the item's UnrecognizedEntries
                    // dictionary is written in its place.
                    CreateTriple4UnknownProperties(graph, subjectItem, log);
                }
                else if (kind == KindOfProperty.ItemBase)
                {
                    // Classification uses the declared property type, so this cast is expected to
                    // succeed. The log entry covers a value that turns out not to be an ItemBase.
                    ItemBase referencedItem = propertyValue as ItemBase;

                    if (referencedItem != null)
                        CreateTriple4Class(graph, subjectItem.Uri, property, referencedItem, doneCache, propertyCache, log);
                    else
                        log.Add($"Unable to create a Triple for the non-ItemBase property [{property.Name}] of class [{subjectItem.GetType().Name}].", EnumLogLevel.Warning, LogMsgType.Internal);
                }
                else if (kind == KindOfProperty.PropertyBase)
                {
                    if (propertyValue is DateTimeValueWrapper dateTimeValueWrapper)
                        CreateTriple4DateTime(graph, subjectItem.Uri, property, dateTimeValueWrapper, log);
                }
            }
        }
    }

    /// <summary>
    /// PropertyBase marks subclasses of the generic ValueWrapperBase. Null and Indeterminate cause
    /// a property to be skipped.
    /// </summary>
    private enum KindOfProperty
    {
        Primitive,
        Enum,
        List,
        ItemBase,
        UnknownPropertyContainer,
        Null,
        Indeterminate,
        PropertyBase
    }
    private static KindOfProperty GetKindOfProperty(PropertyInfo property, Log log)
    {
        if (property == null) return KindOfProperty.Null;

        // The attribute check runs before the type check, so a property marked as holding
        // unrecognized entries is treated as that container whatever its type.
        if (property.GetCustomAttribute<RdfUnrecognizedEntriesAttribute>(true) != null) return KindOfProperty.UnknownPropertyContainer;

        return GetKindOfProperty(property.PropertyType, log);
    }

    private static KindOfProperty GetKindOfProperty(Type type, Log log)
    {
        if (type == null) return KindOfProperty.Null;

        // The order of these checks matters. Wrappers are tested first, and enums are tested
        // before the value-type test because enums are value types and would otherwise be treated
        // as primitives.
        if (type.IsSubClassOfGeneric(typeof(ValueWrapperBase<>))) return KindOfProperty.PropertyBase;

        if (type.IsEnum) return KindOfProperty.Enum;

        //primitive always to be first!
        if (type.IsValueType || type.Equals(typeof(string))) return KindOfProperty.Primitive;

        // Only reference types other than string get this far. Because string implements
        // IEnumerable, it would be classified as a List if the primitive test did not come first.
        if (type.GetInterface("IEnumerable") != null) return KindOfProperty.List;

        // IsSubclassOf excludes ItemBase itself, so a value whose runtime type is exactly ItemBase
        // is Indeterminate.
        if (type.IsSubclassOf(typeof(ItemBase))) return KindOfProperty.ItemBase;

        return KindOfProperty.Indeterminate;
    }

    /// <summary>
    /// The static RdfIndividual mapping takes precedence over the conditional one. If neither
    /// attribute is present, nothing is written and nothing is logged.
    /// </summary>
    private static void CreateTriple4Enum(IGraph graph, ItemBase item, PropertyInfo property, object enumValue, Log log)
    {
        PredicateInfo predicate = GetUriNode4Predicate(graph, property, enumValue, log);
        RdfIndividualAttribute rdfIndividualAttribute = property.GetCustomAttribute(typeof(RdfIndividualAttribute)) as RdfIndividualAttribute;
        RdfConditionalIndividualAttribute conditionalRdfIndividualAttribute = property.GetCustomAttribute(typeof(RdfConditionalIndividualAttribute)) as RdfConditionalIndividualAttribute;

        if (rdfIndividualAttribute != null)
        {
            RdfIndividualEnumValueAttribute rdfIndividualEnumValueAttribute = null;
            // The enum member is found by its name, for example value Bar of an enum looks up
            // field Bar, and that member's attribute supplies the individual IRI.
            rdfIndividualEnumValueAttribute = enumValue.GetType().GetField(enumValue.ToString()).GetCustomAttribute(typeof(RdfIndividualEnumValueAttribute)) as RdfIndividualEnumValueAttribute;

            if (rdfIndividualEnumValueAttribute != null)
                graph.Assert(item.Uri, predicate.UriNode, graph.CreateUriNode(new Uri(rdfIndividualEnumValueAttribute.IndividualValue)));
            else
                log.Add($"Unable to retrieve the uri for the enum-Value [{enumValue.ToString()}] of the enum [{enumValue.GetType().Name}].", EnumLogLevel.Warning, LogMsgType.Internal);
        }
        else if (conditionalRdfIndividualAttribute != null && predicate != null)
        {
            // The resolver receives the owning item, not the enum value, and the ToString of its
            // result must parse as an absolute URI.
            object enumConditionalIndividual = conditionalRdfIndividualAttribute.ConditionalIndividualResolverMethod.Invoke(item);

            if (enumConditionalIndividual != null)
                graph.Assert(item.Uri, predicate.UriNode, graph.CreateUriNode(new Uri(enumConditionalIndividual.ToString())));
            else
                log.Add($"Unable to retrieve the uri for the enum-Value [{enumValue.ToString()}] of the enum [{enumValue.GetType().Name}] of the resolver method.", EnumLogLevel.Warning, LogMsgType.Internal);
        }
    }

    private static void CreateTriple4Class(IGraph graph, IUriNode subject, PropertyInfo property, ItemBase item, HashSet<ItemBase> doneCache, Dictionary<Type, PropertyInfo[]> propertyCache, Log log)
    {
        //resolve rdf predicate
        PredicateInfo predicate = GetUriNode4Predicate(graph, property, item, log);

        // Without a predicate attribute the reference is dropped silently.
        if (predicate != null)
        {
            Type typeOfItem = item.GetType();
            RdfClassAttribute rdfClass = typeOfItem.GetCustomAttribute(typeof(RdfClassAttribute)) as RdfClassAttribute;
            RdfConditionalClassAttribute conditionalRdfClass = typeOfItem.GetCustomAttribute(typeof(RdfConditionalClassAttribute)) as RdfConditionalClassAttribute;

            //rdf class
            if (rdfClass != null || conditionalRdfClass != null)
            {
                // The referenced item is typed and its properties are written recursively, or its
                // existing URI is returned if it is already done. An inverse predicate makes the
                // referenced item the subject.
                IUriNode uri = CreateUriForObject(graph, item, doneCache, propertyCache, log);
                if (uri != null)
                    if (predicate.IsInverse)
                        graph.Assert(uri, predicate.UriNode, subject);
                    else
                        graph.Assert(subject, predicate.UriNode, uri);
            }
            //just a string entry
            else
            {
                // This path is for an ItemBase whose type has no RDF class attribute. Its ToString
                // value, or a resolver result, is used as an individual IRI, or failing that as a
                // literal.
                RdfIndividualAttribute rdfIndividual = property.GetCustomAttribute(typeof(RdfIndividualAttribute)) as RdfIndividualAttribute;
                RdfConditionalIndividualAttribute conditionalRdfIndividual = property.GetCustomAttribute(typeof(RdfConditionalIndividualAttribute)) as RdfConditionalIndividualAttribute;

                //rdf individual (primitive?)
                if (rdfIndividual != null)
                {
                    if (item.GetType().IsEnum)
                    {
                        RdfIndividualEnumValueAttribute rdfIndividualEnumValueAttribute = null;
                        rdfIndividualEnumValueAttribute = item.GetType().GetField(item.ToString()).GetCustomAttribute(typeof(RdfIndividualEnumValueAttribute)) as RdfIndividualEnumValueAttribute;

                        if (rdfIndividualEnumValueAttribute != null)
                            graph.Assert(subject, predicate.UriNode, graph.CreateUriNode(new Uri(rdfIndividualEnumValueAttribute.IndividualValue)));
                    }
                    else
                    {
                        // A blank ToString produces no triple; any other value must be an absolute
                        // URI.
                        if (!string.IsNullOrWhiteSpace(item.ToString()))
                            graph.Assert(subject, predicate.UriNode, graph.CreateUriNode(new Uri(item.ToString())));
                    }
                }
                //conditional rdf individual (primitive?)
                else if (conditionalRdfIndividual != null)
                {
                    // As with enums, the resolver receives the item, and its result is converted
                    // to a URI through ToString.
                    object conditionalIndividual = conditionalRdfIndividual.ConditionalIndividualResolverMethod.Invoke(item);

                    if (conditionalIndividual != null)
                        graph.Assert(subject, predicate.UriNode, graph.CreateUriNode(new Uri(conditionalIndividual.ToString())));
                }
                //literal node
                else
                {
                    // With no individual mapping at all, the item is written as a literal of its
                    // ToString value.
                    CreateTriple4Primitive(graph, subject, property, item, log);
                }
            }
        }
    }

    private static void CreateTriple4Primitive(IGraph graph, IUriNode subject, PropertyInfo property, object item, Log log)
    {
        // The literal is the ToString value, in the language tag's language when the tag is
        // non-blank, unless one of the type checks below formats it differently.
        PredicateInfo predicate = GetUriNode4Predicate(graph, property, item, log);
        // The language tag is looked up even when no predicate is found, and in that case the
        // result is unused.
        string tag = GetLanguageOfObject(property, item);

        if (predicate != null)
        {
            // A literal cannot be the subject of a triple, so an inverse predicate here is treated
            // as a configuration error and an exception is thrown instead of the value being
            // skipped.
            if (predicate.IsInverse) throw new Exception("An inverse property cannot be declared for a primitiv, because a literal node cannot be the subject.");

            if (item.GetType() == typeof(bool?))
            {
                if (item != null) graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode(((bool?)item).Value ? "true" : "false"));
            }
            else if (item.GetType() == typeof(bool))
            {
                // Lowercase words are written so the literal does not take the capitalised form
                // that bool.ToString produces.
                graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode((bool)item ? "true" : "false"));
            }
            else if (item.GetType() == typeof(int?))
            {
                if (item != null) graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode(((int?)item).Value.ToString()));
            }
            else if (item.GetType() == typeof(double))
            {
                // The invariant culture keeps the decimal point stable, for example 1.5 stays
                // "1.5" instead of becoming "1,5" under a comma-decimal culture.
                graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode(((double)item).ToString(CultureInfo.InvariantCulture)));
            }
            else if (string.IsNullOrWhiteSpace(tag))
                graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode(item.ToString()));
            else
                graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode(item.ToString(), tag));
        }
    }

    private static void CreateTriple4DateTime(IGraph graph, IUriNode subject, PropertyInfo property, DateTimeValueWrapper item, Log log)
    {
        PredicateInfo predicate = GetUriNode4Predicate(graph, property, item, log);

        if (predicate != null)
        {
            if (predicate.IsInverse) throw new Exception("An inverse property cannot be declared for a primitiv, because a literal node cannot be the subject.");

            // The source text of the wrapper is written, not the parsed DateTime, so the literal
            // keeps its format. The literal has no datatype.
            graph.Assert(subject, predicate.UriNode, graph.CreateLiteralNode(item.OriginalValue));
        }
    }

    /// <summary>
    /// Each unrecognized entry becomes one literal triple. Its dictionary key is used as the
    /// predicate, and one key may hold several values.
    /// </summary>
    private static void CreateTriple4UnknownProperties(IGraph graph, ItemBase subjectItem, Log log)
    {
        foreach (String key in subjectItem.UnrecognizedEntries.Keys)
        {
            foreach (String entry in subjectItem.UnrecognizedEntries[key])
            {
                IUriNode predicate = null;
                // A key that is not an absolute URI makes the Uri constructor throw. The fallback
                // then resolves the key relative to the graph's base URI.
                try { predicate = graph.CreateUriNode(new Uri(key)); }
                catch (Exception)
                {
                    Uri uriFragment = new Uri(graph.BaseUri, key);
                    predicate = graph.CreateUriNode(uriFragment);
                }

                if (predicate != null)
                    graph.Assert(subjectItem.Uri, predicate, graph.CreateLiteralNode(entry));
                else
                    log.Add($"Unable to create predicate for [{key}]. Value [{entry}] could not be saved.", EnumLogLevel.Warning, LogMsgType.Internal);
            }
        }
    }

    /// <summary>
    /// Attributes are checked in a fixed order: RdfProperty, then RdfReverseProperty (the only
    /// inverse case), then RdfConditionalProperty, then RdfIndividual's name. If none is present
    /// the method returns null, and callers then write nothing.
    /// </summary>
    private static PredicateInfo GetUriNode4Predicate(IGraph graph, PropertyInfo property, object item, Log log)
    {
        RdfPropertyAttribute rdfProperty = property.GetCustomAttribute(typeof(RdfPropertyAttribute)) as RdfPropertyAttribute;

        if (rdfProperty != null)
        {
            return new PredicateInfo(graph.CreateUriNode(new Uri(rdfProperty.PropertyName)), false);
        }
        else
        {
            RdfReversePropertyAttribute rdfReverseProperty = property.GetCustomAttribute(typeof(RdfReversePropertyAttribute)) as RdfReversePropertyAttribute;

            if (rdfReverseProperty != null)
            {
                return new PredicateInfo(graph.CreateUriNode(new Uri(rdfReverseProperty.PropertyName)), true);
            }
            else
            {
                RdfConditionalPropertyAttribute conditionalRdfProperty = property.GetCustomAttribute(typeof(RdfConditionalPropertyAttribute)) as RdfConditionalPropertyAttribute;

                if (conditionalRdfProperty != null)
                {
                    // For list properties, the resolver receives the single entry being written,
                    // not the whole collection or the owning item.
                    string propertyName = conditionalRdfProperty.ConditionalPropertyResolverMethod.Invoke(item);
                    return new PredicateInfo(graph.CreateUriNode(new Uri(propertyName)), false);
                }
                else
                {
                    RdfIndividualAttribute rdfIndividual = property.GetCustomAttribute(typeof(RdfIndividualAttribute)) as RdfIndividualAttribute;

                    if (rdfIndividual != null)
                    {
                        return new PredicateInfo(graph.CreateUriNode(new Uri(rdfIndividual.IndividualName)), false);
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A RdfLanguageTag on the property takes precedence. Otherwise the runtime type of the value
    /// itself is scanned, not the owning class, and the first property marked with
    /// RdfLanguageProperty supplies the tag. If neither is found, null is returned and the literal
    /// is written without a language.
    /// </summary>
    private static string GetLanguageOfObject(PropertyInfo property, object item)
    {
        RdfLanguageTagAttribute languageTag = property.GetCustomAttribute(typeof(RdfLanguageTagAttribute)) as RdfLanguageTagAttribute;
        if (languageTag != null)
            return languageTag.LanguageTag;

        //search in parent class for languagetagattribute
        PropertyInfo[] parentClassProperties = item.GetType().GetProperties();
        foreach (PropertyInfo parentClassProperty in parentClassProperties)
        {
            RdfLanguagePropertyAttribute languageProperty = parentClassProperty.GetCustomAttribute(typeof(RdfLanguagePropertyAttribute)) as RdfLanguagePropertyAttribute;

            if (languageProperty != null)
            {
                return parentClassProperty.GetValue(item).ToString();
            }
        }

        return null;
    }
}

/// <summary>
/// Pairs a predicate node with its direction. Both values are fixed at construction.
/// </summary>
public class PredicateInfo
{
    public IUriNode UriNode { get; private set; }

    public bool IsInverse { get; private set; }

    public PredicateInfo(IUriNode uriNode, bool isInverse)
    {
        this.UriNode = uriNode;
        this.IsInverse = isInverse;
    }
}
}
