/*
 * Declares shield facing sides and a two-value chase state.
 */
namespace Corsair
{
    public enum ShieldDirection
    {
        Port,
        Starboard,
        Aft,
        Bow
    }

    enum State
    {
        Chasing,
        Caught
    }
}
