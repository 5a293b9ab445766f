namespace Turret_Battlefield_Reloaded
{
#if WINDOWS || XBOX
    /// <summary>
    /// Main Class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (GameMain game = new GameMain())
            {
                game.Run();
            }
        }
    }
#endif
}
