/*
 * Exposes a static Init hook with an empty body, so calling it has no effect.
 */
namespace DorraTec.Client
{
    public class ClientHotfix
    {
        public static void Init()
        {
            
        }
    }
}
