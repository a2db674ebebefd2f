/*
 * Holds color values as static strings that start empty and, not being readonly, can be reassigned
 * at run time.
 */
namespace DorraTec.Data
{
    public static class Colors
    {
        public static string White = string.Empty;
        public static string Green = string.Empty;
        public static string Blue = string.Empty;
        public static string Purple = string.Empty;
        public static string Orange = string.Empty;
        public static string Red = string.Empty;
        public static string Gold = string.Empty;
    }
}
