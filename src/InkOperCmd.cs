namespace Origin
{
    /// <summary>
    /// The commands the ink operator lets the pointer perform.
    /// </summary>
    public enum InkOperCmd
    {
        All,
        Draw,
        Erase,
        None,
    }
}
