/*
 * Keeps two high-score tables, one per game mode, in memory and mirrors them to two XML files in
 * the "Corsair" storage container. Initialize must run first: it stores the ScreenManager that
 * AddScore and SaveScoreList later use for storage, and it fills both lists from any existing
 * files. AddScore inserts or updates one table by name, sorts it by descending score, trims it to
 * eight and calls SaveScoreList, which rewrites both files. Each file holds Score elements under a
 * HighScores root, each with a name attribute followed by a value attribute.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GameStateManagement;
using System.Xml;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace Corsair
{
    public static class HighScores
    {
        /// <summary>
        /// One table row; as a struct, the list indexer hands out copies, so edits must be written
        /// back into the list.
        /// </summary>
        public struct HighScore
        {
            public string name;
            public int score;
        }


        /// <summary>
        /// Both tables are public and shared. Initialize appends entries in file order without
        /// sorting; after any AddScore a table holds at most eight entries, highest first.
        /// </summary>
        public static List<HighScore> m_ScoresCorsair = new List<HighScore>();
        public static List<HighScore> m_ScoresDecimator = new List<HighScore>();
        static ScreenManager ScreenManager;

        /// <summary>
        /// Without a storage device nothing is loaded, and a disconnected device leaves the lists
        /// as they were. Any failure while opening or parsing is swallowed, keeping whatever
        /// entries were added before it.
        /// </summary>
        public static void Initialize(ScreenManager mgr)
        {
            ScreenManager = mgr;

            StorageContainer container = null;
            try
            {
                string CorsairPath = "";
                string DecimatorPath = "";
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                if (ScreenManager.Storage == null)
                    return;
                if (ScreenManager.Storage.IsConnected)
                {
                    //	Get our save game container
                    container = ScreenManager.Storage.OpenContainer("Corsair");

                    CorsairPath = container.Path + "HighScoresCorsair.xml";
                    DecimatorPath = container.Path + "HighScoresDecimator.xml";




                    // A missing file is not an error; that table is simply left unchanged.
                    if (System.IO.File.Exists(CorsairPath))
                    {
                        doc.Load(CorsairPath);

                        //Get all score nodes
                        XmlNodeList nodes = doc.SelectNodes("HighScores/Score");

                        //for each XmlNode...
                        for (int i = 0; i < nodes.Count; i++)
                        {
                            //Read the node and add it to the list
                            XmlNode currentNode = nodes[i];

                            XmlAttributeCollection attribs = currentNode.Attributes;


                            HighScore temp;
                            // Attributes are read by position, not by name: the first is the
                            // player name and the second the score, the order SaveScoreList writes
                            // them in. A non-numeric score throws and ends loading through the
                            // catch below.
                            temp.name = attribs[0].Value;
                            temp.score = Convert.ToInt32(attribs[1].Value);


                            m_ScoresCorsair.Add(temp);
                        }
                    }

                    if (System.IO.File.Exists(DecimatorPath))
                    {
                        doc.Load(DecimatorPath);

                        //Get all score nodes
                        XmlNodeList nodes = doc.SelectNodes("HighScores/Score");

                        //for each XmlNode...
                        for (int i = 0; i < nodes.Count; i++)
                        {
                            //Read the node and add it to the list
                            XmlNode currentNode = nodes[i];

                            XmlAttributeCollection attribs = currentNode.Attributes;


                            HighScore temp;
                            temp.name = attribs[0].Value;
                            temp.score = Convert.ToInt32(attribs[1].Value);


                            m_ScoresDecimator.Add(temp);
                        }
                    }

                }

                //Dispose of the container, to commit the change
                if (container != null)
                    container.Dispose();

            }
            catch
            {
                if (container != null)
                    container.Dispose();
            }
        }

        /// <summary>
        /// corsairmode picks the table. Names match with exact, case-sensitive equality, and a
        /// match gets the new score whether it is higher or lower. Example: with eight entries and
        /// a lowest score of 200, a new name scoring 150 is added as ninth, sorted last and
        /// removed, yet both files are still rewritten.
        /// </summary>
        public static void AddScore(string name, int score, bool corsairmode)
        {
            bool found = false;
            HighScore newEntry;
            newEntry.name = name;
            newEntry.score = score;

            if (corsairmode)
            {
                for (int i = 0; i < m_ScoresCorsair.Count; i++)
                {
                    if (m_ScoresCorsair[i].name == name)
                    {
                        // Copy, change and store back, because the indexer returns a copy of the
                        // struct.
                        HighScore temp = m_ScoresCorsair[i];
                        temp.score = score;
                        m_ScoresCorsair[i] = temp;
                        found = true;
                        break;
                    }
                }

                if (!found)
                    m_ScoresCorsair.Add(newEntry);

                // List.Sort is not stable, so entries with equal scores may swap places.
                m_ScoresCorsair.Sort(new HighScoreComparer());

                // With ten entries, RemoveRange(8, 2) drops the last two, keeping the top eight.
                if (m_ScoresCorsair.Count > 8)
                    m_ScoresCorsair.RemoveRange(8, m_ScoresCorsair.Count - 8);

                SaveScoreList();
            }
            else
            {
                for (int i = 0; i < m_ScoresDecimator.Count; i++)
                {
                    if (m_ScoresDecimator[i].name == name)
                    {
                        HighScore temp = m_ScoresDecimator[i];
                        temp.score = score;
                        m_ScoresDecimator[i] = temp;
                        found = true;
                        break;
                    }
                }

                if (!found)
                    m_ScoresDecimator.Add(newEntry);

                m_ScoresDecimator.Sort(new HighScoreComparer());

                if (m_ScoresDecimator.Count > 8)
                    m_ScoresDecimator.RemoveRange(8, m_ScoresDecimator.Count - 8);

                SaveScoreList();
            }
        }

        /// <summary>
        /// Sorts highest first by comparing the second argument to the first: Compare(300, 100)
        /// returns 100.CompareTo(300), a negative value, so 300 comes first.
        /// </summary>
        private class HighScoreComparer : IComparer<HighScore>
        {
            public int Compare(HighScore score1, HighScore score2)
            {
                return score2.score.CompareTo(score1.score);
            }
        }

        /// <summary>
        /// Does nothing unless storage is present and connected. Each file is first written by
        /// XmlTextWriter as a declaration and an empty HighScores root, so the loaded document has
        /// a root to append to; one Score element per entry is then added and the document saved
        /// over the same path. Exceptions are not caught here.
        /// </summary>
        public static void SaveScoreList()
        {
            if (ScreenManager.Storage != null && ScreenManager.Storage.IsConnected)
            {

                StorageContainer container = ScreenManager.Storage.OpenContainer("Corsair");

                string CorsairPath = container.Path + "HighScoresCorsair.xml";
                string DecimatorPath = container.Path + "HighScoresDecimator.xml";

                XmlDocument docCorsair = new XmlDocument();
                XmlDocument docDecimator = new XmlDocument();


                XmlTextWriter xr = new XmlTextWriter(CorsairPath, System.Text.Encoding.UTF8);
                xr.Formatting = Formatting.Indented;
                xr.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                xr.WriteStartElement("HighScores");
                xr.Close();
                docCorsair.Load(CorsairPath);


                XmlNode currentNode = docCorsair.DocumentElement;

                // Name is set before Value because Initialize reads the two attributes by
                // position.
                foreach (HighScore entry in m_ScoresCorsair)
                {
                    // Create a new element node.
                    XmlElement elem = docCorsair.CreateElement("Score");
                    
                    // Set an attribute value.
                    elem.SetAttribute("Name", entry.name);
                    elem.SetAttribute("Value", entry.score.ToString());



                    // Add the node to the document.
                    currentNode.AppendChild(elem);
                }

                // Save the document to a file.
                docCorsair.Save(CorsairPath);

                XmlTextWriter xd = new XmlTextWriter(DecimatorPath, System.Text.Encoding.UTF8);
                xd.Formatting = Formatting.Indented;
                xd.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                xd.WriteStartElement("HighScores");
                xd.Close();
                docDecimator.Load(DecimatorPath);

                currentNode = docDecimator.DocumentElement;

                foreach (HighScore entry in m_ScoresDecimator)
                {
                    // Create a new element node.
                    XmlElement elem = docDecimator.CreateElement("Score");

                    // Set an attribute value.
                    elem.SetAttribute("Name", entry.name);
                    elem.SetAttribute("Value", entry.score.ToString());



                    // Add the node to the document.
                    currentNode.AppendChild(elem);
                }

                // Save the document to a file.
                docDecimator.Save(DecimatorPath);

                container.Dispose();
            }
        }
    }
}
