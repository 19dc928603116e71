namespace elbeRo.Debugging
{
    /// <summary>
    /// The framework's log. The files that name it (as Debug) call nothing of it, so it has no members.
    /// </summary>
    public static class AltaroLog
    {
    }
}
