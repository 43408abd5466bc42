// Stand-in for TinyXML and the CRT's FILE (_iobuf) as src/Module1.cs uses them: the node types on
// their 32-bit layout, and the lookups and attribute printing that Module1 calls.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>Row and column, at offsets 0 and 4.</summary>
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct TiXmlCursor { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct TiXmlVisitor { }

/// <summary>
/// A node: the parent at offset 16, the node type at 20, first and last child at 24 and 28, the
/// value string at 32, previous and next sibling at 60 and 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 68)] internal struct TiXmlNode { }
[StructLayout(LayoutKind.Sequential, Size = 120)] internal struct TiXmlDocument { }
/// <summary>A node followed by its attribute set at offset 68.</summary>
[StructLayout(LayoutKind.Sequential, Size = 152)] internal struct TiXmlElement { }
[StructLayout(LayoutKind.Sequential, Size = 152)] internal struct TiXmlDeclaration { }
/// <summary>A node followed by the CDATA flag at offset 68.</summary>
[StructLayout(LayoutKind.Sequential, Size = 72)] internal struct TiXmlText { }
[StructLayout(LayoutKind.Sequential, Size = 68)] internal struct TiXmlComment { }
[StructLayout(LayoutKind.Sequential, Size = 68)] internal struct TiXmlUnknown { }

/// <summary>
/// An attribute: the name string at offset 20, the value string at 48, previous and next at 76
/// and 80.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 84)] internal struct TiXmlAttribute { }
/// <summary>A circular list around a sentinel attribute that the set itself is.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)] internal struct TiXmlAttributeSet { }

/// <summary>
/// A CRT FILE: here a handle to the stream that it writes to.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct _iobuf
{
    internal IntPtr m_Stream;
}

internal partial class Module1
{
    private const int TINYXML_DOCUMENT = 0;
    private const int TINYXML_ELEMENT = 1;

    private static unsafe bool ValueIs(TiXmlNode* node, sbyte* value)
    {
        return new String(NodeValue(node)) == new String(value);
    }
    // FirstChild(value)
    internal static unsafe TiXmlNode* FindFirstChild(TiXmlNode* c, sbyte* _value)
    {
        TiXmlNode* node = FirstChild(c);
        while (node != null && !ValueIs(node, _value))
        {
            node = NextSibling(node);
        }
        return node;
    }
    // NextSibling(value)
    internal static unsafe TiXmlNode* FindNextSibling(TiXmlNode* c, sbyte* _next)
    {
        TiXmlNode* node = NextSibling(c);
        while (node != null && !ValueIs(node, _next))
        {
            node = NextSibling(node);
        }
        return node;
    }
    // NextSiblingElement()
    internal static unsafe TiXmlElement* FindNextSiblingElement(TiXmlNode* c)
    {
        TiXmlNode* node = NextSibling(c);
        while (node != null && NodeType(node) != TINYXML_ELEMENT)
        {
            node = NextSibling(node);
        }
        return (TiXmlElement*)node;
    }
    // NextSiblingElement(value)
    internal static unsafe TiXmlElement* FindNextSiblingElement(TiXmlNode* c, sbyte* _next)
    {
        TiXmlNode* node = FindNextSibling(c, _next);
        while (node != null && NodeType(node) != TINYXML_ELEMENT)
        {
            node = FindNextSibling(node, _next);
        }
        return (TiXmlElement*)node;
    }
    // FirstChildElement()
    internal static unsafe TiXmlElement* FindFirstChildElement(TiXmlNode* c)
    {
        TiXmlNode* node = FirstChild(c);
        return (node == null || NodeType(node) == TINYXML_ELEMENT) ? (TiXmlElement*)node : FindNextSiblingElement(node);
    }
    // FirstChildElement(value)
    internal static unsafe TiXmlElement* FindFirstChildElement(TiXmlNode* c, sbyte* _value)
    {
        TiXmlNode* node = FindFirstChild(c, _value);
        return (node == null || NodeType(node) == TINYXML_ELEMENT) ? (TiXmlElement*)node : FindNextSiblingElement(node, _value);
    }
    // GetDocument: the first ancestor, or the node itself, that is a document
    internal static unsafe TiXmlDocument* FindDocument(TiXmlNode* c)
    {
        for (TiXmlNode* node = c; node != null; node = *(TiXmlNode**)((byte*)node + 16))
        {
            if (NodeType(node) == TINYXML_DOCUMENT)
            {
                return (TiXmlDocument*)node;
            }
        }
        return null;
    }
    // TiXmlAttributeSet::Find(name)
    internal static unsafe TiXmlAttribute* FindAttributeByName(TiXmlAttributeSet* c, std.StorageBlock* _name)
    {
        String name = new String(StorageText(_name));
        for (TiXmlAttribute* node = FirstAttribute(c); node != null && node != (TiXmlAttribute*)c; node = *(TiXmlAttribute**)((byte*)node + 80))
        {
            if (new String(AttributeName(node)) == name)
            {
                return node;
            }
        }
        return null;
    }
    // TiXmlAttribute::Print: name="value" (single quotes when the value holds a double quote)
    internal static unsafe void PrintAttributeText(TiXmlAttribute* c, _iobuf* cfile, int depth, std.StorageBlock* str)
    {
        String value = new String(AttributeValue(c));
        String quote = value.Contains("\"") ? "'" : "\"";
        String text = EncodeXml(new String(AttributeName(c))) + "=" + quote + EncodeXml(value) + quote;
        if (cfile != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            ((Stream)GCHandle.FromIntPtr(cfile->m_Stream).Target).Write(bytes, 0, bytes.Length);
        }
        if (str != null)
        {
            IntPtr whole = Marshal.StringToHGlobalAnsi(new String(StorageText(str)) + text);
            AssignStorage(str, (sbyte*)whole);
            Marshal.FreeHGlobal(whole);
        }
    }
    private static String EncodeXml(String text)
    {
        return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
    }
}
