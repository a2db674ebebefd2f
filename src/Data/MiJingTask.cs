/*
 * Task object that also saves the timestamp of its last request.
 */
namespace DorraTec.Data
{
	public class MiJingTask : TaskObject
	{
		[Savable]
		public long LastRequestTimestamp;
	}
}
