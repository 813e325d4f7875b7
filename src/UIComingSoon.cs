/// <summary>
/// Dialog with static Show and Hide wrappers; CloseUI, for a button, just calls Hide.
/// </summary>
public class UIComingSoon : Dialog<UIComingSoon>
{
	public static void Show()
	{
		Open();
	}


	public static void Hide()
	{
		Close();
	}


	public void CloseUI()
	{
		Hide();
	}
}
