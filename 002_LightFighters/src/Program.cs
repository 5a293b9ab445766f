/*
 * Entry point: creates the game, runs its loop and disposes it afterward.
 */
namespace Light_Fighters
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (GameMain game = new GameMain())
            {
                game.Run();
            }
        }
    }
}
