/*
 * Checks VbhReader.GetVbh on small XML documents. Each one is written to a random temp file and
 * read back, and the file is deleted in a finally block even when reading throws. One test checks
 * that attributes, wells and their intervals come through. The other checks that a document with a
 * DTD and a malformed one both give null.
 */
using System.IO;
using GALMETRA.V3D.Schemas.vbh;
using Objects;
using Xunit;

namespace GALMETRA.Tests.V3DObjects
{
    public class VbhReaderTests
    {
        private static VBH_DATA Read(string xml)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vbh");
            try
            {
                File.WriteAllText(path, xml);
                return new VbhReader().GetVbh(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GetVbh_ReadsModelWellsAndIntervals()
        {
            VBH_DATA data = Read(
                "<VBH_DATA Name=\"Site\" Exaggeration=\"2.5\">" +
                "<Model Left=\"0\" Right=\"100\" Top=\"50\" Bottom=\"-10\" />" +
                "<Wells><Well Name=\"W1\" Id=\"w1\" X=\"10\" Y=\"20\" Z=\"5\">" +
                "<Interval Top=\"5\" Bottom=\"-2\" Short_Name=\"Sand\" /><Interval Top=\"-2\" Bottom=\"-8\" Short_Name=\"Clay\" />" +
                "</Well></Wells></VBH_DATA>");

            Assert.Equal("Site", data.Name);
            Assert.Equal(2.5f, data.Exaggeration);
            Assert.Equal(100f, data.Model.Right);
            Well well = data.Wells.Well[0];
            Assert.Equal("W1", well.Name);
            Assert.Equal(20f, well.Y);
            Assert.Equal(2, well.Interval.Count);
            // Intervals keep the document's order, so the second is Clay.
            Assert.Equal("Clay", well.Interval[1].Short_Name);
        }

        [Fact]
        public void GetVbh_RefusesADocumentType_AndGivesNullForBadXml()
        {
            // The declared entity never reaches the result, because a document with a DOCTYPE
            // gives null; so does one whose root element is left unclosed.
            Assert.Null(Read("<!DOCTYPE VBH_DATA [<!ENTITY n \"Site\">]><VBH_DATA Name=\"&n;\" />"));
            Assert.Null(Read("<VBH_DATA Name=\"Site\">"));
        }
    }
}
