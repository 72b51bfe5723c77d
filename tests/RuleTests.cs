/*
 * xUnit tests that build a fresh Game for each case, seed its data or PlayerPrefs, drive it with
 * clicks, drags and waits, and then check the text that Show() returns or the values held by
 * DataManager, HB_DataManager and PlayerPrefs. The private helpers Reward, SignPanel and
 * SolveByUndoing each set up one scenario and hand back the shown text or a number parsed from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using drabeZa;
using UnityEngine;
using Xunit;

namespace drabeZa.Tests
{
    /// <summary>
    /// The rules the jobs rest on, grouped by part.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void GoldHandle_RefusesASpendAboveTheBalance_CountsOnlyGains_AndShortensAmounts()
        {
            GoldHandle gold = new Game().Gold;
            gold.IncomeExpensesMoney(100);
            // Spending 101 against a balance of 100 is refused and leaves the balance at 100.
            Assert.False(gold.IncomeExpensesMoney(-101));
            Assert.Equal(100, gold.GetGold());
            Assert.True(gold.IncomeExpensesMoney(-40));
            Assert.Equal(60, gold.GetGold());
            // Only gains are counted: 100 was added and the 40 spent is not taken off.
            Assert.Equal(100, DataManager.Instance.MoneyExp);
            // With nothing added to either parameter, a negative amount is refused and neither
            // experience total moves.
            Assert.False(gold.IncomeExpensesParameter1(-1));
            Assert.False(gold.IncomeExpensesParameter2(-1));
            Assert.Equal(0, DataManager.Instance.Parameter1Exp + DataManager.Instance.Parameter2Exp);

            Assert.Equal("1000", gold.CountStringGold(1000));
            // 1599 shows as 1.5K, so the fraction is cut off rather than rounded; 500000 already
            // switches to M.
            Assert.Equal("1.5K", gold.CountStringGold(1599));
            Assert.Equal("0.5M", gold.CountStringGold(500000));
        }

        [Fact]
        public void GodCountdown_FromOneOpensTheWithdrawalPanelAndResetsToTen()
        {
            Game game = new Game();
            // A countdown of one reaches zero on the first solved level, which opens the panel and
            // sets the counter text back to 10.
            game.Data.getGodLv = 1;
            game.SolveFirstLevel();
            string show = game.Show();
            Assert.Contains("[Normal] PanelGetGod", show);
            Assert.Contains("lvCountTxt = 10", show);
            game.Run("click PanelGetGod/closeBtn");
            Assert.DoesNotContain("PanelGetGod", game.Show());
        }

        [Fact]
        public void Reward_NarrowsWithTheAccumulatedMoney_AndStopsAtTheCapOrWhenSwitchedOff()
        {
            // At 60 accumulated the reward falls between 5 and 8; at 90 it shrinks to a few
            // hundredths.
            Assert.InRange(Reward(data => data.AccumulativeRedMoney = 60f).Value, 5f, 8f);
            Assert.InRange(Reward(data => data.AccumulativeRedMoney = 90f).Value, 0.04f, 0.08f);
            // A total at the cap, or the red packet switched off, shows no amount, so Reward
            // returns null.
            Assert.Null(Reward(data => data.TotleRedMoney = 99.2f));
            Assert.Null(Reward(data => data.isOpenRedPacket = false));
        }

        private static float? Reward(Action<HB_JsonData> seed)
        {
            Game game = new Game();
            seed(game.Data);
            game.SolveFirstLevel();
            game.TapBox();
            // The amount is parsed from curTxt in the shown text; no match means no reward was
            // shown.
            Match amount = Regex.Match(game.Show(), @"curTxt = (\S+)");
            return amount.Success ? float.Parse(amount.Groups[1].Value) : null;
        }

        [Fact]
        public void SignIn_TakesTheNextDayAndTheNewYear_AndStartsANewWeekAfterDaySeven()
        {
            DateTime yesterday = DateTime.Now.AddDays(-1);
            Assert.Contains("signBtn [button]", SignPanel(yesterday, 3));
            // A last sign-in on the previous year's 31 December still leaves the sign button
            // offered.
            Assert.Contains("signBtn [button]", SignPanel(new DateTime(DateTime.Now.Year - 1, 12, 31), 3));

            // An index past seven starts a new week: no day shows as taken, the first line is
            // empty and the index is back to 1.
            string show = SignPanel(yesterday, 8);
            Assert.DoesNotContain("getImg", show);
            Assert.Contains("line1 [slider 0.00]", show);
            Assert.Equal(1, Singleton<HB_DataManager>.Instance.data.NeedSignIndex);
        }

        [Fact]
        public void SignIn_ProgressLinesStepThroughTheWeek()
        {
            // Each pair gives the two progress sliders, for instance index 4 fills the first line
            // to 0.75 and index 8 fills the second to 0.99.
            string[] expected = { "0.00 0.00", "0.75 0.00", "1.00 0.00", "1.00 0.99" };
            int[] indexes = { 1, 4, 5, 8 };
            for (int i = 0; i < indexes.Length; i++)
            {
                MatchCollection lines = Regex.Matches(SignPanel(DateTime.Now, indexes[i]), @"slider (\S+)\]");
                Assert.Equal(expected[i], lines[0].Groups[1].Value + " " + lines[1].Groups[1].Value);
            }
        }

        private static string SignPanel(DateTime lastSign, int needSignIndex)
        {
            Game game = new Game();
            game.Data.LastSignYear = lastSign.Year;
            game.Data.LastSignMonth = lastSign.Month;
            game.Data.LastSignDay = lastSign.Day;
            game.Data.NeedSignIndex = needSignIndex;
            game.Run("click PanelRedPacketMain/SignBtn");
            return game.Show();
        }

        [Fact]
        public void Play_AWrongDragAddsACrossingThatTheDragBackUndoes_AndADropOnItsOwnSlotChangesNothing()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/startBtn");
            // Dropping rope 2 on its own slot leaves Rope1 where it was.
            game.Drag(2, 2);
            Assert.Contains("[map] Rope1 463 1152", game.Show());
            game.Drag(1, 2);
            // The wrong drag and its undo leave the level unsolved; the next drag solves it and
            // moves CurLevel to 1.
            game.Drag(2, 1);
            Assert.Equal(0, PlayerPrefs.GetInt("CurLevel"));
            game.Drag(2, 1);
            Assert.Equal(1, PlayerPrefs.GetInt("CurLevel"));
        }

        [Fact]
        public void Play_ThreeAndFourRopeLevelsBeginWithTheirFixedCrossings_AndLevelsPast49PlayAs49()
        {
            // Level 10 has three crossings, two fixed and one drawn; level 70 uses the rules of
            // level 49 while its title still shows 71.
            Assert.Contains("[map] Rope3", SolveByUndoing(10, 3, 6, 0, 2));
            string show = SolveByUndoing(70, 10, 12, 0, 2, 7);
            Assert.Contains("第71关", show);
            Assert.Contains("[map] Rope4", show);
        }

        /// <summary>
        /// Starts the level with the random crossings known from the seed and undoes all of its
        /// crossings, newest first; returns the level as it was shown.
        /// </summary>
        private static string SolveByUndoing(int level, int crossings, int randomFrom, params int[] fixedCrossings)
        {
            // Each row names the two ropes of one crossing, and undoing it drags the second rope
            // onto the first.
            int[,] table = { { 1, 2 }, { 2, 1 }, { 1, 3 }, { 2, 3 }, { 3, 1 }, { 3, 2 }, { 3, 4 }, { 4, 1 }, { 4, 2 }, { 4, 3 }, { 1, 4 }, { 2, 4 } };
            Game game = new Game();
            List<int> made = fixedCrossings.ToList();
            // Seeding with the level number and seeding again before the start makes these draws
            // the same as the game's.
            UnityEngine.Random.InitState(level);
            while (made.Count < crossings)
            {
                made.Add(UnityEngine.Random.Range(0, randomFrom));
            }
            UnityEngine.Random.InitState(level);
            PlayerPrefs.SetInt("CurLevel", level);
            game.Run("click PanelRedPacketMain/startBtn");
            string show = game.Show();
            // The crossings are undone newest first, and the level stays unsolved until the last
            // one is gone.
            foreach (int exc in Enumerable.Reverse(made))
            {
                Assert.Equal(level, PlayerPrefs.GetInt("CurLevel"));
                game.Drag(table[exc, 1], table[exc, 0]);
            }
            Assert.Equal(level + 1, PlayerPrefs.GetInt("CurLevel"));
            return show;
        }

        [Fact]
        public void RemoveAllDelay_DropsEveryPendingCall()
        {
            Game game = new Game();
            bool ran = false;
            // The 0.5 second call is removed before the one second wait would have run it.
            ToolsManager.Instance.DelayCall(0.5f, () => ran = true);
            ToolsManager.Instance.RemoveAllDelay();
            game.Run("wait 1");
            Assert.False(ran);
        }
    }
}
