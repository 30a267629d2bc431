using System;

namespace PlistData
{
    static class Program
    {
        /// <summary>
        /// Reads the sprite-sheet plist named by the first argument and prints its frames and
        /// metadata.
        /// </summary>
        static void Main(string[] args)
        {
            Farames farames = plistParse.XParsePlist(args[0]);
            foreach (Frame frame in farames.frames)
            {
                Console.WriteLine("name :  " + frame.name);
                Console.WriteLine("frame");
                XRect.logMyself(frame.frameRect);
                Console.WriteLine("offset");
                Vector2.logMyself(frame.offset);
                Console.WriteLine("rotated :  " + frame.rotated);
                Console.WriteLine("sourceColorRect");
                XRect.logMyself(frame.sourceColorRect);
                Console.WriteLine("sourceSize");
                Vector2.logMyself(frame.sourceSize);
            }
            Console.WriteLine("format :  " + farames.metadata.format);
            Console.WriteLine("realTextureFileName :  " + farames.metadata.realTextureFileName);
            Console.WriteLine("size");
            Vector2.logMyself(farames.metadata.size);
            Console.WriteLine("textureFileName :  " + farames.metadata.textureFileName);
        }
    }
}
