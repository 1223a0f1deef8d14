/*
 * Wraps XDocument.Parse behind an interface; malformed XML throws XmlException.
 */
using System.Xml.Linq;

namespace Mediadl.Logic.XmlParser
{
    public interface IXmlParser
    {
        XDocument Parse(string xml);
    }

    public class XmlParser : IXmlParser
    {
        public XDocument Parse(string xml) => XDocument.Parse(xml);
    }
}
