/*
 * Lists target platforms and a popup service contract that shows OK, OK/Cancel or rate dialogs and
 * reports back through a PopUpGate callback.
 */
using NativeExtensions.PopUp;

namespace EnemyBehaviors
{
	enum TargetPlatform
	{		
		IOS,
		Aspect4by3,
		Android		
	}

	interface IPopUpService
	{
        void ShowPopUpOk_Cancel(string title, string message, PopUpGate.PopUpCallBack callBack);
        void ShowPopUpOk(string title, string message, PopUpGate.PopUpCallBack callBack);
        void ShowRatePopUp(string _title, string message, string appurl, PopUpGate.PopUpCallBack callBack);		
	}
}
