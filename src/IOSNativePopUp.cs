/// <summary>
/// iOS popup entry points with empty bodies, so every call does nothing. The shorter overloads
/// supply "Ok" and "Cancel" labels and forward.
/// </summary>
public class IOSNativePopUp
{
	public static void showRateUsPopUP(string title, string message, string rate, string remind, string declined)
	{ }

	public static void showDialog(string title, string message)
	{ showDialog(title, message, "Ok", "Cancel"); }

	public static void showDialog(string title, string message, string yes, string no)
	{ }

	public static void showMessage(string title, string message)
	{ showMessage(title, message, "Ok"); }

	public static void showMessage(string title, string message, string ok)
	{ }

	public static void dismissCurrentAlert()
	{ }
}
