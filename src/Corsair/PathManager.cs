/*
 * Keeps a static pool of waypoint paths loaded from XML files and hands them out by screen corner.
 * Initialize deserializes every file in the content data folder into a Path and tags it with the
 * corner of its first point. GetPath classifies a spawn point the same way, picks a random free
 * path with that corner and marks it in use, and FreePath returns a path to the pool. Initialize
 * must run before GetPath. It appends to the pool, so a second call adds every path again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;

namespace Corsair
{
    public static class PathManager
    {
        static List<Path> m_Paths = new List<Path>();

        /// <summary>
        /// This generator is shared and public, so other code that draws from it changes the
        /// sequence GetPath sees.
        /// </summary>
        public static Random random = new Random();

        public static void Initialize()
        {
            XmlSerializer reader =
                new XmlSerializer(typeof(List<Vector2>));

            FileStream file;

            ICollection<string> filenames = Directory.GetFiles(StorageContainer.TitleLocation + "/Content/Data/");

            XmlReaderSettings settings = new XmlReaderSettings();
            // The reader rejects DTDs and resolves no external resources, so each file is parsed
            // only from its own contents.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            foreach (string name in filenames)
            {
                Path thispath = new Path();
                file = File.Open(name, FileMode.Open, FileAccess.Read);
                XmlReader xml = XmlReader.Create(file, settings);
                thispath.m_points = (List<Vector2>)reader.Deserialize(xml);

                // Only the first point decides the corner. A file whose list is empty throws
                // ArgumentOutOfRangeException here.
                Vector2 point = thispath.m_points[0];

                // 0 = top-left, 1 = top-right, 3 = bottom-left, 4 = bottom-right. Points matching
                // none stay 0. GetPath sorts spawn points into the same corners.
                if (point.X < 300 && point.Y < 200) thispath.side = 0;
                if (point.X > 800 && point.Y < 200) thispath.side = 1;
                if (point.X < 300 && point.Y > 400) thispath.side = 3;
                if (point.X > 800 && point.Y > 400) thispath.side = 4;
                m_Paths.Add(thispath);
                file.Close();
            }
        }

        public static void FreePath(Path path)
        {
            path.inuse = false;
        }

        public static Path GetPath(Vector2 spawnpoint)
        {
            int spawnside = 0;
            // These are the same thresholds as in Initialize. A spawn point at (500, 100) fits no
            // corner and stays 0, so it draws from top-left paths and from any path whose first
            // point also matched no corner.
            if (spawnpoint.X < 300 && spawnpoint.Y < 200) spawnside = 0;
            if (spawnpoint.X > 800 && spawnpoint.Y < 200) spawnside = 1;
            if (spawnpoint.X < 300 && spawnpoint.Y > 400) spawnside = 3;
            if (spawnpoint.X > 800 && spawnpoint.Y > 400) spawnside = 4;

            List<Path> validpaths = new List<Path>();
            foreach (Path path in m_Paths)
            {
                if (!path.inuse)
                {
                    if (path.side == spawnside) validpaths.Add(path);
                }
            }
            // The result is null when every matching path is taken or none exists, and callers
            // must handle that.
            if (validpaths.Count <= 0) return null;

            // The path stays in use until FreePath.
            Path chosen = validpaths[random.Next(validpaths.Count)];
            chosen.inuse = true;
            return chosen;
        }
    }
}
