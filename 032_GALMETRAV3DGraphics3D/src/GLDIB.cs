/*
 * Builds a raw pixel buffer of three bytes per pixel from a Texture_Data XML element whose CDATA
 * text packs every three bytes into four printable characters. The XML constructor checks the
 * size, allocates the buffer, picks the CDATA text and then unpacks it using the cursor fields
 * currString and currPosition through GetByte. Width and Height stay 0 until decoding finishes,
 * and GetPixels returns the buffer itself.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using GALMETRA.V3D.Backbone;
using System.Xml;

namespace GALMETRA.V3D.Graphics3D
{
	/// <summary>
	/// Summary description for GLDIB.
	/// </summary>
	public class GLDIB
	{
		private int m_width;
		private int m_height;
		private byte[] m_pixels;
		private string m_idstr;
		private Bitmap m_bmp = null;

		public GLDIB()
		{}

		public GLDIB(XmlElement elem)
		{		
            // Any other element name leaves the object with no buffer and a size of 0 x 0.
            if (elem.Name != "Texture_Data")
                return;

			// A missing attribute gives an empty string, which Convert.ToInt32 rejects with a
			// FormatException.
			int width = Convert.ToInt32(elem.GetAttribute("Width"));
			int height = Convert.ToInt32(elem.GetAttribute("Height"));
			
			if (width < 0 || height < 0)
				throw new FormatException("Invalid texture size: " + width + " x " + height);

			// The product is computed in long so it cannot overflow. For example, 30000 x 30000
			// needs 2.7e9 bytes, which is above int.MaxValue and is rejected.
			long requested = 3L * width * height;
			if (requested > int.MaxValue)
				throw new FormatException("Invalid texture size: " + width + " x " + height);

			int capacity = (int)requested;
			m_pixels = new byte[capacity];

			// Get texture's data as a coded string from xml-file
			XmlCDataSection el = null;
			currString = "";
			for(int i = 0; i < elem.ChildNodes.Count; i++)
			{
				XmlNode nd = elem.ChildNodes.Item(i);
				// If there are several CDATA children, the last one wins.
				if(nd.NodeType == XmlNodeType.CDATA)
				{
					el = (XmlCDataSection)nd;
					currString = el.InnerText;
				}
			}

			// With no data the buffer stays all zero and Width and Height remain 0.
			if(currString == "")
				return;

	
			// decode string into vector of bytes
			
			currPosition = 0;
			int p = 0;
			byte[] cc = new byte[4];
			while (currPosition < currString.Length && p < capacity)
			{
				// Each character gives a six-bit group. For example, groups 1, 2, 3, 4 decode to
				// bytes 4, 32, 196.
				for (int k = 0; k < 4; k++) cc[k] = GetByte();
				
				// One decoding step:
				m_pixels[p] = (byte)((cc[0] << 2) + (cc[1] >> 4));
				m_pixels[p + 1] = (byte)((cc[1] << 4) + (cc[2] >> 2));
				m_pixels[p + 2] = (byte)((cc[2] << 6) + cc[3]);
				p += 3;
				// Because capacity is always a multiple of 3, p + 2 never goes past the end. Text
				// that runs short leaves the trailing bytes at zero.
				if(p >= capacity) break;
			}

			m_width = width;
			m_height = height;
		}

		public GLDIB(Bitmap bmp)
		{
		}

		private string currString = "";
		private int currPosition = 0;

		/// <summary>
		/// Skips CR and LF characters and returns 0 once the text is used up, so a short string
		/// pads with zeros.
		/// </summary>
		private byte GetByte()
		{
			while (currPosition < currString.Length
				&& (currString[currPosition] == '\n'
				|| currString[currPosition] == '\r'))
				currPosition++;
			if(currPosition >= currString.Length) return 0; 

			byte bb = (byte)currString[currPosition];
			currPosition++;
			// The character code minus the code of a space gives the group value.
			return (byte)(bb - (byte)' ');
		}


		public int Width
		{
			get { return m_width; }
		}

		public int Height
		{
			get { return m_height; }
		}

		public string Ids
		{
			set { m_idstr = value; }
			get { return m_idstr; }
		}

		public byte[] GetPixels()
		{
			return m_pixels;
		}
		
	}
}
