/*
 * Builds an ItemBaseDatastore from a dotNetRDF graph. GetBaseItems first creates objects for each
 * subject, one per rdf:type that maps to a class. Do then feeds every other triple of those
 * subjects to ParseValuesIntoProperties, using per-type predicate maps from GetPredicates. That
 * method converts literals or resolves URI objects to enum values or imported objects, and
 * SetValue assigns the value or calls a collection's Add. Unknown predicates land as text in
 * UnrecognizedEntries, and most problems are logged rather than thrown.
 */
using GalsaLin.Logging;
using DevFsSparql.RdfCreation;
using BelnoLin.ValueWrapper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VDS.RDF;
using VDS.RDF.Ontology;

namespace BelnoLin.Rdf
{
    public class LoadFromRdf
    {
        /// <summary>
        /// The subject's objects are tried in order, and only the first whose type knows the
        /// predicate receives the value. If none knows it, the object's text is stored under the
        /// predicate URI on every object of that subject.
        /// </summary>
        public static ItemBaseDatastore Do(IGraph sourceGraph, IEnumerable<OntologyGraph> additionalOntologies, Log log)
        {
            Dictionary<INode, List<ItemBase>> baseImport = GetBaseItems(sourceGraph, log);
            // Built once per runtime type; values are null for predicates known only from the
            // ontologies.
            Dictionary<Type, Dictionary<string, PropertyInfo>> dictionaryplusnulls = new Dictionary<Type, Dictionary<string, PropertyInfo>>();
            foreach (INode subject in baseImport.Keys)
            {
                foreach (Triple t in sourceGraph.GetTriplesWithSubject(subject))
                {
                    string def = t.Predicate.ToString();
                    // rdf:type and rdfs:label were already used by GetBaseItems.
                    if (def.Equals("http://www.w3.org/1999/02/22-rdf-syntax-ns#type"))
                        continue;
                    if (def.Equals("http://www.w3.org/2000/01/rdf-schema#label"))
                        continue;
                    bool isParsed = false;
                    foreach (ItemBase targetItem in baseImport[subject])
                    {
                        Dictionary<string, PropertyInfo> predicates;
                        if (!dictionaryplusnulls.TryGetValue(targetItem.GetType(), out predicates))
                        {
                            predicates = GetPredicates(targetItem.GetType(), additionalOntologies, sourceGraph.NamespaceMap, log);
                            dictionaryplusnulls.Add(targetItem.GetType(), predicates);
                        }

                        PropertyInfo property = null;
                        if (predicates.TryGetValue(def, out property))
                        {
                            // A null property is passed on too, and ParseValuesIntoProperties
                            // records it as unrecognized on this object only.
                            ParseValuesIntoProperties(property, targetItem, baseImport, t, log);
                            isParsed = true;
                            break;
                        }
                    }
                    if (!isParsed)
                    {
                        //predicate was not defined within any of the types for "subject". store object within unrecognizedEntries
                        foreach (ItemBase ib in baseImport[subject])
                        {
                            List<string> loe;
                            if (!ib.UnrecognizedEntries.TryGetValue(((IUriNode)t.Predicate).Uri.ToString(), out loe))
                                ib.UnrecognizedEntries.Add(((IUriNode)t.Predicate).Uri.ToString(), new List<string>() { ValueOf(t.Object) });
                            else
                                loe.Add(ValueOf(t.Object));
                        }
                    }

                }
            }

            ItemBaseDatastore result = new ItemBaseDatastore();
            foreach (List<ItemBase> lib in baseImport.Values)
                result.Add(lib);
            return result;
        }

