namespace Weldevia
{
    /// <summary>
    /// How a file system roots its paths: Unix by a leading slash only, Windows also by a drive
    /// letter.
    /// </summary>
    public enum RootStyle
    {
        Unix,
        Windows
    }
}
