/*
 * Loads textures through its own ContentManager and stores each one under a name chosen by the
 * caller, with bounds covering the whole texture. Initialize must run first, because it creates
 * the content manager and the dictionary that every other method uses. A lookup by name returns
 * the texture or its bounds, or null when that name was never added. GetIndexRange scans the
 * stored names for a shared prefix followed by a number, to find the lowest and highest index.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;

namespace Corsair
{
    /// <summary>
    /// Global resources are included in this class.
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// One loaded texture together with the name it was stored under and the rectangle it
        /// covers.
        /// </summary>
        private struct Resource
        {
            public int index;
            public string filename;
            public string name;
            public Texture2D resource;
            public Rectangle rect;
            public bool spriteshhet;
        };

        static Dictionary<string, Resource> m_Resources;
        static ContentManager content;

        public static void AddTextureResource(string filename, string name)
        {
            // A repeated name is ignored, so the first texture stored under that name is kept and
            // the new filename is never loaded.
            if (!m_Resources.ContainsKey(name))
            {
                Texture2D outres = content.Load<Texture2D>(filename);

                Resource res;
                res.filename = filename;
                res.index = 0; ;
                res.name = name;
                // The bounds always span the full texture, from (0, 0) to its width and height.
                res.rect = new Rectangle(0, 0, outres.Width, outres.Height);
                res.resource = outres;
                res.spriteshhet = false;

                m_Resources.Add(name, res);
            }
        }

        public static void Initialize(Game game)
        {
            content = new ContentManager(game.Services);
            m_Resources = new Dictionary<string, Resource>();
        }

        public static Texture2D GetResource(string name)
        {
            Resource res;
            if (m_Resources.TryGetValue(name, out res))
                return res.resource;
            return null;
        }

        public static Rectangle? GetResourceBounds(string name)
        {
            Resource res;
            if (m_Resources.TryGetValue(name, out res))
                return res.rect;
            return null;
        }

        /// <param name="prefix">The prefix of the texture2d asset.</param>
        /// <param name="start">The out start value.</param>
        /// <param name="end">The out end value.</param>
        public static void GetIndexRange(string prefix, out int start, out int end)
        {
            int outStart = 0;
            int outEnd = 0;
            bool found = false;

            // Names such as "prefix01" to "prefix18": the part after the prefix must be a number.
            foreach (string name in m_Resources.Keys)
            {
                int index;
                // With prefix "ship", "ship03" parses to 3, while "shipyard" fails TryParse and is
                // skipped.
                if (name.StartsWith(prefix) && int.TryParse(name.Substring(prefix.Length), out index))
                {
                    // The found flag lets the first match set both ends. If no name matches, start
                    // and end both stay 0.
                    if (!found || index < outStart) outStart = index;
                    if (!found || index > outEnd) outEnd = index;
                    found = true;
                }
            }

            start = outStart;
            end = outEnd;
        }
    }

}
