/*
 * Drives the round's screen. Each button plays a card animation and emits an ApprovalEvent that
 * ProtoStateController handles, then locks input while the next pair is drawn. OnIn hands the
 * message animator, text and coroutine runner to ProtoState for archetype messages. It also starts
 * a countdown that loads the end state when it runs out.
 */
using System.Collections;
using Assets.Code.GG.Game.Runtime.Code.MVC.States.Proto.View;
using TORVITRO.Framework.MVC;
using TORVITRO.Game.GameEntities;
using TORVITRO.Game.MVC.States.Proto.Events;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace TORVITRO.Game.MVC
{
    public class ProtoViewController : ViewController<ProtoState>
    {
        [SerializeField]
        private Button approve, dissaprove;
        [SerializeField] private CardView cardA, cardB;
        public MonoBehaviour coroutineRunner;
        public Animator messageAnimator;
        public TextMeshPro text;
        public GameObject gameView;
        public GameObject gameUI;
        public TextMeshPro timertext;
        public Animator cardAnimator;
        public TextMesh requests;
        public AudioClip correct, incorrect;
        public AudioSource aS, timer;
        private float remainingTime = 120f;
        public Animator a;
        public Text t;
        
        protected override void OnInit()
        {
            approve.onClick.RemoveAllListeners();
            approve.onClick.AddListener(() =>
            {
                // Ignores presses while the previous choice is still animating, so one click
                // produces one event.
                if (waiting) return;
                cardAnimator.SetTrigger("approve");
                MVCBase.EmitEvent(new ApprovalEvent{approved = true});
                StartCoroutine(WaitForAnim());
            });
            dissaprove.onClick.RemoveAllListeners();
            dissaprove.onClick.AddListener(() =>
            {
                if (waiting) return;
                cardAnimator.SetTrigger("deny");
                MVCBase.EmitEvent(new ApprovalEvent{approved = false});
                StartCoroutine(WaitForAnim());
            });
        }

        /// <summary>
        /// Shared by both button handlers, WaitForAnim and Timer. While it is true, no further
        /// choices are accepted.
        /// </summary>
        private bool waiting = false;
        private IEnumerator WaitForAnim()
        {
            waiting = true;
            yield return new WaitForSeconds(0.5f);
            // Stops if the view has been left, for example after a choice ended the round, before
            // reading the first two people.
            if (!Active) yield break;
            ShowMatch(State.people[0], State.people[1]);
            requests.text = $"Candidates left: {State.people.Count}";
            yield return new WaitForSeconds(0.5f);
            waiting = false;
        }

        private IEnumerator Timer()
        {
            while (remainingTime > 0)
            {
                // Counts down by frame time and shows the rounded seconds. At zero, input locks,
                // the timer sound plays to its end and the end state loads.
                remainingTime -= Time.deltaTime;
                timertext.text = Mathf.RoundToInt(remainingTime).ToString();
                yield return new WaitForEndOfFrame();
            }
            waiting = true;
            timer.Play();
            yield return new WaitForSeconds(timer.clip.length);
            MVCBase.LoadState<EndStateState, ProtoState>(State);
            yield break;
        }
        
        public void ShowMatch(Person a, Person b)
        {
            // Each person's NextOnTurn runs whenever they are put on a card, which is how a
            // Vampire plays its effect.
            a.NextOnTurn();
            b.NextOnTurn();
            cardA.DisplayPerson(a);
            cardB.DisplayPerson(b);
        }

        protected override void OnIn()
        {
            messageAnimator.SetTrigger("Remove");
            requests.text = $"Candidates left: {State.people.Count}";
            waiting = false;
            gameUI.SetActive(true);
            gameView.SetActive(true);
            State.coroutineRunner = coroutineRunner;
            State.messageAnimator = messageAnimator;
            State.text = text;
            // Each entry restarts the countdown at 180 seconds.
            remainingTime = 180;
            StartCoroutine(Timer());
        }

        protected override void OnOut()
        {
            requests.text = "";
            gameUI.SetActive(false);
            gameView.SetActive(false);
            StopAllCoroutines();
        }
    }
}
