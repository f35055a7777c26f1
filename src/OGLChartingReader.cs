/*
 * Maps an XML bitmap-font description, with a font root holding info, common, pages, chars and
 * kernings, onto XmlSerializer classes, and loads it. FontLoader deserializes the file, then
 * builds Characters, a Hashtable lookup of the glyphs. The two Load overloads key that table
 * differently: the path overload uses char keys and the stream overload uses one-character
 * strings. Lookups must therefore use the key type of the loader that built the table.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace WelteLin
{
	[Serializable]
	[XmlRoot("font")]
	public class FontFile
	{
		/// <summary>
		/// Excluded from both serializers; filled by FontLoader after deserializing.
		/// </summary>
		[NonSerialized]
		[XmlIgnore]
		public Hashtable Characters;
		[XmlElement("info")]
		public FontInfo Info { get; set; }
		[XmlElement("common")]
		public FontCommon Common { get; set; }
		[XmlArray("pages"), XmlArrayItem("page")]
		public List<FontPage> Pages { get; set; }
		[XmlArray("chars"), XmlArrayItem("char")]
		public List<FontChar> Chars { get; set; }
		[XmlArray("kernings"), XmlArrayItem("kerning")]
		public List<FontKerning> Kernings { get; set; }
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor on every mapped type.
		/// </summary>
		public FontFile(){}
	}

	[Serializable]
	public class FontInfo
	{
		public FontInfo(){}
	}

	[Serializable]
	public class FontCommon
	{
		[XmlAttribute("scaleW")]
		public int ScaleW { get; set; }
		public FontCommon(){}
	}

	[Serializable]
	public class FontPage
	{
		[XmlAttribute("id")]
		public int ID { get; set; }
		[XmlAttribute("file")]
		public string File { get; set; }
		public FontPage(){}
	}

	[Serializable]
	public class FontChar
	{
		[XmlAttribute("id")]
		public int ID { get; set; }
		[XmlAttribute("x")]
		public int X { get; set; }
		[XmlAttribute("y")]
		public int Y { get; set; }
		[XmlAttribute("width")]
		public int Width { get; set; }
		[XmlAttribute("height")]
		public int Height { get; set; }
		[XmlAttribute("xoffset")]
		public int XOffset { get; set; }
		[XmlAttribute("yoffset")]
		public int YOffset { get; set; }
		[XmlAttribute("xadvance")]
		public int XAdvance { get; set; }
		[XmlAttribute("page")]
		public int Page { get; set; }
		[XmlAttribute("chnl")]
		public int Channel { get; set; }
		public FontChar(){}
	}

	[Serializable]
	public class FontKerning
	{
		[XmlAttribute("first")]
		public int First { get; set; }
		[XmlAttribute("second")]
		public int Second { get; set; }
		[XmlAttribute("amount")]
		public int Amount { get; set; }
		public FontKerning(){}
	}

	public class FontLoader
	{
		public static FontFile Load(string filename)
		{
			XmlSerializer ser = new XmlSerializer(typeof(FontFile));
			FontFile response;
			// The using block closes the file as soon as deserialization finishes.
			using (TextReader tr = new StreamReader(filename))
				response = (FontFile)ser.Deserialize(tr);

			response.Characters = new Hashtable();
			// Convert.ToChar throws OverflowException for IDs outside 0..65535.
			foreach(FontChar c in response.Chars)
			{
				// A duplicate ID throws from Hashtable.Add.
				response.Characters.Add(Convert.ToChar(c.ID), c);
			}

			return response;
		}

		public static FontFile Load(Stream input)
		{
			XmlSerializer ser = new XmlSerializer(typeof(FontFile));
			FontFile response;
			// Disposing the StreamReader also closes the caller's input stream.
			using (TextReader tr = new StreamReader(input))
				response = (FontFile)ser.Deserialize(tr);

			response.Characters = new Hashtable();
			foreach(FontChar c in response.Chars)
			{
				// Echoes each glyph to the console as it is added.
				Console.WriteLine (Convert.ToString (Convert.ToChar (c.ID)));
				response.Characters.Add(Convert.ToString(Convert.ToChar(c.ID)), c);
			}


			return response;
		}
	}
}
