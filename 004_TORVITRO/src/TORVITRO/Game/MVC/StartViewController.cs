/*
 * Sets up the start screen on entry. It shows the notification object when Person.somethingNew is
 * set, turns on the four unlock objects whose PlayerPrefs flag equals 1, hides the cards and end
 * screen, and wires the start button to load ProtoState.
 */
using TORVITRO.Framework.MVC;
using UnityEngine;
using UnityEngine.UI;


namespace TORVITRO.Game.MVC
{
    public class StartViewController : ViewController<StartState>
    {
        public GameObject cards, endScreen, startScreen;
        public Button startButton;
        public GameObject alien, blackWiddow, vampire, timeBoy, noti;
        protected override void OnInit()
        {
        }

        protected override void OnIn()
        {
            if (GameEntities.Person.somethingNew) { noti.SetActive(true); }
            
            // GetInt returns 0 for a missing key, so an unset flag hides its object.
            alien.SetActive(PlayerPrefs.GetInt("alien") == 1);
            blackWiddow.SetActive(PlayerPrefs.GetInt("blackWiddow") == 1);
            vampire.SetActive(PlayerPrefs.GetInt("vampire") == 1);
            timeBoy.SetActive(PlayerPrefs.GetInt("timeBoy") == 1);
            cards.SetActive(false);
            endScreen.SetActive(false);
            startScreen.SetActive(true);
            // Clearing first stops repeated entries from stacking handlers, which would load the
            // state more than once.
            startButton.onClick.RemoveAllListeners();
            startButton.onClick.AddListener(() => { MVCBase.LoadState<ProtoState>(); });
        }

        protected override void OnOut()
        {
            startScreen.SetActive(false);
        }
    }
}
