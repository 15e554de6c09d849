/*
 * Staff roll view; its OK button calls the handler the owner assigns.
 */
using OniView;

public class StaffRollMenu : ViewContainer
{
	public System.Action OnOKClickedHandler;

	public void OnOKClicked()
	{
		OnOKClickedHandler();
	}
}
