/// <summary>
/// Two integer constants, 0 and 1, naming the reliable and unreliable send modes.
/// </summary>
public class GameCenterDataSendType  {
	public const int RELIABLE = 0;
	public const int UNRELIABLE = 1;
}
