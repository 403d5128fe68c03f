/*
 * Checks the rules the modes rest on by calling the game's classes directly, most of them inside
 * one game.Do so that content loads and shared statics are touched only on the game thread.
 * TurnToFace and InputState need no content and run on the test thread. Several tests change
 * statics that the rest of the run shares; Projectile.FriendlyFire is set back to false and the
 * flight paths taken are freed before the Do ends. Particle pools and private level data are read
 * through GameFixture.Field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Corsair;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Corsair.Tests
{
    /// <summary>
    /// The rules the modes rest on, through the game's own classes on the game's thread.
    /// </summary>
    [Collection("Game")]
    public class RuleTests
    {
        readonly GameFixture game;
        /// <summary>
        /// One fixed time, 100 seconds in at a sixtieth of a second a frame, used for every
        /// Initialize, Touch and Damage call.
        /// </summary>
        static readonly GameTime Now = new GameTime(TimeSpan.FromSeconds(100), TimeSpan.FromSeconds(1.0 / 60));

        public RuleTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Counts the pool's particles that are in use, whatever their effect.
        /// </summary>
        static int Active(ParticleSystem system)
        {
            return GameFixture.Field<Particle[]>(system, "particles").Count(p => p.Active);
        }

        [Fact]
        public void HighScoresKeepTheTopEightSortedAndReadThemBack()
        {
            game.Do(() =>
            {
                // The selector answers at once, so End can be called straight on Begin's result.
                game.Screens.Storage = Guide.EndShowStorageDeviceSelector(Guide.BeginShowStorageDeviceSelector(null, null));
                HighScores.Initialize(game.Screens);
                HighScores.m_ScoresDecimator.Clear();
                // AddScore with false goes to the Decimator table: scores 100 to 900, then Pilot5
                // again with 50.
                for (int i = 1; i <= 9; i++)
                    HighScores.AddScore("Pilot" + i, i * 100, false);
                HighScores.AddScore("Pilot5", 50, false);
            });
            List<HighScores.HighScore> kept = HighScores.m_ScoresDecimator.ToList();

            Assert.Equal(8, kept.Count);
            // The ninth score pushed the lowest out; a name already listed takes its new score, even a
            // lower one.
            Assert.Equal(new[] { 900, 800, 700, 600, 400, 300, 200, 50 }, kept.Select(s => s.score));
            Assert.DoesNotContain(kept, s => s.name == "Pilot1");
            Assert.Equal("Pilot5", kept[7].name);

            // Clearing first means the names can only come back from what AddScore stored.
            game.Do(() => { HighScores.m_ScoresDecimator.Clear(); HighScores.Initialize(game.Screens); });
            Assert.Equal(kept.Select(s => s.name), HighScores.m_ScoresDecimator.Select(s => s.name));
        }

        [Fact]
        public void ShotsSpareTheirOwnerFriendsAndTheInvincible()
        {
            game.MainMenu();
            game.Do(() =>
            {
                ContentManagerLoad();
                Ship shooter = new Ship(PlayerIndex.One, game.Game, null, 0);
                // A null pad index and AI set make this the shooter's friend.
                Ship friend = new Ship(null, game.Game, null, 1) { AI = true };
                StandardShot shot = new StandardShot();
                shot.Initialize(shooter, Vector2.Zero, Now, 3);

                // With friendly fire off, neither the owner nor a friend is hit and the shot stays
                // alive.
                Projectile.FriendlyFire = false;
                Assert.False(shot.Touch(shooter, Now));
                Assert.False(shot.Touch(friend, Now));
                Assert.True(shot.alive);

                friend.invincible = true;
                // Invincibility spares the friend even when friendly fire is on.
                Projectile.FriendlyFire = true;
                Assert.False(shot.Touch(friend, Now));

                friend.invincible = false;
                Assert.True(shot.Touch(friend, Now));
                Assert.False(shot.alive);
                Assert.False(friend.alive);
                Assert.Equal(19, friend.lifes);
                // FriendlyFire is static, so it is set back for the rest of the run.
                Projectile.FriendlyFire = false;
            });
        }

        /// <summary>
        /// Loads the textures these classes need before any of them is built; called only inside
        /// game.Do.
        /// </summary>
        void ContentManagerLoad()
        {
            Ship.LoadContent(game.Game.Content);
            StandardShot.LoadContent(game.Game.Content);
            Shields.LoadContent(game.Game.Content);
        }

        [Fact]
        public void ShieldSparksFollowTheEnergyLeft()
        {
            game.MainMenu();
            game.Do(() =>
            {
                ContentManagerLoad();
                Shields shield = new Shields(ShieldDirection.Port, new Vector2(100, 100));
                // A shot close to the shield's position.
                GameEntity shot = new GameEntity { position = new Vector2(110, 110) };
                int max = shield.energyMax;

                // If energy starts at energyMax, the three hits leave 70, 50 and 20 percent, each
                // in a different spark colour.
                shield.Damage(shot, Now, max * 0.3f);
                Assert.True(Active(Shields.EParticles) > 0);
                shield.Damage(shot, Now, max * 0.2f);
                Assert.True(Active(Shields.EParticlesyellow) > 0);
                shield.Damage(shot, Now, max * 0.3f);
                Assert.True(Active(Shields.EParticlesred) > 0);

                Shields.EParticlesred.Reset();
                // The last hit is larger than the 20 percent left, yet energy stops at 0, no red
                // sparks appear and the shield stops catching shots.
                shield.Damage(shot, Now, max);
                Assert.Equal(0, shield.energy);
                Assert.Equal(0, Active(Shields.EParticlesred));
                Assert.False(shield.CheckIfHit(shot));
            });
        }

        [Fact]
        public void AParticlePoolHoldsItsEffectsAndFreesThemWhenTheyDie()
        {
            game.Do(() =>
            {
                ExplosionParticleSystem system = new ExplosionParticleSystem(game.Game.Content, 1);
                for (int i = 0; i < 10; i++)
                    system.AddParticles(new Vector2(640, 360));
                // Ten effects still leave no more than 8 particles in use, so the pool does not
                // grow with each effect.
                Assert.InRange(Active(system), 3, 8);

                // One two-second step ages every particle out, and the freed ones are reused.
                system.Update(new GameTime(TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2)));
                Assert.Equal(0, Active(system));
                system.AddParticles(new Vector2(640, 360));
                Assert.True(Active(system) >= 3);
            });
        }

        [Fact]
        public void TurnToFaceTurnsTheShortWayByAtMostTheTurnSpeed()
        {
            // Facing 0, the target at (0, 10) is at pi/2, so one step turns by only the 0.1
            // allowed; from pi/2 - 0.05 it reaches pi/2 exactly.
            Assert.Equal(0.1f, AIBot.TurnToFace(Vector2.Zero, new Vector2(0, 10), 0, 0.1f), 4);
            Assert.Equal(MathHelper.PiOver2, AIBot.TurnToFace(Vector2.Zero, new Vector2(0, 10), MathHelper.PiOver2 - 0.05f, 0.1f), 4);
            // Facing just below pi, a target just past -pi is reached by turning on through pi.
            Assert.Equal(3.15f - MathHelper.TwoPi, AIBot.TurnToFace(Vector2.Zero, new Vector2(-10, -0.5f), 3.1f, 0.05f), 4);
        }

        [Fact]
        public void MenuInputCountsOnlyNewPressesFromTheControllingPlayer()
        {
            InputState input = new InputState();
            PlayerIndex player;
            // Slot 0 is player One and slot 1 is player Two; the last states stay empty, so both
            // presses are new.
            input.CurrentKeyboardStates[0] = new KeyboardState(Keys.Enter);
            input.CurrentGamePadStates[1] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.B);

            Assert.True(input.IsMenuSelect(null, out player, false));
            Assert.Equal(PlayerIndex.One, player);
            Assert.True(input.IsMenuCancel(null, out player));
            Assert.Equal(PlayerIndex.Two, player);
            // Player Three pressed nothing, so only its own input counts when a player is named.
            Assert.False(input.IsMenuCancel(PlayerIndex.Three, out player));

            // Once the last state matches, the same Enter is no longer a new press.
            input.LastKeyboardStates[0] = input.CurrentKeyboardStates[0];
            Assert.False(input.IsMenuSelect(PlayerIndex.One, out player, false));

            input.CurrentGamePadStates[2] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.Start);
            Assert.True(input.IsPauseGame(PlayerIndex.Three));
            // Start counts as pausing but not as selecting.
            Assert.False(input.IsMenuSelect(PlayerIndex.Three, out player, false));
        }

        [Fact]
        public void BothLevelFilesLoadWithTheirSplashesAndVideos()
        {
            game.Do(() =>
            {
                foreach (string file in new[] { "Corsair.xml", "Decimator.xml" })
                {
                    Levels levels = new Levels();
                    levels.LoadLevels(game.Game.Content, game.Screens.Font, file);

                    Assert.Equal(new[] { "Altair III", "S18", "Vega Prime" }, levels.m_Levels.Select(l => l.VideoName));
                    Levels.Level first = levels.m_Levels[0];
                    Assert.Equal(3f, first.TimerValue);
                    Assert.Equal(150, first.ShieldModifer);
                    Assert.Equal("\nAltair III\nColony world of the outer rim", first.PlanetDescription);
                    Assert.Equal(1280, first.LevelSplash.Width);
                    Assert.NotNull(first.LevelWinSplash);
                    Assert.Equal(18, GameFixture.Field<Video.Frame[]>(first.Video, "frames").Length);

                    // The description types out at an even pace, all of it in 8 seconds: an
                    // eighth of it in the first second.
                    for (int i = 0; i < 60; i++)
                        first.Video.UpdateTeleType(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1.0 / 60)));
                    // Sixty updates of a sixtieth make one second; the 41-character description
                    // divided by 8 is 5 in integer maths, so 4 to 6 letters should be showing.
                    Assert.InRange(GameFixture.Field<int>(first.Video, "TextFrame"), first.PlanetDescription.Length / 8 - 1, first.PlanetDescription.Length / 8 + 1);
                }
            });
        }

        [Fact]
        public void EverySpawnCornerHasAFreeFlightPath()
        {
            game.Do(() =>
            {
                PathManager.Initialize();
                Vector2[] spawns = { new Vector2(100, 100), new Vector2(1100, 100), new Vector2(1100, 600), new Vector2(180, 600), new Vector2(250, 600) };
                // The side each spawn point is expected to draw its path from.
                int[] sides = { 0, 1, 4, 3, 3 };
                for (int i = 0; i < spawns.Length; i++)
                {
                    Path path = PathManager.GetPath(spawns[i]);
                    Assert.NotNull(path);
                    Assert.Equal(sides[i], path.side);
                    // Every point of a path stays within x 136 to 1144 and y 85 to 635.
                    Assert.All(path.m_points, p => Assert.True(p.X >= 136 && p.X <= 1144 && p.Y >= 85 && p.Y <= 635));
                    // Freed at once so each spawn point sees the full set of paths.
                    PathManager.FreePath(path);
                }

                // A path handed out stays taken until it is freed.
                List<Path> taken = new List<Path>();
                Path next;
                // Takes paths until none is left, capped at 100 in case they never run out.
                while ((next = PathManager.GetPath(spawns[0])) != null && taken.Count < 100)
                    taken.Add(next);
                Assert.Equal(taken.Count, taken.Distinct().Count());
                PathManager.FreePath(taken[0]);
                // The freed path is the next one handed out.
                Assert.Same(taken[0], PathManager.GetPath(spawns[0]));
                // This also frees the path taken again just above, so none stays taken.
                taken.ForEach(PathManager.FreePath);
            });
        }

        /// <summary>
        /// Every cue name the game plays; each must exist in the loaded sound banks.
        /// </summary>
        static readonly string[] Cues =
        {
            "AS50P", "AS70P", "ASNoOneLeft", "ASObliterated", "BS50P", "BS70P", "BSNoOneLeft", "BSObliterated",
            "DeathToAlvara", "DeathToConsorteum", "ForTheeEmpire", "HullBuckling", "HyperSpace", "MenuMove",
            "MenuMusic", "MenuSelect", "MenuWrong", "Milan Cizek Meteor", "OS50P", "OS70P", "OSNoOneLeft",
            "OSObliterated", "Port", "Starboard", "TeleType", "ZS50P", "ZS70P", "ZSNoOneLeft", "ZSObliterated",
            "battle003", "hit1", "laser", "MainCannonFire", "maingun", "bomb-02",
        };

        [Fact]
        public void EveryCueTheGameNamesPlays()
        {
            game.Do(() =>
            {
                foreach (string name in Cues)
                {
                    Cue cue = AudioManager.GetCue(name);
                    Assert.NotNull(cue);
                    // Each cue is stopped at once so none keeps sounding, and its name labels a
                    // failing assertion.
                    cue.Play();
                    Assert.True(cue.IsPlaying, name);
                    cue.Stop(AudioStopOptions.Immediate);
                }
            });
        }

        [Fact]
        public void ResourcesAreFoundByTheNameTheyWereRegisteredUnder()
        {
            game.Do(() =>
            {
                ResourceManager.AddTextureResource("Content/Textures/Capital", "capital");
                // A second texture under a name already used does not replace the first: "capital"
                // stays 132 wide.
                ResourceManager.AddTextureResource("Content/Textures/turrent", "capital");

                Texture2D capital = ResourceManager.GetResource("capital");
                Assert.Equal(132, capital.Width);
                Assert.Equal(new Rectangle(0, 0, 132, 245), ResourceManager.GetResourceBounds("capital"));
                Assert.Null(ResourceManager.GetResource("nothing"));
                // Unknown names give null, for the texture and for the bounds.
                Assert.Null(ResourceManager.GetResourceBounds("nothing"));
            });
        }

        [Fact]
        public void TheIndexRangeSpansTheNumberedNamesOfAPrefix()
        {
            game.Do(() =>
            {
                foreach (int frame in new[] { 3, 4, 9 })
                    ResourceManager.AddTextureResource(string.Format("Content/Levels/Video/frame{0:D2}", frame), string.Format("video{0:D2}", frame));
                // "videoS18" has no number after the prefix, so it does not widen the range.
                ResourceManager.AddTextureResource("Content/Levels/S18", "videoS18");

                int start, end;
                ResourceManager.GetIndexRange("video", out start, out end);
                // The range spans the lowest and highest numbers, 3 and 9, even with gaps between
                // them.
                Assert.Equal(3, start);
                Assert.Equal(9, end);

                ResourceManager.GetIndexRange("unknown", out start, out end);
                // A prefix nobody registered gives 0 to 0.
                Assert.Equal(0, start);
                Assert.Equal(0, end);
            });
        }
    }
}
