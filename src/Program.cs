namespace PlanetDelta {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            // The using block disposes the game once Run returns.
            using (PlanetDelta game = new PlanetDelta()) {
                game.Run();
            }
        }
    }
}//end namespace
