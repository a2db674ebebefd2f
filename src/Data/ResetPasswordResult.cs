/*
 * Password reset outcomes; here Failed is 1 and Succeeded is 2, the reverse of RegisterResult.
 */
namespace DorraTec.Data
{
    public enum ResetPasswordResult
    {
        None = 0,
        Failed,
        Succeeded,
        UserNoExists,
        DuplicatePassword
    }
}
