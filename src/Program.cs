namespace Hook
{
    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            using (HookGame game = new HookGame())
            {
                game.Run();
            }
        }
    }
}
