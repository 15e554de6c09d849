/*
 * A singleton holding Root, the view from which the host lists shown views.
 */
namespace OniView
{
	public class ViewManager : SingletonMonoBehaviour<ViewManager>
	{
		public ViewContainer Root;
	}
}
