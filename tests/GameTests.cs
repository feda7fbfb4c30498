/*
 * Tests the game end to end through one shared booted scene: they click buttons, run frames, and
 * check the round state, screen flags, texts and PlayerPrefs. The scene, PlayerPrefs and
 * Person.somethingNew carry over between tests, so each test sets the prefs and flags it reads,
 * and the tests are not run in parallel. Game.NewRound and Game.Front place chosen people at the
 * front of the queue, so the first pair shown is known.
 */
using System.Linq;
using Assets.Code.GG.Game.Runtime.Code.DataSets;
using Assets.Code.GG.Game.Runtime.Code.GameEntities;
using Assets.Code.GG.Game.Runtime.Code.GameEntities.Archetypes;
using Example;
using TORVITRO.Framework.Core.Data;
using TORVITRO.Framework.Core.Ground;
using TORVITRO.Framework.MVC;
using TORVITRO.Game;
using TORVITRO.Game.DataSets;
using TORVITRO.Game.GameEntities;
using TORVITRO.Game.MVC;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameTests
    {
        /// <summary>
        /// The one scene booted for the whole run.
        /// </summary>
        private static readonly GameScene Scene = Game.Scene;
        /// <summary>
        /// Against LikesAll, Likes agrees at two positions (0 and 1). Against LikesFirst it agrees
        /// only at position 0.
        /// </summary>
        private static readonly bool[] Likes = { true, true, false, false };
        private static readonly bool[] LikesAll = { true, true, true, true };
        private static readonly bool[] LikesFirst = { true, false, true, true };

        [Fact]
        public void TheEngineStartLeadsToTheStartScreen()
        {
            // Read right after boot, before any other test can change the screens.
            Assert.True(Game.StartScreenAtBoot);
            Assert.True(Playground.Initialized);
            Assert.IsType<GameMVC>(Playground.Find<MVCBase>());
            Assert.Same(Playground.Find<ResourcesUtility>(), Playground.Find<IAssetProvider>());
        }

        [Fact]
        public void TheStartScreenShowsTheUnlockedSpecialsAndStartsARound()
        {
            // Set before the state loads so the start screen shows the alien marker and hides the
            // vampire marker.
            PlayerPrefs.SetInt("alien", 1);
            PlayerPrefs.SetInt("vampire", 0);
            Person.somethingNew = true;
            MVCBase.LoadState<StartState>();

            Assert.True(Scene.Start.alien.activeSelf);
            Assert.False(Scene.Start.vampire.activeSelf);
            Assert.True(Scene.Start.noti.activeSelf);
            Assert.False(Scene.End.endScreen.activeSelf);

            Game.Click(Scene.Start.startButton);
            Assert.False(Scene.Start.startScreen.activeSelf);
            Assert.True(Scene.Proto.gameView.activeSelf);
        }

        [Fact]
        public void ARoundDealsEightCandidatesAndTwoSpecialsAndShowsThePair()
        {
            var round = Game.NewRound();

            var specials = round.people.Select(p => p.GetType()).Where(t => t != typeof(Person)).ToList();
            // Eight plain people plus two specials of different types give the ten candidates
            // shown.
            Assert.Equal(8, round.people.Count - specials.Count);
            Assert.Equal(2, specials.Distinct().Count());
            Assert.Equal("Candidates left: 10", Scene.Proto.requests.text);
            var card = Scene.CardA;
            // The first person in the queue is shown on card A.
            Assert.Equal(round.people[0].name, card.personName.text);
            Assert.Equal(string.Join("\n", round.people[0].Interests), card.stats.text);
            Assert.Equal(4, round.people[0].Interests.Count);
            Assert.NotNull(card.body.sprite);
        }

        [Fact]
        public void APairIsGoodWithTwoMatchingStats()
        {
            var controller = new ProtoStateController();
            Person likes = Game.Plain(Likes), one = Game.Plain(LikesFirst), two = Game.Plain(LikesAll);

            Assert.False(controller.IsGood(likes, one));
            Assert.True(controller.IsGood(likes, two));
            Assert.False(new PersonMatch(likes, one).IsGood());
            Assert.True(new PersonMatch(likes, two).IsGood());
        }

        [Fact]
        public void TheScoreCountsKillsAndLeavesVampiresOut()
        {
            var round = new ProtoState { score = 5, kills = 1 };
            round.happyPeople.Add(Game.Plain(Likes));
            round.people.Add(Game.Plain(Likes));
            round.people.Add(new Vampire());

            // Score 5 and 1 kill give (5 − 1) × 2 = 8. The happy person, the plain person and the
            // vampire in the queue leave it unchanged.
            Assert.Equal((5 - 1) * 2, round.GetScore());
        }

        [Fact]
        public void ApprovingAGoodPairScoresAndBringsOneOrTwoCandidates()
        {
            Person a = Game.Plain(Likes), b = Game.Plain(LikesAll);
            var round = Game.NewRound(a, b);
            // The queue size without the approved pair, so any growth counts as added candidates.
            var left = round.people.Count - 2;

            Game.Click(Scene.Approve);

            Assert.Equal(1, round.score);
            Assert.Same(Scene.Proto.correct, Scene.Proto.aS.clip);
            Assert.Contains(a, round.happyPeople);
            Assert.Contains(b, round.happyPeople);
            var added = round.people.Count - left;
            Assert.InRange(added, 1, 2);
            Assert.Equal($"+{added} candidates", Scene.Proto.t.text);
        }

        [Fact]
        public void DenyingAGoodPairCostsAPointAndSendsBothBack()
        {
            Person a = Game.Plain(Likes), b = Game.Plain(LikesAll);
            var round = Game.NewRound(a, b);
            var count = round.people.Count;

            Game.Click(Scene.Deny);

            Assert.Equal(-1, round.score);
            Assert.Same(Scene.Proto.incorrect, Scene.Proto.aS.clip);
            // A denied good pair goes back into the queue, so the count does not change.
            Assert.Equal(count, round.people.Count);
            Assert.Contains(a, round.people);
            Assert.Contains(b, round.people);
        }

        [Fact]
        public void AClickDuringTheCardAnimationIsIgnored()
        {
            var round = Game.NewRound(Game.Plain(Likes), Game.Plain(LikesFirst));
            // No frames run after this click, so the card animation is still under way when Deny
            // is clicked.
            Scene.Approve.onClick.Invoke();
            var count = round.people.Count;
            var score = round.score;

            Scene.Deny.onClick.Invoke();

            Assert.Equal(count, round.people.Count);
            Assert.Equal(score, round.score);
            // Lets the animation finish, so the next test starts with an idle round.
            EngineLoop.Run(Program.ClickSeconds);
        }

        [Fact]
        public void FewerThanTwoCandidatesEndTheRoundAndRetryGoesBackToTheStart()
        {
            PlayerPrefs.SetInt("timeBoy", 1);
            var round = Game.NewRound();
            // Two people who agree at one position only. Approving this bad pair leaves fewer than
            // two candidates.
            round.people.Clear();
            round.people.AddRange(new[] { Game.Plain(Likes), Game.Plain(LikesFirst) });
            round.kills = 1;

            Game.Click(Scene.Approve);

            Assert.False(Scene.Proto.gameView.activeSelf);
            Assert.True(Scene.End.endScreen.activeSelf);
            Assert.Equal("1", Scene.End.deaths.text);
            Assert.Equal("-1", Scene.End.goodChoices.text);
            // goodChoices is -1 and kills is 1, so the score is (-1 − 1) × 2 = -4.
            Assert.Equal(((-1 - 1) * 2).ToString(), Scene.End.score.text);

            Game.Click(Scene.End.retryButton);
            Assert.True(Scene.Start.startScreen.activeSelf);
            Assert.False(Scene.End.endScreen.activeSelf);
            Assert.True(Scene.Start.timeBoy.activeSelf);
        }

        [Fact]
        public void TheHighScoreKeepsTheBestOfTwoRounds()
        {
            // Resets the stored best so the comparison starts from zero.
            PlayerPrefs.SetInt("highScore", 0);
            foreach (var score in new[] { 10, 0 })
            {
                var round = Game.NewRound();
                round.people.Clear();
                round.people.AddRange(new[] { Game.Plain(Likes), Game.Plain(LikesFirst) });
                round.score = score;
                Game.Click(Scene.Approve);
            }

            // Each bad approval costs a point, so scores 10 and 0 become 9 and -1. With no kills
            // they give 18 and -2, and the high score keeps 18.
            Assert.Equal("-2", Scene.End.score.text);
            Assert.Equal("18", Scene.End.highScore.text);
            Assert.Equal(18, PlayerPrefs.GetInt("highScore"));
        }

        [Fact]
        public void TheTimerEndsTheRoundAfter180Seconds()
        {
            Game.NewRound();
            // Stopped so that isPlaying afterwards can only come from the time-up sound.
            Scene.Proto.timer.Stop();

            // 178 seconds is 11392 frames, still short of the 180-second limit.
            EngineLoop.Run(178);
            Assert.True(Scene.Proto.gameView.activeSelf);
            Assert.False(Scene.Proto.timer.isPlaying);

            EngineLoop.Run(2);
            Assert.True(Scene.Proto.timer.isPlaying);
            // Runs the clip's 3 seconds, after which the round has ended.
            EngineLoop.Run(Scene.Proto.timer.clip.length);
            Assert.True(Scene.End.endScreen.activeSelf);
        }

        [Fact]
        public void TheAlienComesBackTwiceThenInvadesHalfTheQueue()
        {
            // Resets the alien's unlock and the notice flag so the asserts below see only this
            // test's changes.
            PlayerPrefs.SetInt("alien", 0);
            Person.somethingNew = false;
            Person alien = new Alien(), partner = Game.Plain(Likes);
            var round = Game.NewRound(alien, partner);

            Game.Click(Scene.Deny);
            Assert.Contains(alien, round.people);
            // Puts the same pair back at the front for the second denial.
            Game.Front(round, alien, partner);
            Game.Click(Scene.Deny);
            Assert.Contains(alien, round.people);
            Assert.Equal(Game.Message("AlienRejectedTwice"), Scene.Proto.text.text);

            Game.Front(round, alien, partner);
            // Half the queue without the pair, rounded down; for example, 9 others give 4.
            var invaded = (round.people.Count - 2) / 2;
            Game.Click(Scene.Deny);

            Assert.DoesNotContain(alien, round.people);
            Assert.Equal(invaded, round.kills);
            Assert.Equal(Game.Message("AlienInvasion").Replace("[count]", invaded.ToString()), Scene.Proto.text.text);
            Assert.Equal(1, PlayerPrefs.GetInt("alien"));
            Assert.True(Person.somethingNew);
        }

        [Fact]
        public void TheBlackWidowKillsHerPartnerAndLeavesOnTheThirdDenial()
        {
            PlayerPrefs.SetInt("blackWiddow", 0);
            Person widow = new BlackWidow(), victim = Game.Plain(Likes);
            var round = Game.NewRound(widow, victim);

            // Approving the widow with a partner kills the partner, so the partner is not counted
            // as happy.
            Game.Click(Scene.Approve);

            Assert.True(victim.killed);
            Assert.Equal(1, round.kills);
            Assert.DoesNotContain(victim, round.happyPeople);
            Assert.Contains(widow, round.people);
            Assert.Contains(Scene.Proto.text.text, new[] { "BlackWidowKills", "BlackWidowKills2", "BlackWidowKills3" }
                .Select(key => Game.Message(key).Replace("[name]", victim.name)));

            // Each pass puts the widow back at the front and denies her. After the third denial
            // she has left.
            for (var denial = 1; denial <= 3; denial++)
            {
                Assert.Contains(widow, round.people);
                Game.Front(round, widow);
                Game.Click(Scene.Deny);
            }

            Assert.DoesNotContain(widow, round.people);
            Assert.Equal(Game.Message("BlackWidowLeaves").Replace("[name]", widow.name), Scene.Proto.text.text);
            Assert.Equal(1, PlayerPrefs.GetInt("blackWiddow"));
        }

        [Fact]
        public void TimeBoyCopiesHimselfUntilTwoOfHimMeet()
        {
            PlayerPrefs.SetInt("timeBoy", 0);
            var boy = new TimeBoy();
            var round = Game.NewRound(boy, Game.Plain(Likes));

            Game.Click(Scene.Approve);
            // Approving the pair leaves a second TimeBoy in the queue.
            Assert.Equal(2, round.people.Count(p => p is TimeBoy));
            Assert.Equal(Game.Message("TimeTravelerFew"), Scene.Proto.text.text);

            Game.Front(round, boy, Game.Plain(Likes));
            Game.Click(Scene.Approve);
            Assert.Equal(3, round.people.Count(p => p is TimeBoy));
            Assert.Equal(Game.Message("TimeTravelerMany"), Scene.Proto.text.text);

            var kills = round.kills;
            // Pairs two copies with each other. Approving them removes every TimeBoy and counts
            // one kill.
            Game.Front(round, round.people.Where(p => p is TimeBoy).Take(2).ToArray());
            Game.Click(Scene.Approve);

            Assert.DoesNotContain(round.people, p => p is TimeBoy);
            Assert.Equal(kills + 1, round.kills);
            Assert.Equal(Game.Message("TimeTravelerEnd").Replace("[name]", boy.name), Scene.Proto.text.text);
            Assert.Equal(1, PlayerPrefs.GetInt("timeBoy"));
        }

        [Fact]
        public void TheVampireTurnsHisPartnersUntilTwoVampiresLeaveTogether()
        {
            PlayerPrefs.SetInt("vampire", 0);
            Person vampire = new Vampire(), victim = Game.Plain(Likes);
            var round = Game.NewRound(vampire, victim);

            Game.Click(Scene.Approve);

            Assert.True(victim.killed);
            Assert.Equal(1, round.kills);
            // The killed partner comes back as a vampire with the partner's name.
            var turned = round.people.Single(p => p is Vampire && p != vampire);
            Assert.Equal(victim.name, turned.name);
            Assert.Equal(Game.Message("VampireFew"), Scene.Proto.text.text);

            // The AudioSource on the object tagged Vampire is stopped, so showing a pair with a
            // vampire must start it again.
            var cue = GameObject.FindGameObjectWithTag("Vampire").GetComponent<AudioSource>();
            cue.Stop();
            Scene.Proto.ShowMatch(turned, victim);
            Assert.True(cue.isPlaying);

            Game.Front(round, vampire, turned);
            Game.Click(Scene.Approve);

            Assert.DoesNotContain(round.people, p => p is Vampire);
            Assert.Equal(Game.Message("VampireCoupleLeaves"), Scene.Proto.text.text);
            Assert.Equal(1, PlayerPrefs.GetInt("vampire"));
        }

        [Fact]
        public void TheEditorPlaygroundHoldsTheStatsAndFeaturesUncloned()
        {
            // Captured in Game's static constructor before the game boots, because a later
            // playground start empties the registry.
            var resources = Game.EditorResources;

            Assert.Same(Resources.Load<StatDatabase>("Data/StatsDatabase"), resources.GetDatabase<StatDatabase>());
            Assert.NotNull(resources.GetDatabaseByElement(typeof(FeatureEntry)));
            Assert.Null(resources.GetDatabaseByElement(typeof(Message)));
        }
    }
}
