/*
 * Checks XmlParser's attribute getters against single elements built from an attribute string. The
 * number getters read decimal text, except the hex one, and return the caller's default when the
 * attribute is missing, not numeric or out of range. The bool getter is true only for the exact
 * text "yes". The string getter gives an empty string for a missing attribute.
 */
using System.Xml;
using Xunit;

namespace SL9821.Tests
{
	public class XmlParserTests
	{
		/// <summary>
		/// Wraps the text in a self-closing element; empty text gives an element with no
		/// attributes.
		/// </summary>
		static XmlElement element(string attributes) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<e " + attributes + "/>");
			return doc.DocumentElement;
		}

		[Fact]
		public void numberGettersReadTheAttribute() {
			XmlElement e = element("v=\"200\" n=\"-1000\" h=\"10\"");
			Assert.Equal(200, XmlParser.getAttributeByte(e, "v", 255));
			Assert.Equal(200u, XmlParser.getAttributeUInt(e, "v", 0));
			Assert.Equal(-1000, XmlParser.getAttributeInt(e, "n", 0));
			// The text is read as hex, so "10" is 0x10, which is 16.
			Assert.Equal(16, XmlParser.getAttributeHexInt(e, "h", 0));
		}

		[Theory]
		[InlineData("")]
		[InlineData("v=\"x\"")]
		public void numberGettersGiveDefaultForMissingOrNonNumeric(string attributes) {
			XmlElement e = element(attributes);
			Assert.Equal(7, XmlParser.getAttributeByte(e, "v", 7));
			Assert.Equal(7u, XmlParser.getAttributeUInt(e, "v", 7));
			Assert.Equal(7, XmlParser.getAttributeInt(e, "v", 7));
			Assert.Equal(7, XmlParser.getAttributeHexInt(e, "v", 7));
		}

		[Fact]
		public void numberGettersGiveDefaultOutOfRange() {
			// Each value lies just outside its type: 300 exceeds byte's 255, and -1 is below
			// uint's 0.
			Assert.Equal(7, XmlParser.getAttributeByte(element("v=\"300\""), "v", 7));
			Assert.Equal(7u, XmlParser.getAttributeUInt(element("v=\"-1\""), "v", 7));
			// 3000000000 exceeds int.MaxValue, and hex 100000000 needs 33 bits.
			Assert.Equal(7, XmlParser.getAttributeInt(element("v=\"3000000000\""), "v", 7));
			Assert.Equal(7, XmlParser.getAttributeHexInt(element("v=\"100000000\""), "v", 7));
		}

		[Theory]
		[InlineData("v=\"yes\"", true)]
		[InlineData("v=\"Yes\"", false)]
		[InlineData("", false)]
		public void getAttributeBoolIsTrueOnlyForYes(string attributes, bool expected) {
			Assert.Equal(expected, XmlParser.getAttributeBool(element(attributes), "v"));
		}

		[Fact]
		public void getAttributeGivesValueOrEmpty() {
			XmlElement e = element("title=\"Img\"");
			Assert.Equal("Img", XmlParser.getAttribute(e, "title"));
			Assert.Equal("", XmlParser.getAttribute(e, "extension"));
		}
	}
}
