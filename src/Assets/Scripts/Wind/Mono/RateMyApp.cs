using UnityEngine;

namespace Assets.Scripts.Wind.Mono
{
    /// <summary>
    /// Sends the player to the game's store page, and ends the game when asked to exit.
    /// </summary>
    public class RateMyApp : MonoBehaviour
    {
        public string StoreUrl = "https://play.google.com/store/apps/details?id=com.game.char_adv_3";

        public void GotoRate()
        {
            Application.OpenURL(StoreUrl);
        }

        public void ProcessExitApp()
        {
            Application.Quit();
        }
    }
}
