namespace Zentevik.GALNENIA.SpeechExec.Internal.SELogging
{
    /// <summary>
    /// Set once the startup banner has been written, so that it heads the log once per process.
    /// </summary>
    public static class StartupTimeLogFlag
    {
        public static bool AssemblyInfoHasBeenLogged;
    }
}
