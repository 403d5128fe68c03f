/*
 * Builds the list of levels from an XML file in the title's Content folder: each Level element
 * becomes a Level carrying its timer, shield and mode values, splash and win textures, and an
 * eighteen-frame Video whose name and text come from the description attribute. Levels are
 * appended in file order, and any parse or load failure propagates to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System.Xml;

namespace Corsair
{
    public class Levels
    {
        public List<Level> m_Levels = new List<Level>();

        public void LoadLevels(Microsoft.Xna.Framework.Content.ContentManager content, SpriteFont font, string filename)
        {
            try
            {
                //load

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                string levelsPath = Microsoft.Xna.Framework.Storage.StorageContainer.TitleLocation + "/Content/" + filename;

                doc.Load(levelsPath);

                //Get all level nodes
                XmlNodeList nodes = doc.SelectNodes("Levels/Level");

                //for each XmlNode...
                for (int i = 0; i < nodes.Count; i++)
                {
                    //Read the node and build a level from it
                    XmlNode currentNode = nodes[i];

                    XmlAttributeCollection attribs = currentNode.Attributes;

                    string plandesc = "";
                    // The second attribute is split on backslashes and each piece put on its own
                    // line; the first piece also names the video. Example: Alpha\Desert gives a
                    // description of a line break, Alpha, a line break, Desert, and the video name
                    // Alpha.
                    string planimg = attribs[1].Value;
                    string[] splitname = planimg.Split(new char[] { '\\' });

                    for (int k = 0; k < splitname.Length; k++)
                    {
                        plandesc = plandesc + "\n" + splitname[k];
                    }


                    // Positional attributes: 0 is the planet image, also loaded as the splash
                    // texture, 2 the timer, 3 the shield modifier, 4 the Corsair modifier, 5 the
                    // frame-name prefix and 6 the win texture.
                    Level templevel = new Level(attribs[0].Value, plandesc, (float)Convert.ToDouble(attribs[2].Value), Convert.ToInt32(attribs[3].Value), Convert.ToInt32(attribs[4].Value), splitname[0]);


                    Texture2D splashImage = content.Load<Texture2D>(attribs[0].Value);
                    Texture2D winImage = content.Load<Texture2D>(attribs[6].Value);

                    templevel.LevelSplash = splashImage;
                    templevel.LevelWinSplash = winImage;




                    Texture2D[] videoframes = new Texture2D[18];

                    // Asset names are the prefix plus 01 to 18, filling indices 0 to 17.
                    for (int j = 1; j < 19; j++)
                    {
                        videoframes[j - 1] = content.Load<Texture2D>(String.Format("{0}{1:D2}", attribs[5].Value, j));
                    }

                    // Only slots 0, 1 and 3 name a sound; the others stay null.
                    string[] sounddata = new string[18];
                    sounddata[0] = "MainCannonFire";
                    sounddata[1] = "maingun";
                    sounddata[3] = "bomb-02";

                    // One duration per frame: the first holds for four seconds, the rest run at
                    // about fifteen frames per second.
                    float[] frametimes = new float[] { 4.0f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0676f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f, 0.0667f };

                    Video templevelvideo = new Video(splitname[0], plandesc, font, 18, videoframes, sounddata, false, frametimes);

                    templevel.Video = templevelvideo;

                    m_Levels.Add(templevel);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }




        public class Level
        {
            public Texture2D LevelSplash { get; set; }
            public Texture2D LevelWinSplash { get; set; }
            public Video Video { get; set; }

            public string VideoName { get; set; }

            public int ShieldModifer { get; set; }
            public float TimerValue { get; set; }
            public string PlanetDescription { get; set; }
            public string PlanetImage { get; set; }
            public int CorsairMod { get; set; }

            public bool Won { get; set; }

            public Level(string planetimg, string planetdesc, float timervalue, int shieldmod, int corsairmod, string vidname)
            {
                PlanetDescription = planetdesc;
                PlanetImage = planetimg;
                ShieldModifer = shieldmod;
                TimerValue = timervalue;
                CorsairMod = corsairmod;
                VideoName = vidname;
                Won = true;
            }
        }
    }
}
