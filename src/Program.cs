namespace pigs
{
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
			GameSettings settings = new GameSettings();
			// The using block disposes the game once Run returns and the window closes.
			using (GameStateManagementGame game = new GameStateManagementGame(settings))
			{
				game.Run();
			}
		}
	}
}
