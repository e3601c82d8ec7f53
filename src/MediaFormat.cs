namespace EvdaFen
{
    /// <summary>
    /// A media format; it crosses to native code as a 32-bit integer.
    /// </summary>
    public enum MediaFormat
    {
    }
}
