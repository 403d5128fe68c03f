/*
 * Ship choice per player: four Corsair colours, three Decimator variants, or none.
 */
namespace GameStateManagement
{
    public enum ShipType
    {
        None,
        CorsairBlue,
        CorsairRed,
        CorsairGreen,
        CorsairViolet,
        Decimator,
        DecimatorOne,
        DecimatorTwo
    }
}
