/*
 * Writes log lines to standard error; DevLog formats them as "title [source] detail".
 */
using System;

namespace DorraTec.Client
{
    public static class LogManager
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void DevLog(string title, string source, string detail)
        {
            Console.Error.WriteLine("{0} [{1}] {2}", title, source, detail);
        }
    }
}
