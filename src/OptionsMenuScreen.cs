namespace Hook
{
    /// <summary>
    /// The options screen. It has no options yet; cancel backs out of it.
    /// </summary>
    class OptionsMenuScreen : MenuScreen
    {
        public OptionsMenuScreen()
            : base("Options")
        {
        }
    }
}
