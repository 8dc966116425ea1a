/*
 * Creates the game, runs its main loop, and disposes it once Run returns.
 */
namespace Belsatia
{
    /// <summary>
    /// エントリーポイント
    /// </summary>
    public static class Program
    {
        static void Main()
        {
            using (GameMain game = new GameMain())
            {
                game.Run();
            }
        }
    }
}
