/*
 * These tests check how Checker_MOIST_RDF compares user-entered attributes with expected values.
 * The expected values come either from a small RDF document (ElaborateRDF) or from a JSON metadata
 * object passed in (ElaborateBASIC). Each test builds a fresh checker from the same RDF constant.
 * The assertions fix three things: results keep the attributes' order, an attribute with no
 * counterpart gives no result, and Metadata.ExpectedValue holds the value found even when the
 * comparison fails.
 */
using System.Collections.Generic;
using System.Json;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using it.swing.indico.client.Model;
using libCheck;
using libModel;
using Xunit;

public class CheckerTests
{
    /// <summary>
    /// The dataset has a title with text and an empty license element, and no creator element.
    /// </summary>
    const string Document =
        "<rdf:RDF xmlns:rdf='http://www.w3.org/1999/02/22-rdf-syntax-ns#' xmlns:dc='http://purl.org/dc/elements/1.1/'" +
        " xmlns:dclite4g='http://xmlns.com/2008/dclite4g#' xmlns:dct='http://purl.org/dc/terms/'>" +
        "<dclite4g:DataSet><dc:title>Sea temperature</dc:title><dct:license/></dclite4g:DataSet></rdf:RDF>";

    static Checker_MOIST_RDF Checker()
    {
        XmlDocument rdf = new XmlDocument();
        rdf.LoadXml(Document);
        return new Checker_MOIST_RDF(rdf);
    }

    static Attribute_file Attribute(string name, string value)
    {
        return new Attribute_file { Name = name, Value = value };
    }

    [Fact]
    public async Task ElaborateRdfComparesEachAttributeWithItsNode()
    {
        var attributes = new List<Attribute_file> {
            Attribute("dc:title", "Sea temperature"), Attribute("dc:creator", "Ann"), Attribute("dct:license", "CC-BY") };

        List<ResultChecker> results = (await Checker().ElaborateRDF(attributes)).ToList();

        // dc:creator has no node, so it is dropped. dct:license has a node, so it is kept even
        // though the node is empty.
        Assert.Equal(new[] { "dc:title", "dct:license" }, results.Select(r => r.Metadata.Name));
        Assert.True(results[0].Result);
        Assert.Equal("Sea temperature", results[0].Metadata.ExpectedValue);
        // "CC-BY" against the empty license fails, and the result carries a message.
        Assert.False(results[1].Result);
        Assert.NotNull(results[1].Message);

        // A wrong title still reports the document's title as the expected value, so the two
        // values can be shown side by side.
        ResultChecker mismatch = (await Checker().ElaborateRDF(new[] { Attribute("dc:title", "Air temperature") })).Single();
        Assert.False(mismatch.Result);
        Assert.Equal("Sea temperature", mismatch.Metadata.ExpectedValue);
    }

    [Fact]
    public async Task ElaborateBasicComparesEachAttributeWithItsKey()
    {
        JsonValue metadata = JsonValue.Parse("{\"format\": \"netCDF\", \"author\": \"Ann\"}");
        var attributes = new List<Attribute_file> {
            Attribute("format", "netCDF"), Attribute("author", "Bob"), Attribute("station", "North") };

        List<ResultChecker> results = (await Checker().ElaborateBASIC(attributes, metadata)).ToList();

        // "station" has no key in the JSON, so only format and author come back. "Bob" against
        // "Ann" fails, with "Ann" reported as expected.
        Assert.Equal(new[] { "format", "author" }, results.Select(r => r.Metadata.Name));
        Assert.True(results[0].Result);
        Assert.False(results[1].Result);
        Assert.Equal("Ann", results[1].Metadata.ExpectedValue);
    }
}
