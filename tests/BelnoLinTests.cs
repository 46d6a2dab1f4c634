/*
 * xUnit tests of BelnoLin. They cover writing items to RDF and loading them back, including shared
 * links, culture-independent numbers and dates, entries outside the classes, and an enum with only
 * a conditional individual. They also cover how artists compare by their keys, that the datastore
 * keeps only independent classes, and two class rules.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelnoLin;
using BelnoLin.Classes;
using BelnoLin.Individuals;
using BelnoLin.Rdf;
using BelnoLin.ValueWrapper;
using DevFsSparql.RdfCreation;
using GalsaLin.Logging;
using VDS.RDF;
using VDS.RDF.Ontology;
using Xunit;

namespace Tests
{
    public class BelnoLinRdfTests
    {
        [Fact]
        public void RoundTrip_GivesBackItemsValuesAndLinks()
        {
            // de-DE writes decimals with a comma and dates day-first, so the assertions show that
            // writing and reading don't depend on the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Setlist setlist = new Setlist("Setliste A");
            setlist.Works.Add(new Work("Lied 1"));
            setlist.Works.Add(new Work("Lied 2"));
            // One performance object is linked from both the artist and the concert; after
            // loading, both must point to one object again.
            LivePerformance performance = new LivePerformance("Auftritt") { Setlist = setlist };
            Artist artist = new Artist("Muster Band");
            artist.Performances.Add(performance);
            LiveMusicEvent concert = new LiveMusicEvent("Konzert")
            {
                Begin = new DateTimeValueWrapper(new DateTime(2019, 3, 15)),
                Venue = new Venue("Club Beispiel") { Address = new Address("Adresse") { Street = "Hauptstr. 1", Postalcode = "10115", City = "Berlin" } },
                Organiser = new Organiser("Konzert GmbH")
            };
            concert.Performances.Add(performance);
            Log log = new Log();

            IGraph graph = Write2Rdf.CreateGraph("http://example.org/data/", "item/", log, new ItemBaseDatastore(new ItemBase[] { artist, concert }), new NamespaceMapper());
            // Nine rdf:type triples, one per item: artist, concert, performance, setlist, two
            // works, venue, address, organiser. The performance counts once although it is reached
            // twice.
            Assert.Equal(9, graph.GetTriplesWithPredicate(graph.CreateUriNode(new Uri("http://www.w3.org/1999/02/22-rdf-syntax-ns#type"))).Count());
            ItemBaseDatastore loaded = LoadFromRdf.Do(graph, new List<OntologyGraph>(), log);

            // Zero entries means neither writing nor loading reported a problem.
            Assert.Equal(0, log.Count);
            Artist artistBack = loaded.Get<Artist>().Single();
            LiveMusicEvent concertBack = loaded.Get<LiveMusicEvent>().Single();
            LivePerformance performanceBack = artistBack.Performances.Single();
            Assert.Equal("Muster Band", artistBack.NameDisplay);
            Assert.Same(performanceBack, concertBack.Performances.Single());
            Assert.Equal("Auftritt", performanceBack.NameDisplay);
            // Sorted before comparing, so the test doesn't depend on the order of the works after
            // loading.
            Assert.Equal(new[] { "Lied 1", "Lied 2" }, performanceBack.Setlist.Works.Select(w => w.NameDisplay).OrderBy(n => n));
            Assert.Equal(new DateTime(2019, 3, 15), concertBack.Begin.Value);
            Assert.Equal("Club Beispiel", concertBack.Venue.NameDisplay);
            Assert.Equal(new[] { "Hauptstr. 1", "10115", "Berlin" }, new[] { concertBack.Venue.Address.Street, concertBack.Venue.Address.Postalcode, concertBack.Venue.Address.City });
            Assert.Equal("Konzert GmbH", concertBack.Organiser.NameDisplay);

            // a GEMA NA statement item, as the 001 plug-in hands it on: the work number is a long, the count a decimal (written and read with a point)
            GemaNaPerformanceU naPerformance = new GemaNaPerformanceU("Auftritt NA") { Works = new List<GemaNaWork> { new GemaNaWork("Mein Lied") { WorkNumber = 12345678901, WorkVersionNumber = 1, Count = 2.5 } } };
            GemaNaU naU = new GemaNaU("NA 2019 U") { Ykto = 4711, Events = new List<GemaNaEventU> { new GemaNaEventU("Club Beispiel") { Performances = new List<GemaNaPerformanceU> { naPerformance } } } };
            graph = Write2Rdf.CreateGraph("http://example.org/data/", "item/", log, new ItemBaseDatastore(new ItemBase[] { naU }), new NamespaceMapper());
            // Even under de-DE the count is written as "2.5", with a point.
            Assert.Equal("2.5", ((ILiteralNode)graph.GetTriplesWithPredicate(graph.CreateUriNode(new Uri("http://creativeartefact.org/ontology/count"))).Single().Object).Value);
            GemaNaWork workBack = LoadFromRdf.Do(graph, new List<OntologyGraph>(), log).Get<GemaNaU>().Single().Events.Single().Performances.Single().Works.Single();
            // 12345678901 is beyond the int range, so it has to come back as a long.
            Assert.Equal((12345678901L, 1, 2.5), (workBack.WorkNumber, workBack.WorkVersionNumber, workBack.Count));
            // The log is shared by both round trips, so this checks the second one as well.
            Assert.Equal(0, log.Count);
        }

        [Fact]
        public void FractionalAuthorShare_IsLoaded()
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Work work = new Work("Mein Lied");
            AuthorWorkRightShare share = AuthorWorkRightShare.Create(new Author("Meier Hans"), EnumAuthorRole.Composer, work);
            IGraph graph = Write2Rdf.CreateGraph("http://example.org/data/", "item/", new Log(), new ItemBaseDatastore(new ItemBase[] { work }), new NamespaceMapper());
            // a share with the four decimals its pattern allows
            graph.Assert(share.Uri, graph.CreateUriNode(new Uri("http://creativeartefact.org/ontology/authorShare")), graph.CreateLiteralNode("33.3333"));

            // The four decimals have to survive loading as a double.
            Assert.Equal<double?>(33.3333, LoadFromRdf.Do(graph, new List<OntologyGraph>(), new Log()).Get<Work>().Single().AuthorWorkRightShares.Single().AuthorShare);
        }

        [Fact]
        public void EntriesOutsideTheClasses_AreWrittenAndLoadedBack()
        {
            Artist artist = new Artist("Muster Band") { IpiBaseNumber = "1" };
            artist.UnrecognizedEntries.Add("founded", new List<string> { "1990" });
            IGraph graph = Write2Rdf.CreateGraph("http://example.org/data/", "item/", new Log(), new ItemBaseDatastore(new ItemBase[] { artist }), new NamespaceMapper());
            // an ontology naming an attribute-mapped and an unknown property of Artist, given twice
            OntologyGraph ontology = new OntologyGraph();
            // Both properties get rdfs:domain Artist: ipiBaseNumber is mapped by an attribute,
            // founded is known to no class.
            foreach (string property in new[] { "http://creativeartefact.org/ontology/ipiBaseNumber", "http://example.org/data/founded" })
                ontology.Assert(ontology.CreateUriNode(new Uri(property)), ontology.CreateUriNode(new Uri("http://www.w3.org/2000/01/rdf-schema#domain")), ontology.CreateUriNode(new Uri("http://creativeartefact.org/ontology/Artist")));

            // The same ontology is passed twice, so loading has to cope with duplicate
            // declarations.
            Artist artistBack = LoadFromRdf.Do(graph, new List<OntologyGraph> { ontology, ontology }, new Log()).Get<Artist>().Single();

            Assert.Equal("1", artistBack.IpiBaseNumber);
            Assert.Equal(new[] { "1990" }, artistBack.UnrecognizedEntries["http://example.org/data/founded"]);
        }

        [Fact]
        public void EnumWithOnlyAConditionalIndividual_IsSkippedAndTheGraphWritten()
        {
            // Colour only has a conditional-individual attribute; writing must still finish and
            // produce the item's label.
            IGraph graph = Write2Rdf.CreateGraph("http://example.org/data/", "item/", new Log(), new ItemBaseDatastore(new ItemBase[] { new ColouredItem("Ding") { Colour = EnumColour.red } }), new NamespaceMapper());

            // Single() also fails if the label were written more than once.
            Assert.Equal("Ding", ((ILiteralNode)graph.GetTriplesWithPredicate(graph.CreateUriNode(new Uri("http://www.w3.org/2000/01/rdf-schema#label"))).Single().Object).Value);
        }

        public enum EnumColour { notSet, red }

        public class ColourIndividualAttribute : RdfConditionalIndividualAttribute
        {
            /// <summary>
            /// The resolver gives the same URI for every item.
            /// </summary>
            public ColourIndividualAttribute() { ConditionalIndividualResolverMethod = item => "http://example.org/colour/red"; }
        }

        /// <summary>
        /// With RdfClass and IsIndependentClass the item can be written and stored on its own.
        /// </summary>
        [RdfClass("http://example.org/ColouredItem")]
        [IsIndependentClass]
        public class ColouredItem : ItemBase
        {
            public ColouredItem(string name) : base(name) { }

            [ColourIndividual]
            public EnumColour Colour { get; set; }
        }
    }

    public class ItemBaseCompareTests
    {
        /// <summary>
        /// Builds an artist with the two keys used by Compare: IPI base number and MusicBrainz id.
        /// </summary>
        static Artist NewArtist(string name, string ipi, string mbId)
        {
            return new Artist(name) { IpiBaseNumber = ipi, MusicBrainzId = mbId };
        }

        [Fact]
        public void SameKey_IsEqual()
        {
            // Equal IPI numbers decide even though the names differ.
            Assert.Equal(EnumItemBaseCompareResult.Equal, NewArtist("A", "1", null).Compare(NewArtist("B", "1", null)));
        }

        [Fact]
        public void DifferentKey_IsUnequal()
        {
            Assert.Equal(EnumItemBaseCompareResult.Unequal, NewArtist("A", "1", null).Compare(NewArtist("A", "2", null)));
        }

        [Fact]
        public void OneKeyEqualOneDifferent_IsConflict()
        {
            // One key equal and the other different makes the comparison a Conflict.
            Assert.Equal(EnumItemBaseCompareResult.Conflict, NewArtist("A", "1", "x").Compare(NewArtist("A", "1", "y")));
        }

        [Fact]
        public void NoKeysButSameName_IsMaybe()
        {
            // Without keys, only the name is left to compare: an equal name gives Maybe, a
            // different one Unequal.
            Assert.Equal(EnumItemBaseCompareResult.Maybe, NewArtist("A", null, null).Compare(NewArtist("A", null, null)));
            Assert.Equal(EnumItemBaseCompareResult.Unequal, NewArtist("A", null, null).Compare(NewArtist("B", null, null)));
        }

        [Fact]
        public void DifferentTypesOfTheSameEntity_CompareByTheirMatchingClasses()
        {
            Artist artist = NewArtist("A", "1", null);
            // Each item carries the other class of the same entity, so artist and author meet as
            // artists with IPI "1" and compare Equal.
            artist.OtherClassesOfSameEntity.Add(new Author("A"));
            Author author = new Author("A");
            author.OtherClassesOfSameEntity.Add(NewArtist("A", "1", null));

            Assert.Equal(EnumItemBaseCompareResult.Equal, artist.Compare(author));
        }
    }

    public class ItemBaseDatastoreTests
    {
        [Fact]
        public void OnlyIndependentClassesAreStored_WithTheirIndependentChildren()
        {
            LiveMusicEvent concert = new LiveMusicEvent("Konzert") { Venue = new Venue("Club") { Address = new Address("Adresse") } };
            concert.Performances.Add(new LivePerformance("Auftritt"));
            ItemBaseDatastore store = new ItemBaseDatastore();

            // A LivePerformance alone isn't stored, and Add returns false.
            Assert.False(store.Add(new LivePerformance("Auftritt")));
            Assert.True(store.Add(concert));
            // Adding the concert also stores its Venue, but neither its LivePerformance nor the
            // venue's Address.
            Assert.Equal(new[] { typeof(LiveMusicEvent), typeof(Venue) }, store.GetTypes.OrderBy(t => t.Name));
            Assert.True(store.Add(new LiveMusicEvent("Zweites Konzert") { Venue = new Venue("Halle") }));
            // The second concert brings its own venue, "Halle", so two venues are stored.
            Assert.Equal(2, store.Count<Venue>());
        }

        [Fact]
        public void GetCountRemove()
        {
            Artist one = new Artist("A");
            ItemBaseDatastore store = new ItemBaseDatastore(new ItemBase[] { one, new Artist("B"), new Venue("Club") });

            Assert.Equal(2, store.Count<Artist>());
            // CountAll counts over all types: two artists and one venue make 3.
            Assert.Equal(3, store.CountAll);
            Assert.Contains(one, store.Get<Artist>());
            Assert.True(store.Remove(one));
            // A second Remove of the same item finds nothing and returns false.
            Assert.False(store.Remove(one));
            Assert.Equal(new[] { "B" }, store.Get<Artist>().Select(a => a.NameDisplay));
            // A type that was never stored counts as 0.
            Assert.Equal(0, store.Count<Work>());
        }
    }

    public class BelnoLinClassesTests
    {
        [Fact]
        public void DateTimeValueWrapper_ReadsItsOwnTextInAMonthFirstCulture()
        {
            // en-US reads dates month-first; with day 5 and month 3 a swap would give 3 May, so
            // the test catches it.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            DateTimeValueWrapper written = new DateTimeValueWrapper(new DateTime(2019, 3, 5));

            Assert.Equal(new DateTime(2019, 3, 5), new DateTimeValueWrapper(written.OriginalValue).Value);
        }

        [Fact]
        public void WorkRegisteredWithSociety_SecondRowWithoutWorkNumber_GetsTheRegistration()
        {
            // a setlist names the same work twice, both times without a GEMA work number
            Work work = new Work("Mein Lied");
            CopyrightCollectingSociety gema = new CopyrightCollectingSociety("GEMA");
            // No GEMA work number is given, as in the second row of such a setlist.
            WorkRegisteredWithSociety first = WorkRegisteredWithSociety.Create(work, gema, null, new Log());

            // Same requires the second call to return the existing registration, not a new one.
            Assert.Same(first, WorkRegisteredWithSociety.Create(work, gema, null, new Log()));
        }
    }
}
