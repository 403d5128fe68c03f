namespace Corsair
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main(string[] args)
        {
            using (CorsairGame game = new CorsairGame())
            {
                game.Run();
            }
        }
    }
}
