/*
 * Reads a sprite-sheet property list into plain objects: XParsePlist loads the XML, walks the root
 * dict's children, and fills one Frames holding a Frame per sprite plus one Metadata. Point, size
 * and rectangle strings such as {{2,4},{30,40}} are turned into Vector2 pairs by parseParentheses,
 * and the parser copies those pairs into XRect and Vector2 fields. The data classes mostly hold
 * public fields, and their constructors pre-create nested objects so the parser can write
 * sub-fields directly. Names and values are also written to the console as they are read.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PlistData
{
    /// <summary>
    /// Integer pair used both as a point (x, y) and as a size (x for width, y for height).
    /// </summary>
    class Vector2
    {
        public int x;
        public int y;

        public static void logMyself(Vector2 rt)
        {
            Console.WriteLine("x :  " + rt.x + "   y: " + rt.y);
        }
    }

    /// <summary>
    /// Rectangle as origin plus size; the constructor creates srcPoint so its x and y can be set
    /// without a null check.
    /// </summary>
    class XRect
    {
        public XRect()
        {
            srcPoint = new Vector2();
        }

        public Vector2 srcPoint;
        public int width;
        public int height;

        public static void logMyself(XRect rt)
        {
            Console.WriteLine("srcPoint :  " + rt.srcPoint.x + "  " + rt.srcPoint.y);
            Console.WriteLine("width :  " + rt.width);
            Console.WriteLine("height :  " + rt.height);
        }
    }
    /// <summary>
    /// Parser result: one Frame per sprite entry in file order, and the sheet-wide Metadata, which
    /// the parser replaces with the one it reads.
    /// </summary>
    class Frames
    {
        public Frames()
        {
            frames = new List<Frame>();
            metadata = new Metadata();
        }
        public List<Frame> frames;
        public Metadata metadata;
    };

    /// <summary>
    /// One sprite entry; the constructor allocates every nested object because the parser assigns
    /// their fields in place, and only frameRect is replaced with a new XRect.
    /// </summary>
    class Frame
    {
        public Frame()
        {
            frameRect = new XRect();
            offset = new Vector2();
            sourceColorRect = new XRect();
            sourceSize = new Vector2();
        }
        public int id;
        public string name;
        public XRect frameRect;
        public Vector2 offset;
        public bool rotated;
        public XRect sourceColorRect;
        public Vector2 sourceSize;
    }

    /// <summary>
    /// Sheet-wide data from the metadata dict; size is filled in place, so the constructor creates
    /// it.
    /// </summary>
    class Metadata
    {
        public Metadata()
        {
            size = new Vector2();
        }
        public int format;
        public string realTextureFileName;
        public Vector2 size;
        public string textureFileName;
    };

    class plistParse
    {
        /// <summary>
        /// Scans str one character at a time, collecting digits and minus signs into s and ignoring
        /// every other character except commas and braces. A comma ends a number; a closing brace
        /// ends the second number and emits a Vector2 from the two collected. Example:
        /// "{{2,4},{30,40}}" gives (2,4) at the first '}', nothing at the comma between groups
        /// because s is empty, (30,40) at the second '}', and nothing at the outer '}'. Each group
        /// must hold two numbers or vector2Int[1] throws.
        /// </summary>
        private static void parseParentheses(string str, List<Vector2> vectors)
        {
            List<int> vector2Int = new List<int>();
            string s = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '{')
                {
                    continue;
                }
                else if (str[i] == ',')
                {
                    if (s != "")
                    {
                        // Convert.ToInt32 throws FormatException for text like "-" or "1-2", and
                        // OverflowException beyond the Int32 range.
                        vector2Int.Add(Convert.ToInt32(s));
                        s = "";
                    }
                    continue;
                }
                else if (str[i] >= '0' && str[i] <= '9')
                {
                    s += str[i];
                    continue;
                }
                else if (str[i] == '-')
                {
                    s += str[i];
                }
                else if (str[i] == '}')
                {
                    // An empty s means this brace closes an outer group whose inner groups were
                    // already emitted, so nothing is added.
                    if (s != "")
                    {
                        vector2Int.Add(Convert.ToInt32(s));
                        s = "";
                        Vector2 vc = new Vector2();
                        vc.x = vector2Int[0];
                        vc.y = vector2Int[1];
                        vectors.Add(vc);
                        // Clearing keeps the next group's numbers at indexes 0 and 1.
                        vector2Int.Clear();
                    }
                }
            }
        }


        /// <summary>
        /// Reads a sprite-sheet plist. The first dict under the root is taken as frames and the
        /// next as metadata. Each value goes to the field its key names; other keys are skipped.
        /// </summary>
        public static Frames XParsePlist(String fileName)
        {
            Frames frames = new Frames();
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as a DTD the document
            // refers to.
            doc.XmlResolver = null;
            doc.Load(fileName);
            // GetElementsByTagName lists dict elements in document order, so index 0 is the
            // outermost one; if the file has none, nodeList[0] is null and the next line throws.
            XmlNodeList nodeList = doc.GetElementsByTagName("dict");
            XmlNodeList rootNodes = nodeList[0].ChildNodes;
            // i is 0 until the first child dict is found and 1 after, so that dict fills frames
            // and each later child dict fills metadata; the key elements between them are passed
            // over.
            int i = 0;
            foreach (XmlNode rootNode in rootNodes)
            {
                if (i == 0)
                {
                    if (rootNode.Name == "dict")
                    {
                        i = 1;
                        XmlNodeList frameNodes = rootNode.ChildNodes;
                        // Children of the frames dict alternate key and dict: an even count is a
                        // sprite name and the odd one after it holds that sprite's fields. The
                        // pairing counts every child node, so an XML comment among them would
                        // shift it.
                        int value = 0;
                        Frame fr = null;
                        foreach (XmlNode xmlnode in frameNodes)
                        {
                            if (value % 2 == 0)
                            {
                                // A Frame is created at each name and added only after its dict
                                // has been read, at the end of the odd branch.
                                fr = new Frame();
                                fr.name = xmlnode.InnerText;
                                Console.WriteLine(fr.name);
                            }
                            else
                            {
                                XmlNodeList framesdict = xmlnode.ChildNodes;
                                // The frame's own dict alternates key and value the same way; key
                                // keeps the last key text until its value arrives.
                                int valued = 0;
                                string key = "";
                                foreach (XmlNode xmldictkey in framesdict)
                                {
                                    if (valued % 2 == 0)
                                    {
                                        key = xmldictkey.InnerText;
                                    }
                                    else
                                    {
                                        // rotated is read from the value element's tag name.
                                        if (key == "rotated")
                                        {
                                            // Any tag other than false, including true, sets
                                            // rotated.
                                            if (xmldictkey.Name == "false")
                                            {
                                                fr.rotated = false;
                                                Console.WriteLine("false");
                                            }
                                            else
                                            {
                                                fr.rotated = true;
                                                Console.WriteLine("true");
                                            }
                                        }
                                        else
                                        {
                                            // Each value parses into a fresh list, so indexes 0
                                            // and 1 are that value's first and second brace
                                            // groups.
                                            List<Vector2> vector2Int = new List<Vector2>();
                                            // The value goes to the field its key names, so a
                                            // frame without rotated or with other keys reads the
                                            // same.
                                            switch (key)
                                            {
                                                case "frame":
                                                    parseParentheses(xmldictkey.InnerText, vector2Int);
                                                    // Example: "{{2,4},{30,40}}" gives origin (2,4),
                                                    // width 30 and height 40.
                                                    fr.frameRect = new XRect();
                                                    fr.frameRect.srcPoint.x = vector2Int[0].x;
                                                    fr.frameRect.srcPoint.y = vector2Int[0].y;
                                                    fr.frameRect.width = vector2Int[1].x;
                                                    fr.frameRect.height = vector2Int[1].y;
                                                    break;
                                                case "offset":
                                                    // offset and sourceSize hold one group, such as
                                                    // "{-1,3}", so only index 0 is read.
                                                    parseParentheses(xmldictkey.InnerText, vector2Int);
                                                    fr.offset.x = vector2Int[0].x;
                                                    fr.offset.y = vector2Int[0].y;
                                                    break;
                                                case "sourceColorRect":
                                                    parseParentheses(xmldictkey.InnerText, vector2Int);
                                                    fr.sourceColorRect.srcPoint.x = vector2Int[0].x;
                                                    fr.sourceColorRect.srcPoint.y = vector2Int[0].y;
                                                    fr.sourceColorRect.width = vector2Int[1].x;
                                                    fr.sourceColorRect.height = vector2Int[1].y;
                                                    break;
                                                case "sourceSize":
                                                    parseParentheses(xmldictkey.InnerText, vector2Int);
                                                    fr.sourceSize.x = vector2Int[0].x;
                                                    fr.sourceSize.y = vector2Int[0].y;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            Console.WriteLine(xmldictkey.InnerText);
                                        }
                                    }
                                    ++valued;
                                }
                                // Added even when its dict had none of the known keys, keeping the
                                // defaults from the Frame constructor.
                                frames.frames.Add(fr);
                            }
                            ++value;
                        }
                    }
                }
                else if (i == 1)
                {
                    if (rootNode.Name == "dict")
                    {
                        // The metadata dict alternates key and value like the frame dicts; a fresh
                        // Metadata is filled and then replaces the one Frames was built with.
                        int value = 0;
                        string mkey = "";
                        XmlNodeList metadatas = rootNode.ChildNodes;
                        Metadata md = new Metadata();
                        foreach (XmlNode xmlnode in metadatas)
                        {
                            if (value % 2 == 0)
                            {
                                mkey = xmlnode.InnerText;
                            }
                            else
                            { 
                                // Each metadata value goes to the field its key names.
                                switch(mkey)
                                {
                                    case "format":
                                        // A non-numeric format text makes Convert.ToInt32 throw
                                        // and ends the whole parse.
                                        md.format = Convert.ToInt32(xmlnode.InnerText);
                                        Console.WriteLine(md.format);
                                        break;
                                    case "realTextureFileName":
                                        md.realTextureFileName = xmlnode.InnerText;
                                        Console.WriteLine(md.realTextureFileName);
                                        break;
                                    case "size":
                                        List<Vector2> vector2Int = new List<Vector2>();
                                        // size is one brace group, for example "{256,128}" giving
                                        // x 256 and y 128.
                                        parseParentheses(xmlnode.InnerText, vector2Int);
                                        md.size.x = vector2Int[0].x;
                                        md.size.y = vector2Int[0].y;
                                        Console.WriteLine(xmlnode.InnerText);
                                        break;
                                    case "textureFileName":
                                        md.textureFileName = xmlnode.InnerText;
                                        Console.WriteLine(xmlnode.InnerText);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            ++value;
                        }
                        frames.metadata = md;
                    }
                }
            }

            // If the root dict has no dict children, the result has an empty frame list and the
            // default Metadata.
            return frames;
        }
    }
}
