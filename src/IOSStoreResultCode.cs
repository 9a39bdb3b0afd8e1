/// <summary>
/// Holds one result code constant, zero, for a successful store status.
/// </summary>
public class IOSStoreResultCode  {
	
	
	public const int STATUS_OK = 0;
}
