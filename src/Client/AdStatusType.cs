/*
 * Ad lifecycle states, from None (0) through Closed (6); None is the default value.
 */
namespace  DorraTec.Client
{
    public enum AdStatusType
    {
        None = 0,
        StartLoading = 1,
        Loading = 2,
        Ready = 3,
        Displaying = 4,
        Error = 5,
        Closed = 6
    }
}
