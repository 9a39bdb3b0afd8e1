/// <summary>
/// Scene names, the tag of the object holding the services manager, and the screen heights that choose the
/// quality level.
/// </summary>
public class TagHelper {
	public const string scene_tag = "Services";

	public const string scene_menu = "Menu";
	public const string scene_menu_low = "MenuLow";
	public const string scene_main = "Game";
	public const string scene_main_low = "GameLow";

	// Screens shorter than medium_quality use the low scenes, and those shorter than high_quality the
	// middle quality level.
	public const int medium_quality = 800;
	public const int high_quality = 1280;

	public const int targetFPS = 60;
}
