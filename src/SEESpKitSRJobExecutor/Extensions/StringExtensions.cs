/*
 * Right returns the last tail_length characters of source, or all of source when it is no longer
 * than that.
 */
namespace SEESpKitSRJobExecutor.Extensions
{
    public static class StringExtensions
    {
        public static string Right(this string source, int tail_length)
        {
            if (tail_length >= source.Length)
            {
                return source;
            }
            return source.Substring(source.Length - tail_length);
        }
    }
}
