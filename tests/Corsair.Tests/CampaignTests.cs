/*
 * Drives each game mode from its menu into the fight through the shared GameFixture, pressing
 * virtual pad controls and waiting on the screen stack between steps. SinglePlayerMenu or Join
 * opens a selection screen, BothPadsPick makes the picks in two-pad modes, and Fight waits for the
 * Game1 screen, passes the trial offer and returns once it is Fighting. Tests then read private
 * fields by reflection, and every write to game state goes through game.Do so that it happens on
 * the game thread between frames. The game keeps running across tests, so each test first loads
 * its own screen stack.
 */
using System;
using System.IO;
using System.Linq;
using Corsair;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Corsair.Tests
{
    /// <summary>
    /// Each mode from its menu to the fight: jobs 4 to 9, 15 and 17.
    /// </summary>
    [Collection("Game")]
    public class CampaignTests
    {
        /// <summary>
        /// xUnit hands this same instance to every class in the "Game" collection, so screens and
        /// statics left by one test are still there for the next.
        /// </summary>
        readonly GameFixture game;

        public CampaignTests(GameFixture game)
        {
            this.game = game;
        }

        /// <summary>
        /// Main Menu, New Game (no sign-in), Single Player.
        /// </summary>
        void SinglePlayerMenu()
        {
            // Replaces whatever earlier tests left with BackgroundScreen and MainMenuScreen, so
            // the first main menu entry is selected.
            game.MainMenu();
            game.Press(1, "A");
            game.WaitFor<MessageBoxScreen>();
            // B turns down the message box, so the game goes on with no gamer signed in.
            game.Press(1, "B");
            game.WaitFor<NewGameScreen>();
            game.Press(1, "A");
            game.WaitFor<SinglePlayerScreen>();
        }

        /// <summary>
        /// The level start, then the trial offer, which A passes.
        /// </summary>
        Game1 Fight()
        {
            // Up to 30 seconds, because the loading screen must finish before Game1 is on top.
            Game1 screen = game.WaitFor<Game1>(30);
            // The offer appears because Guide.IsTrialMode returns SimulateTrialMode, which starts
            // true and is never changed here.
            game.Until(() => screen.state == Game1.GameState.TrialModeBuy, 20);
            Assert.True(Guide.IsTrialMode);
            game.Press(1, "A");
            game.Until(() => screen.state == Game1.GameState.Fighting);
            return screen;
        }

        /// <summary>
        /// Opens a join screen the way its menu does, with pad 1 controlling it.
        /// </summary>
        void Join(GameScreen select)
        {
            // Loading runs on the game thread; passing PlayerIndex.One makes pad 1 the controlling
            // player, as the menu would.
            game.Do(() => LoadingScreen.Load(game.Screens, false, PlayerIndex.One, new BackgroundScreen(), select));
            // Compares with the exact instance and waits until it has finished coming on, so the
            // next press reaches it.
            game.Until(() => game.Top() == select && select.ScreenState == ScreenState.Active);
        }

        /// <summary>
        /// Pad 2 joins with Start and turns down the sign-in offer; pad 1 locks the first entry, pad
        /// 2 moves on and locks its own, and pad 1 starts the game.
        /// </summary>
        void BothPadsPick(string secondPadMove)
        {
            // Pad 2 is not the controlling player, so its Start is what makes it join.
            game.Press(2, "Start");
            game.WaitFor<MessageBoxScreen>();
            game.Press(2, "B");
            // Waits until the message box is gone and the screen under it is active again before
            // any pick.
            game.Until(() => !(game.Top() is MessageBoxScreen) && game.Top().ScreenState == ScreenState.Active);
            // The order matters: pad 1 locks the first entry before pad 2 moves, so the two pads
            // end up on different entries.
            game.Press(1, "A");
            game.Press(2, secondPadMove);
            game.Press(2, "A");
            game.Press(1, "A");
        }

        [Fact]
        public void SinglePlayerCorsairFightsAndAFinishedCampaignKeepsItsScore()
        {
            SinglePlayerMenu();
            // First SinglePlayerScreen entry; the Decimator test moves down once first to reach
            // the second.
            game.Press(1, "A");
            game.WaitFor<SinglePlayerCorsairSelect>();
            game.Press(1, "A");
            game.Press(1, "A");

            Game1 screen = Fight();
            Assert.Equal(GameType.SinglePlayerCorsair, screen.gameInfo.GetGameType());
            // Single throws if no ship or more than one ship belongs to pad 1.
            Ship fighter = GameFixture.Field<Ship[]>(screen, "m_Players").Single(s => s.m_Index == PlayerIndex.One);
            Assert.False(fighter.AI);
            // Still invincible after the respawn: it can fly but not yet fire.
            game.Until(() => fighter.alive, 10);
            float angle = game.Do(() => fighter.angle);
            // Each Pad call waits three drawn frames, so LeftX is at 1 for about three frames
            // while LeftY stays at -1 for about nine.
            game.Pad(1, "LeftY", -1);
            game.Pad(1, "LeftX", 1);
            game.Pad(1, "LeftX", 0);
            game.Pad(1, "LeftY", 0);
            Assert.NotEqual(angle, game.Do(() => fighter.angle));
            Assert.True(game.Do(() => fighter.speed) > 0);

            // A fires: the shot's cool-down moves on (the shot itself may already be spent and
            // reused). The turrets may shoot the fighter down first; it then tries again.
            TimeSpan nextShot = GameFixture.Field<TimeSpan>(fighter, "playerdelay");
            DateTime end = DateTime.Now.AddSeconds(30);
            // Each pass waits until the fighter is alive and no longer invincible, because a
            // freshly respawned fighter cannot fire yet.
            while (GameFixture.Field<TimeSpan>(fighter, "playerdelay") == nextShot && DateTime.Now < end)
            {
                game.Until(() => fighter.alive && !fighter.invincible, 10);
                game.Press(1, "A");
            }
            // Strictly greater: the cool-down has moved forward, not merely been reset.
            Assert.True(GameFixture.Field<TimeSpan>(fighter, "playerdelay") > nextShot);

            // The capital ship wins the last level: one world is lost and the campaign goes on
            // from an earlier level.
            Ship[] ships = GameFixture.Field<Ship[]>(screen, "m_Players");
            game.Do(() =>
            {
                // currentLevelIndex 2 is the third of the three levels the level files list; the
                // field is private, hence reflection.
                typeof(Game1).GetField("currentLevelIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(screen, 2);
                foreach (Ship s in ships)
                    s.lifes = 0;
            });
            // Waits for either outcome, so a lost campaign fails on the next assertion rather than
            // as a timeout.
            game.Until(() => screen.state == Game1.GameState.Starting || screen.state == Game1.GameState.GameOverLoseCorsair, 20);
            Assert.Equal(Game1.GameState.Starting, screen.state);
            Assert.Equal(2, GameFixture.Field<int>(screen, "worldstodestroy"));

            game.Do(() =>
            {
                // Setting the score and the state in one Do keeps any update from running between
                // the two writes.
                typeof(Game1).GetField("score", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(screen, 31337);
                screen.state = Game1.GameState.GameOverLoseCorsair;
            });
            // 40 seconds, to let the game-over sequence reach the high score screen.
            game.WaitFor<HighScoreMenuScreen>(40);
            // No gamer is ever signed in, and the entry is expected under the name Unknown; ToList
            // copies the list on the game thread.
            Assert.Contains(game.Do(() => HighScores.m_ScoresCorsair.ToList()), s => s.name == "Unknown" && s.score == 31337);
            // The fixture points XDG_DATA_HOME at DataFolder, which .NET on Linux uses for
            // LocalApplicationData, so the container folder "Corsair" is created there.
            Assert.Contains("31337", File.ReadAllText(System.IO.Path.Combine(game.DataFolder, "Corsair", "HighScoresCorsair.xml")));
        }

        [Fact]
        public void SinglePlayerDecimatorDrivesTheCapitalShip()
        {
            SinglePlayerMenu();
            game.Press(1, "DPadDown");
            game.Press(1, "A");

            Game1 screen = Fight();
            Assert.Equal(GameType.SinglePlayerDecimator, screen.gameInfo.GetGameType());
            CapitalShip capital = GameFixture.Field<CapitalShip>(screen, "capital");
            Assert.Equal(PlayerIndex.One, capital.m_Index);
            float x = game.Do(() => capital.X);

            // RightX stays at 1 through every later step, about fifteen drawn frames, while X is
            // held and the trigger is pulled and released.
            game.Pad(1, "RightX", 1);
            game.Pad(1, "X", 1);
            game.Pad(1, "RightTrigger", 1);
            game.Pad(1, "RightTrigger", 0);
            game.Pad(1, "X", 0);
            game.Pad(1, "RightX", 0);

            Assert.True(game.Do(() => capital.X) > x);
            Assert.Equal(0, GameFixture.Field<int>(capital, "selectedTurrent"));
            // A cool-down above zero shows the trigger fired.
            Assert.True(GameFixture.Field<TimeSpan>(capital, "playerdelay") > TimeSpan.Zero);
        }

        [Fact]
        public void CoOpCorsairsJoinWithStartAndFlyTheirOwnFighters()
        {
            Join(new CooperativeSelectScreenCorsair());
            BothPadsPick("DPadRight");

            Game1 screen = Fight();
            Assert.Equal(GameType.CoOpCorsair, screen.gameInfo.GetGameType());
            Ship[] ships = GameFixture.Field<Ship[]>(screen, "m_Players");
            // Only the two pad ships are not AI; the fight fills two more places with AI ships.
            Assert.Equal(2, ships.Count(s => !s.AI && s.m_Index.HasValue));
            Assert.Equal(2, ships.Count(s => s.AI));
        }

        [Fact]
        public void CoOpDecimatorGivesTheCapitalShipToTwoPads()
        {
            Join(new decimatorCooperativeSelectScreen());
            BothPadsPick("DPadRight");

            Game1 screen = Fight();
            Assert.Equal(GameType.CoOpDecimator, screen.gameInfo.GetGameType());
            CapitalShip capital = GameFixture.Field<CapitalShip>(screen, "capital");
            // Sorted, so it does not matter which of m_Index and m_Index2 got which pad.
            Assert.Equal(new PlayerIndex?[] { PlayerIndex.One, PlayerIndex.Two }, new[] { capital.m_Index, capital.m_Index2 }.OrderBy(p => p).ToArray());
        }

        [Fact]
        public void VersusEndsWithTheDecimatorWinningOnceNoCorsairLivesAreLeft()
        {
            Join(new MultiPlayerSelectScreenVS());
            // Here pad 2 moves down instead of right to reach the other entry.
            BothPadsPick("DPadDown");

            Game1 screen = Fight();
            Assert.Equal(GameType.Versus, screen.gameInfo.GetGameType());
            Assert.Equal(PlayerIndex.Two, GameFixture.Field<CapitalShip>(screen, "capital").m_Index2);

            // Every ship, the corsair side's included, is left with no lives.
            game.Do(() => { foreach (Ship s in GameFixture.Field<Ship[]>(screen, "m_Players")) s.lifes = 0; });
            game.Until(() => screen.state == Game1.GameState.VsDecimatorWin, 10);
            // Start is held until the main menu appears and released afterwards, so no later test
            // starts with it held down.
            game.Pad(1, "Start", 1);
            game.WaitFor<MainMenuScreen>(20);
            game.Pad(1, "Start", 0);
        }

        [Fact]
        public void TopGunEndsWhenOneShipIsLeftAndStartReturnsToTheMenu()
        {
            Join(new TopGunScreen());
            BothPadsPick("DPadRight");

            Game1 screen = Fight();
            Assert.Equal(GameType.TopGun, screen.gameInfo.GetGameType());
            Assert.True(Projectile.FriendlyFire);
            Ship[] ships = GameFixture.Field<Ship[]>(screen, "m_Players");
            // TopGun has just the two pad ships, and friendly fire is on, so they can shoot each
            // other.
            Assert.Equal(2, ships.Length);

            game.Do(() => ships.Single(s => s.m_Index == PlayerIndex.Two).lifes = 0);
            game.Until(() => screen.state == Game1.GameState.TopGunWin);
            // Pad 2 lost its lives, so pad 1 is recorded as the winner.
            Assert.Equal(PlayerIndex.One, GameFixture.Field<PlayerIndex>(screen, "topgunWinnerPlayerIndex"));
            game.Pad(1, "Start", 1);
            game.WaitFor<MainMenuScreen>(20);
            game.Pad(1, "Start", 0);
        }
    }
}
