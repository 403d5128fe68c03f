/*
 * Lists the phases a screen moves through: appearing, active, disappearing and hidden.
 */
namespace GameStateManagement
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
