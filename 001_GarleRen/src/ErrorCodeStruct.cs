/*
 * Holds a single mutable ErrorCode, which starts out as NO_ERROR.
 */
namespace GarleRen
{
	public class			ErrorCodeStruct
	{
		public ErrorCode	Error { get; set; }

		public				ErrorCodeStruct()
		{
			Error = ErrorCode.NO_ERROR;
		}
	}
}
