/*
 * LunHui outcomes: None is 0, Failed is 1 and Successded is 2.
 */
namespace DorraTec.Data
{
    public enum LunHuiResult
    {
        None = 0,
        Failed,
        Successded
    }
}