        /// <summary>
        /// Only nodes that are the subject of some triple count. A subject lacking rdf:type or
        /// rdfs:label is logged and skipped. A subject with two mapped types yields two objects
        /// sharing its Uri; one whose types all fail still gets a key with an empty list.
        /// </summary>
        static private Dictionary<INode, List<ItemBase>> GetBaseItems(IGraph sourceGraph, Log log)
        {
            Dictionary<INode, List<ItemBase>> result = new Dictionary<INode, List<ItemBase>>();
            INode typeUri = sourceGraph.CreateUriNode(new Uri("http://www.w3.org/1999/02/22-rdf-syntax-ns#type"));
            INode hasLabelUri = sourceGraph.CreateUriNode(new Uri("http://www.w3.org/2000/01/rdf-schema#label"));

            //Create BaseImport
            foreach (INode subject in sourceGraph.Nodes)
            {
                List<Triple> tripsWithSubjs = sourceGraph.GetTriplesWithSubject(subject).ToList();
                if (tripsWithSubjs.Count > 0)
                {//candidate for base import
                    List<Triple> uriBase = sourceGraph.GetTriplesWithSubjectPredicate(subject, typeUri).ToList();
                    if (uriBase.Count == 0)
                    {
                        log.Add("For Uri [" + subject.ToString() + "] is no type given. Each Uri has to have a type to create the associated class.");
                        continue;
                    }

                    List<Triple> uriLabel = sourceGraph.GetTriplesWithSubjectPredicate(subject, hasLabelUri).ToList();
                    if (uriLabel.Count == 0)
                    {
                        log.Add("For Uri [" + subject.ToString() + "] is no label given. Each Uri has to have a label to create the associated class.");
                        continue;
                    }

                    result.Add(subject, new List<ItemBase>());

                    foreach (Triple t in uriBase)
                    {
                        Type typeOfClass = ItemBaseHelper.Instance.GetTypeFromRdfClassName((t.Object as IUriNode).Uri);
                        if (typeOfClass == null)
                        {
                            log.Add("No representing class for type [" + (t.Object as IUriNode).Uri.ToString() + "] found. Unable to create representation.");
                            continue;
                        }
                        // Needs a public constructor taking one string, which receives the first
                        // label; further labels go to Names.
                        ItemBase newClass = Activator.CreateInstance(typeOfClass, ValueOf(uriLabel[0].Object)) as ItemBase;
                        for (int i = 1; i < uriLabel.Count; i++)
                            newClass.Names.Add(ValueOf(uriLabel[i].Object));
                        // A blank-node subject gives null here, since the as-cast fails.
                        newClass.Uri = subject as IUriNode;
                        result[subject].Add(newClass);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Keys are predicate URI strings. Attribute-mapped properties come first, and a URI used
        /// twice makes Add throw. Next, every property whose rdfs:domain in any supplied ontology
        /// is this type's class gets a null value, marking it as known but without a C# property.
        /// </summary>
        static private Dictionary<string, PropertyInfo> GetPredicates(Type type, IEnumerable<OntologyGraph> ontologies, INamespaceMapper namespaceMapOfDataGraph, Log log)
        {
            Dictionary<string, PropertyInfo> result = new Dictionary<string, PropertyInfo>();
            foreach (PropertyInfo p in type.GetProperties())
            {
                RdfPropertyAttribute rpa = p.GetCustomAttribute(typeof(RdfPropertyAttribute)) as RdfPropertyAttribute;
                RdfIndividualAttribute ria = p.GetCustomAttribute(typeof(RdfIndividualAttribute)) as RdfIndividualAttribute;
                if (rpa != null)
                    result.Add(rpa.PropertyName.ToString(), p);
                if (ria != null)
                    result.Add(ria.IndividualName.ToString(), p);
            }

            Uri typeOfClass = ItemBaseHelper.Instance.GetRdfClassUriFromType(type);
            foreach (OntologyGraph og in ontologies)
            {
                IUriNode rdfsDomainUri = og.CreateUriNode(new Uri("http://www.w3.org/2000/01/rdf-schema#domain"));
                // The type came from GetTypeFromRdfClassName, so it carries RdfClassAttribute and
                // typeOfClass is set.
                IUriNode classUri = og.CreateUriNode(typeOfClass);
                foreach (Triple t in og.GetTriplesWithPredicateObject(rdfsDomainUri, classUri))
                {
                    IUriNode propUri = t.Subject as IUriNode;
                    // TryAdd keeps an attribute-mapped entry when an ontology names the same
                    // predicate.
                    result.TryAdd(propUri.Uri.ToString(), null);
                }
            }
            return result;
        }

        private static void ParseValuesIntoProperties(PropertyInfo property, ItemBase targetItem, Dictionary<INode, List<ItemBase>> baseImport, Triple t, Log log)
        {
            if (property == null)
            {
                string predicateURI = (t.Predicate as IUriNode).Uri.ToString();
                List<string> entries;
                if (targetItem.UnrecognizedEntries.TryGetValue(predicateURI, out entries))
                    entries.Add(ValueOf(t.Object));
                else
                    targetItem.UnrecognizedEntries.Add(predicateURI, new List<string>() { ValueOf(t.Object) });
                return;
            }

            // A collection is detected from the current value, so it must already exist, and a
            // null collection counts as scalar. String is excluded because it implements
            // IEnumerable.
            bool setWithAddMethod = property.GetValue(targetItem) is IEnumerable && property.PropertyType != typeof(string);
            if (t.Object.NodeType == NodeType.Uri)
            {
                // Every enum field whose RdfIndividualEnumValueAttribute matches the URI is set;
                // with several matches on a scalar property the last one wins.
                if (property.PropertyType.IsEnum)
                {
                    //individual uri object
                    string uriOfIndi = (t.Object as IUriNode).Uri.ToString();
                    foreach (Enum p in Enum.GetValues(property.PropertyType))
                    {
                        RdfIndividualEnumValueAttribute rieva = p.GetType().GetField(p.ToString())
                            .GetCustomAttribute(typeof(RdfIndividualEnumValueAttribute)) as RdfIndividualEnumValueAttribute;
                        if (rieva != null)
                            if (rieva.IndividualValue.Equals(uriOfIndi))
                            {
                                SetValue(property, targetItem, p, setWithAddMethod, log);
                            }
                    }
                }
                else if (baseImport.ContainsKey(t.Object))
                {
                    //items reference within object model
                    foreach (ItemBase ib in baseImport[t.Object])
                        if (EqualTypes(ib, property,targetItem))
                            SetValue(property, targetItem, ib, setWithAddMethod, log);
                }
            }
            else
            {
                if (property.PropertyType.Equals(typeof(bool)) || property.PropertyType.Equals(typeof(bool?)))
                {
                    // Exact, case-sensitive match, so "True" or "1" is logged.
                    if (ValueOf(t.Object).Equals("true"))
                        SetValue(property, targetItem, true, setWithAddMethod, log);
                    else if (ValueOf(t.Object).Equals("false"))
                        SetValue(property, targetItem, false, setWithAddMethod, log);
                    else
                        log.Add("The value for xsd:boolean should be [true] or [false] but was: [" + t.Object.ToString() + "]");
                }
                else if (property.PropertyType.Equals(typeof(double)) || property.PropertyType.Equals(typeof(double?)))
                {
                    double d;
                    // The invariant culture is tried first, so "1.5" reads as 1.5 on any machine.
                    // The second call falls back to the current culture, for example "1,5" on a
                    // locale that uses comma decimals.
                    if (double.TryParse(ValueOf(t.Object), NumberStyles.Float, CultureInfo.InvariantCulture, out d) || double.TryParse(ValueOf(t.Object), out d))
                        SetValue(property, targetItem, d, setWithAddMethod, log);
                    else
                        log.Add("Unable to parse value [" + t.Object.ToString() + "] as double.");
                }
                else if (property.PropertyType.Equals(typeof(int)) || property.PropertyType.Equals(typeof(int?)))
                {
                    int i;
                    // Default integer style, so "1.0" or values beyond Int32 range fail and are
                    // logged.
                    if (int.TryParse(ValueOf(t.Object), out i))
                        SetValue(property, targetItem, i, setWithAddMethod, log);
                    else
                        log.Add("Unable to parse value [" + t.Object.ToString() + "] as integer.");
                }
                else if (property.PropertyType.Equals(typeof(long)) || property.PropertyType.Equals(typeof(long?)))
                {
                    long l;
                    if (long.TryParse(ValueOf(t.Object), out l))
                        SetValue(property, targetItem, l, setWithAddMethod, log);
                    else
                        log.Add("Unable to parse value [" + t.Object.ToString() + "] as long.");
                }
                else if (property.PropertyType.Equals(typeof(DateTime)) || property.PropertyType.Equals(typeof(DateTime?)))
                {
                    DateTime dt;
                    // Current-culture parsing, so accepted date formats follow the machine's
                    // locale.
                    if (DateTime.TryParse(ValueOf(t.Object), out dt))
                        SetValue(property, targetItem, dt, setWithAddMethod, log);
                    else
                        log.Add("Unable to parse value [" + t.Object.ToString() + "] as DateTime.");
                }
                else if (property.PropertyType.Equals(typeof(DateTimeValueWrapper)))
                {
                    DateTimeValueWrapper wdt = new DateTimeValueWrapper(ValueOf(t.Object));
                    SetValue(property, targetItem, wdt, setWithAddMethod, log);
                }
                else
                {
                    //default
                    //te not matter what kind of datatype it is. set it as string.
                    SetValue(property, targetItem, ValueOf(t.Object), setWithAddMethod, log);
                }
            }
        }

        /// <summary>
        /// For a collection, the first generic argument of the declared type is the element type,
        /// so a List&lt;X&gt; accepts X or any subclass of X.
        /// </summary>
        private static bool EqualTypes(ItemBase v, PropertyInfo property, ItemBase targetItem)
        {
            if (property.GetValue(targetItem) is IEnumerable)
            {
                Type innerTypeOfList = property.PropertyType.GetGenericArguments()[0];
                if (innerTypeOfList.IsAssignableFrom(v.GetType()))
                    return true;
                else
                    return false;
            }
            else
                return property.PropertyType.IsAssignableFrom(v.GetType());
        }

        /// <summary>
        /// The scalar path assigns through reflection, so the value must fit the property type. The
        /// collection path picks the public Add on the declared type and switches on its first
        /// parameter type. Int values are parsed from text, while strings and ItemBase subclasses
        /// pass through; other parameter types, or a type without Add, throw instead of logging.
        /// </summary>
        private static void SetValue(PropertyInfo property, ItemBase targetItem, object value, bool SetWithAddMethod, Log log)
        {
            if (SetWithAddMethod == false)
                property.SetValue(targetItem, value);
            else
            {//List<T> property or SetOfItems<T> property
                MethodInfo addMethodOfTList = property.PropertyType.GetMethod("Add");
                if (addMethodOfTList != null)
                {
                    ParameterInfo[] pis = addMethodOfTList.GetParameters();
                    if (pis[0].ParameterType.Equals(typeof(int)))
                    {//List<int> property
                        int intOut;
                        // ToString covers both literal text and an already boxed int.
                        if (int.TryParse(value.ToString(), out intOut))
                            addMethodOfTList.Invoke(property.GetValue(targetItem), new object[1] { intOut });
                        else
                            log.Add("Unable to read value for list [" + targetItem.GetType().Name + "." + property.Name + "]. [" + value.ToString() + "] cannot be converted to int", EnumLogLevel.Error, LogMsgType.DatabaseContentError);
                    }
                    else if (pis[0].ParameterType.Equals(typeof(string)))
                    {//List<string> property
                        addMethodOfTList.Invoke(property.GetValue(targetItem), new object[1] { value });
                    }
                    else if (pis[0].ParameterType.IsSubclassOf(typeof(ItemBase)))
                    {//List</SimpleItemBase/..> property
                        addMethodOfTList.Invoke(property.GetValue(targetItem), new object[1] { value });
                    }
                    else
                        throw new Exception("No LoadFromRdf.SetValue method for [" + pis[0].ParameterType.Name + "]. Inform developer.");
                }
                else
                    throw new Exception("Unable to get Add-Method for type [" + property.PropertyType.Name + "]. Wrong use of function BelnoLin.SetValue.");

            }
        }

        /// <summary>
        /// The value of a literal (its ToString() carries the datatype), else the node as text.
        /// </summary>
        private static string ValueOf(INode node)
        {
            // A typed literal "42"^^xsd:integer yields just "42".
            ILiteralNode literal = node as ILiteralNode;
            return literal != null ? literal.Value : node.ToString();
        }

        /// <summary>
        /// True for any non-null object whose type has a public method named Add, whatever its
        /// parameters.
        /// </summary>
        private static bool HasAddMethod(object element)
        {
            if (element == null)
                return false;
            if (element.GetType().GetMethod("Add") != null)
                return true;
            return false;
        }
    }
}
