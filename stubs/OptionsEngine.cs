// Stand-in for the host's options, which can't be had: plain settings that start at the host's defaults.
namespace was.optionsengine
{
    public static class OptionsEngine
    {
        public static bool ReplaceOnCopyIfPresent { get; set; }

        public static string LastSavePath { get; set; }

        public static bool AskForCopyDestination { get; set; } = true;

        public static bool ShowCopyCompletedWindow { get; set; } = true;
    }
}
