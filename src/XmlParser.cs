using System;
using System.Xml;
using Microsoft.Win32;

namespace SL9821
{
    /// <summary>
    /// Static helpers that read an attribute from an XmlElement and convert it, falling back to a
    /// caller-given default when the conversion throws. A missing attribute reads as an empty
    /// string, which fails every numeric conversion and so yields the default.
    /// </summary>
    public class XmlParser
    {
        public static string getAttribute(XmlElement element, string attribute)
        {
            return element.GetAttribute(attribute);
        }

        public static byte getAttributeByte(XmlElement element, string attribute, byte defaultValue)
        {
            try
            {
                // Values outside 0..255, such as "300", throw an overflow and return the default.
                return Convert.ToByte(element.GetAttribute(attribute));
            }
            catch
            {
                return defaultValue;
            }
        }

        public static uint getAttributeUInt(XmlElement element, string attribute, uint defaultValue)
        {
            try
            {
                return Convert.ToUInt32(element.GetAttribute(attribute));
            }
            catch
            {
                return defaultValue;
            }
        }

        public static int getAttributeInt(XmlElement element, string attribute, int defaultValue)
        {
            try
            {
                return Convert.ToInt32(element.GetAttribute(attribute));
            }
            catch
            {
                return defaultValue;
            }
        }

        public static int getAttributeHexInt(XmlElement element, string attribute, int defaultValue)
        {
            try
            {
                // Parsing is base 16: "1F" gives 31. Eight hex digits wrap to a negative int, so
                // "FFFFFFFF" gives -1 rather than falling back to the default.
                return Convert.ToInt32(element.GetAttribute(attribute), 16);
            }
            catch
            {
                return defaultValue;
            }
        }

        public static bool getAttributeBool(XmlElement element, string attribute)
        {
            bool r = false;
            try
            {
                // The match is exact and case-sensitive: only "yes" is true, so "Yes" or "true"
                // read as false.
                r = element.GetAttribute(attribute).Equals("yes");
            }
            catch { }

            return r;
        }
    }
}
