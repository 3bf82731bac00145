namespace Origin
{
    /// <summary>
    /// The kinds of ink a stroke is drawn with (Ink.Init takes one); NUM counts them.
    /// </summary>
    public enum InkType
    {
        Light,
        Heavy,

        NUM
    }
}
