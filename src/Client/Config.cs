/*
 * Static settings; Canvas names the root object that UIManager creates.
 */
namespace DorraTec.Client
{
    public static class Config
    {
        public static string Platform = "standalone";
        public static string Canvas = "Canvas";
    }
}
