/*
 * Holds the XML document that derived checkers query when comparing metadata.
 */
using System.Xml;

namespace libCheck
{
    public abstract class Checker
    {
        private XmlDocument xmlDocument;

        public XmlDocument XmlDocument
        {
            get { return xmlDocument; }
            set { xmlDocument = value; }
        }
    }
}
