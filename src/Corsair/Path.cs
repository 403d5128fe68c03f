/*
 * Holds one waypoint list that PathManager loads, together with its in-use flag and the corner
 * code of its first point.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Corsair
{
    public class Path
    {
        public List<Vector2> m_points = new List<Vector2>();

        public bool inuse;

        public int side;

    }
}
