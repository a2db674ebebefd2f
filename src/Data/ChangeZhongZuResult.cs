/*
 * ChangeZhongZu outcomes: None is 0, Failed is 1 and Successded is 2.
 */
namespace DorraTec.Data
{
    public enum ChangeZhongZuResult
    {
        None = 0,
        Failed,
        Successded
    }
}
