using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// Identifies which mode a game starts in. The tutorial values are used by the how-to-play
    /// menu.
    /// </summary>
    public enum GameType
    {

        None,
        SinglePlayerCorsair,
        SinglePlayerDecimator,
        CoOpCorsair,
        CoOpDecimator,
        Versus,
        TopGun,
        TutorialCorsair,
        TutorialDecimator
    }
}
