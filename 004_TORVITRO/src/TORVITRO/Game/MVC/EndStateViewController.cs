/*
 * Shows the end screen for a finished round. It raises the stored high score if this round beat
 * it, fills in kills, good choices and the final score from the carried ProtoState, and wires the
 * retry button to load StartState.
 */
using TORVITRO.Framework.MVC;
using TORVITRO.Game.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace TORVITRO.Game.MVC
{
    public class EndStateViewController : ViewController<EndStateState>
    {
        public GameObject endScreen;
        public Button retryButton;
        public Text deaths;
        public Text goodChoices;
        public Text score;
        public Text highScore;

        protected override void OnInit()
        {
        }

        protected override void OnIn()
        {
            endScreen.SetActive(true);
            // Listeners are cleared first so that re-entering the end state does not stack retry
            // handlers that would each load StartState.
            retryButton.onClick.RemoveAllListeners();
            var high = PlayerPrefs.GetInt("highScore");
            high = Mathf.Max(high, State.gameState.GetScore());
            PlayerPrefs.SetInt("highScore", high);
            highScore.text = high.ToString();
            retryButton.onClick.AddListener(() =>
            {
                MVCBase.LoadState<StartState>();
            });
            deaths.text = State.gameState.kills.ToString();
            goodChoices.text = State.gameState.score.ToString();
            score.text = State.gameState.GetScore().ToString();
        }

        protected override void OnOut()
        {
        }
    }
}
