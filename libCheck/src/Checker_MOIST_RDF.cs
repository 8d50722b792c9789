/*
 * Compares file attributes against expected values and produces one ResultChecker for each
 * attribute it compares. ElaborateRDF looks up each attribute name in the RDF document held by the
 * base class. ElaborateBASIC takes the expected values from a JSON object instead. The document is
 * set by the constructor, and ElaborateRDF reads it.
 */
using it.swing.indico.client.Model;
using libModel;
using System;
using System.Collections.Generic;
using System.Json;
using System.Xml;

namespace libCheck
{
    public class Checker_MOIST_RDF : Checker
    {
        public Checker_MOIST_RDF(XmlDocument doc)
        {
            this.XmlDocument = doc;
        }


        public async System.Threading.Tasks.Task<ICollection<ResultChecker>> ElaborateRDF(ICollection<Attribute_file> metadata)
        {
            ICollection<ResultChecker> l = new List<ResultChecker>();
            // Results keep the order in which metadata enumerates its items.
            foreach (var item in metadata)
            {
                ResultChecker r = check_attribute(item);
                if (r != null)
                {
                    l.Add(r);
                }
            }
            return l;
        }

        public async System.Threading.Tasks.Task<ICollection<ResultChecker>> ElaborateBASIC(ICollection<Attribute_file> metadata, JsonValue jsonValue)
        {
            ICollection<ResultChecker> l = new List<ResultChecker>();
            foreach (var item in metadata)
            {
                // Attributes missing from the JSON object are skipped rather than reported as
                // failures; the Equals below is a case-sensitive ordinal comparison.
                if (jsonValue.ContainsKey(item.Name))
                {
                    String value = (String)jsonValue[item.Name];

                    l.Add(new ResultChecker
                    {
                        Metadata = new Metadata
                        {
                            Name = item.Name,
                            Value = item.Value,
                            ExpectedValue = value
                        },
                        Result = item.Value.Equals(value)
                    });
                }
            }
            return l;
        }

        /// <summary>
        /// Builds the result for one attribute by querying the document; it returns null when no
        /// element matches, so ElaborateRDF leaves that attribute out.
        /// </summary>
        private ResultChecker check_attribute(Attribute_file metadata)
        {
            ResultChecker r = new ResultChecker()
            {
                Metadata = new Metadata
                {
                    Name = metadata.Name,
                    Value = metadata.Value
                }
            };

            try
            {


                XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(this.XmlDocument.NameTable);
                xmlnsManager.AddNamespace("rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#");
                xmlnsManager.AddNamespace("dc", "http://purl.org/dc/elements/1.1/");
                xmlnsManager.AddNamespace("dclite4g", "http://xmlns.com/2008/dclite4g#");
                xmlnsManager.AddNamespace("dct", "http://purl.org/dc/terms/");
                xmlnsManager.AddNamespace("ical", "http://www.w3.org/2002/12/cal/ical#");

                // The attribute name becomes the last XPath step, so it must be a name such as
                // "dc:title" whose prefix is one of those registered above.
                String xpathQuery = String.Format("/rdf:RDF/dclite4g:DataSet/{0}", metadata.Name);

                XmlNode node = this.XmlDocument.SelectSingleNode(xpathQuery, xmlnsManager);
                if (node != null)
                {

                    // Takes the text of the element's first child; an element with no children
                    // throws here, and the catch records the message with Result false.
                    var value = node.FirstChild.Value;
                    r.Metadata.ExpectedValue = value;
                    r.Result = value.Equals(metadata.Value);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ee)
            {
                r.Message = ee.Message;
                r.Result = false;
            }
            return r;
        }
    }
}
