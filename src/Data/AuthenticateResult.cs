/*
 * Authentication outcomes: None is 0 and the default, Succeeded is 1 and Failed is 2.
 */
namespace DorraTec.Data
{
    public enum AuthenticateResult
    {
        None = 0,
        Succeeded,
        Failed
    }
}
