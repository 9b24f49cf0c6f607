/// <summary>
/// An out-game screen: AddSceneTool forwards the screen's entry and exit to these.
/// </summary>
public interface IUIScene
{
	void OnEntryScreenStaging();
	void OnExitScreenStaging();
}
