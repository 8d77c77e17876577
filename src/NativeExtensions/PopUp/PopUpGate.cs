namespace NativeExtensions.PopUp
{
    public class PopUpGate
    {
        /// <summary>
        /// Answer of a pop-up: true for its OK button.
        /// </summary>
        public delegate void PopUpCallBack(bool isOk);
    }
}
