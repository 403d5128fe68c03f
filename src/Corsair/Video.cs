/*
 * Plays a timed slideshow of textures, each with an optional sound cue, alongside a teletype
 * caption that reveals a description one character at a time. Update adds up elapsed time to step
 * through frames and then loops or marks the video completed. UpdateTeleType separately lengthens
 * the visible caption so the full text appears over about eight seconds. The caller must set
 * Playing for frames to advance and draw. The teletype advances whenever UpdateTeleType is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Corsair;

namespace Corsair
{
    public class Video
    {
        /// <summary>
        /// One slide: a texture shown for frametime seconds, with a cue played once each time the
        /// slide becomes current.
        /// </summary>
        public class Frame
        {
            public float frametime;
            Texture2D texture;
            string Cue;
            public bool played;
            public Frame(float delay, Texture2D tex, string sound)
            {
                frametime = delay; texture = tex; Cue = sound;
            }
            public void Draw(SpriteBatch batch, Rectangle rect)
            {
                batch.Draw(texture, rect, Color.White);
            }

            public void Update()
            {
                // The played flag limits the cue to once per visit. Update clears it when leaving
                // the frame, so a looping video plays each cue again.
                if (!string.IsNullOrEmpty(Cue) && !played)
                {
                    AudioManager.PlayCue(Cue);
                    played = true;
                }
            }
        }
        public string Name
        {
            get;
            set;
        }

        public bool Playing
        {
            get;
            set;
        }
        public bool HasCompleted
        {
            get;
            set;
        }

        int currentframe = 0;
        float elapsedtime = 0;
        float elapsedtimetype = 0f;
        bool loop = false;
        Frame[] frames;
        string description;
        int TextFrame = 0;
        float SecondsPerTextFrame;
        float totaltime=0f;
        SpriteFont m_Font;

        public Video(string name, string description, SpriteFont font, int framecount, Texture2D[] frametexs, string[] sounds, bool loop, params float[] delays)
        {
            Name = name;
            this.description = description;
            m_Font = font;
            currentframe = 0;
            this.loop = loop;
            // One frame is built per entry. delays, frametexs and sounds each need at least
            // framecount entries.
            frames = new Frame[framecount];
            for (int i = 0; i < framecount; i++)
            {
                // The delays come last as params, so the caller lists one delay per frame after
                // the other arguments.
                frames[i] = new Frame(delays[i], frametexs[i], sounds[i]);
            }
            float length = description.Length;
            // This is the number of seconds per character. A 160-character description gives 0.05
            // s each, and the full text shows after 8 s. For an empty description the float
            // division gives infinity, so the caption never advances.
            SecondsPerTextFrame = 8 / length;
        }

        public void DrawTeleType(SpriteBatch spriteBatch)
        {
            // Only the first TextFrame characters are drawn, which produces the typing effect.
            spriteBatch.DrawString(m_Font, 
                description.Substring(0, TextFrame),
                new Vector2(140, 580), 
                new Color((byte)2, (byte)131, (byte)191));
        }

        public void UpdateTeleType(GameTime time)
        {
            elapsedtimetype = (float)(time.ElapsedGameTime.TotalSeconds);
            totaltime += elapsedtimetype;
            // At most one character is added per call, and leftover time carries over. With 0.05 s
            // per character at 60 updates per second, a character appears about every third
            // update. Once the text is complete, totaltime keeps growing but nothing changes.
            if (totaltime > SecondsPerTextFrame)
            {
                if (TextFrame >= description.Length)
                {
                    TextFrame = description.Length;
                }
                else
                {
                    TextFrame++;
                    AudioManager.PlayCue("TeleType");
                    totaltime -= SecondsPerTextFrame;
                }
            }
        }

        public void DrawVideo(SpriteBatch spritebatch, Rectangle rect)
        {
            if (Playing)
            {
                // The same caption as in DrawTeleType is drawn over the frame.
                frames[currentframe].Draw(spritebatch, rect);
                spritebatch.DrawString(m_Font, 
                    description.Substring(0, TextFrame),
                    new Vector2(140, 580), 
                    new Color((byte)2, (byte)131, (byte)191));
            }
        }

        public void Update(GameTime time)
        {
            if (Playing)
            {
                elapsedtime += (float)(time.ElapsedGameTime.TotalSeconds);
                if (currentframe < frames.Length)
                {
                    frames[currentframe].Update();
                }

                // At most one frame advances per call, and the overshoot carries into the next
                // frame. A 0.5 s frame left at 0.52 s starts the next frame with 0.02 s already
                // elapsed.
                if (elapsedtime > frames[currentframe].frametime)
                {
                    elapsedtime -= frames[currentframe].frametime;
                    frames[currentframe].played = false;
                    currentframe++;
                }
            }
            // The end check runs even when Playing is false. Without looping, the video stops and
            // HasCompleted is set.
            if (currentframe >= frames.Length && loop == true)
            {
                currentframe = 0;
            }
            else if (currentframe >= frames.Length && loop == false)
            {
                Playing = false;
                HasCompleted = true;
            }
        }
    }
}
