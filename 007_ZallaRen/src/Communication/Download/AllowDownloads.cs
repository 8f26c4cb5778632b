namespace ZallaRen.Communication.Download
{
    /// <summary>
    /// Whether the program may download yet: each program sets it once the user's credentials have
    /// passed (or, where no sign-in is asked, at start).
    /// </summary>
    public static class AllowDownloads
    {
        public static bool IsAllowed { get; set; }
    }
}
