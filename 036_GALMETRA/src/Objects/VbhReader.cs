/*
 * Deserializes a file into a VBH_DATA object. The whole file is read into memory and parsed with
 * DTDs refused and no XML resolver. Unknown attributes, elements and other nodes are reported on
 * the console with their line numbers. Any failure is printed, and the method returns null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

using System.IO;
using GALMETRA.V3D.Schemas.vbh;

namespace Objects
{
    class VbhReader
    {
        private void UnknownAttribute(object sender, XmlAttributeEventArgs args)
        {
            Console.WriteLine("*** Unknown attribute : "+args.Attr.Name + " at line "+args.LineNumber);
        }
        private void UnknownElement(object sender, XmlElementEventArgs args)
        {
            Console.WriteLine("*** Unknown Element : "+args.Element.Name + " at line "+ args.LineNumber);
        }
        private void UnknownNode(object sender, XmlNodeEventArgs args)
        {
            Console.WriteLine("*** Unknown Element : "+args.Text + " at line " + args.LineNumber );
        }

        public VBH_DATA GetVbh(string fileName)
        {
            VBH_DATA data = null;

			XmlSerializer vbhSerializer  = new XmlSerializer(typeof (VBH_DATA));
            // These handlers only write to the console, and deserialization carries on past the
            // unknown content.
            vbhSerializer.UnknownAttribute += new XmlAttributeEventHandler(UnknownAttribute);
            vbhSerializer.UnknownElement += new XmlElementEventHandler(UnknownElement);
            vbhSerializer.UnknownNode += new XmlNodeEventHandler(UnknownNode);

            try
            {
				string xml;
				using (StreamReader fileReader = new StreamReader(fileName))
				{
					xml = fileReader.ReadToEnd();
				}
				XmlReaderSettings settings = new XmlReaderSettings();
				// A document that contains a DTD makes the reader throw. The catch below then
				// turns that into a null result.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				settings.XmlResolver = null;
				using (StringReader reader = new StringReader(xml))
				using (XmlReader xmlReader = XmlReader.Create(reader, settings))
				{
						data = (VBH_DATA)vbhSerializer.Deserialize(xmlReader);
				}
            }
            catch (Exception e)
            {
                // Every exception ends here, so callers must treat null as a failed load.
                Console.WriteLine(e.Message);
            }

            return data;
        }
    }
}
