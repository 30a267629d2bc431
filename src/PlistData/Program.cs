/*
 * Parses the sprite-sheet plist given as the first argument with plistParse.XParsePlist, prints
 * each frame's name, rectangles, offset, rotation and source size, then the sheet's metadata,
 * leaving rectangles and vectors to their own logMyself helpers.
 */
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
            // Main needs at least one argument, because an empty args makes args[0] throw
            // IndexOutOfRangeException before anything is printed.
            Frames frames = plistParse.XParsePlist(args[0]);
            foreach (Frame frame in frames.frames)
            {
                Console.WriteLine("name :  " + frame.name);
                Console.WriteLine("frame");
                XRect.logMyself(frame.frameRect);
                Console.WriteLine("offset");
                Vector2.logMyself(frame.offset);
                // Bools are concatenated as "True" or "False".
                Console.WriteLine("rotated :  " + frame.rotated);
                Console.WriteLine("sourceColorRect");
                XRect.logMyself(frame.sourceColorRect);
                Console.WriteLine("sourceSize");
                Vector2.logMyself(frame.sourceSize);
            }
            Console.WriteLine("format :  " + frames.metadata.format);
            Console.WriteLine("realTextureFileName :  " + frames.metadata.realTextureFileName);
            Console.WriteLine("size");
            Vector2.logMyself(frames.metadata.size);
            Console.WriteLine("textureFileName :  " + frames.metadata.textureFileName);
        }
    }
}
