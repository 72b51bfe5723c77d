/*
 * Drive a fresh Game in each test through play/ commands, clicks, waits, drags and taps, then
 * check the printed show dump, the sound and toast lines, PlayerPrefs and the saved
 * HB_JsonData.json. Several tests restart on the same folder to prove what was saved. Assertions
 * match substrings of the dump, so each checks only the lines it names and ignores the rest of the
 * screen.
 */
using System.IO;
using System.Text.RegularExpressions;
using drabeZa;
using UnityEngine;
using Xunit;

namespace drabeZa.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, in its order.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_OpensHubWithSavedLevelDividendsCountdownTickerAndMusic()
        {
            Game game = new Game();
            string show = game.Show();
            Assert.Contains("[Normal] PanelRedPacketMain", show);
            Assert.Contains("panel/TxtLevel = 第1关", show);
            Assert.Contains("panel/DividendsBtn/countTxt = 0.00", show);
            Assert.Contains("panel/DividendsBtn/tip3/lvCountTxt = 10", show);
            Assert.Contains("[Tips] PanelScrollTip", show);
            // The "\n" pins the line end, so only an unmuted start matches, not a "loop muted"
            // line.
            Assert.Contains("[sound] Bg0 loop\n", game.Output);

            // The saved level and music switch are written straight to PlayerPrefs and the game
            // restarted so the hub reads them at start: CurLevel 4 shows as level 5, and "false"
            // makes the looping music start muted.
            PlayerPrefs.SetInt("CurLevel", 4);
            PlayerPrefs.SetString("BGSoundSwitch", "false");
            game = game.Restart();
            Assert.Contains("panel/TxtLevel = 第5关", game.Show());
            Assert.Contains("[sound] Bg0 loop muted", game.Output);
        }

        [Fact]
        public void HubButtons_OpenEachPanelAndItsCloseButtonClosesIt()
        {
            Game game = new Game();
            string[,] panels =
            {
                { "panel/DividendsBtn", "PanelDividends", "closeBtn" },
                { "GodBtn", "PanelSynthesis", "bg/goToCollection" },
                { "withdrawBtn", "PanelWithdraw", "closeBtn" },
                { "tipBtn", "PanelRaiders", "closeBtn" },
                { "RoundBtn", "PanelTurntable", "closeBtn" },
                { "SignBtn", "PanelSign", "bg/closeBtn" },
            };
            // Each row holds the hub button, the panel it opens as a Normal panel, and that
            // panel's close button; after closing, the panel's name must be gone from the whole
            // dump.
            for (int i = 0; i < panels.GetLength(0); i++)
            {
                game.Run("click PanelRedPacketMain/" + panels[i, 0]);
                Assert.Contains("[Normal] " + panels[i, 1], game.Show());
                game.Run("click " + panels[i, 1] + "/" + panels[i, 2]);
                Assert.DoesNotContain(panels[i, 1], game.Show());
            }
            // Opened a second time, the panel's listeners are there once.
            game.Run("click PanelRedPacketMain/GodBtn");
            // One click must give one toast; listeners added again by the second opening would
            // print two.
            Assert.Single(Regex.Matches(game.Run("click PanelSynthesis/bg/Bg/SynthesisBtn"), "toast"));
        }

        [Fact]
        public void SetPage_ShowsAndHides_AndItsButtonsFlipSaveAndMuteTheirSound()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/panel/setBtn");
            string show = game.Show();
            Assert.Contains("panel/setPage/musicBtn/on", show);
            Assert.Contains("panel/setPage/effectBtn/on", show);

            // Each switch click must print its mute line and save "false" under its key; the
            // tipBtn click then prints no Effect0 line because effects are muted.
            Assert.Contains("[sound] Bg0 muted", game.Run("click PanelRedPacketMain/panel/setPage/musicBtn"));
            Assert.Equal("false", PlayerPrefs.GetString("BGSoundSwitch"));
            Assert.Contains("panel/setPage/musicBtn/off", game.Show());
            Assert.Contains("[sound] Effect0 muted", game.Run("click PanelRedPacketMain/panel/setPage/effectBtn"));
            Assert.Equal("false", PlayerPrefs.GetString("FMouseSwitch"));
            Assert.DoesNotContain("Effect0", game.Run("click PanelRedPacketMain/tipBtn"));
            Assert.Contains("[sound] Bg0 unmuted", game.Run("click PanelRedPacketMain/panel/setPage/musicBtn"));

            // A second setBtn click closes the page.
            game.Run("click PanelRedPacketMain/panel/setBtn");
            Assert.DoesNotContain("setPage", game.Show());
        }

        [Fact]
        public void RedPacketRain_SavesTheVideo_OpensTheTip_AndHidesTheButtonForItsCoolDown()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/RainBtn");
            // The count is checked in memory and in the saved JSON, so the save happens at the
            // click.
            Assert.Equal(1, game.Data.vedioCount);
            Assert.Contains("\"vedioCount\":1", File.ReadAllText(Path.Combine(game.Folder, "HB_JsonData.json")));
            Assert.Contains("[Normal] PanelRainTip", game.Show());
            // After 299 s the button is still hidden and after 301 s it is back, so the cool-down
            // ends between the two.
            Assert.DoesNotContain("RainBtn", game.Run("wait 299", "show"));
            Assert.Contains("RainBtn [button]", game.Run("wait 2", "show"));

            // With no ad the click only toasts and the count stays 1.
            welvabex.LyAds.hasAd = false;
            Assert.Contains("[toast] 暂无视频广告，请稍后再试", game.Run("click PanelRedPacketMain/RainBtn"));
            Assert.Equal(1, game.Data.vedioCount);
        }

        [Fact]
        public void PrivacyPolicy_LoadsAndShowsWithItsCloseFrame_AndCloseHidesBoth()
        {
            Game game = new Game();
            Assert.Contains("[web] show", game.Run("click PanelRedPacketMain/privacy/BtnPrivacy"));
            Assert.Contains("uniWebView/Img/closeBtn", game.Show());
            Assert.Contains("[web] hide", game.Run("click PanelRedPacketMain/uniWebView/Img/closeBtn"));
            Assert.DoesNotContain("uniWebView/Img", game.Show());
        }

        [Fact]
        public void StartButton_OpensTheLevelWithItsRopes_AndBackReturnsToTheHub()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/startBtn");
            string show = game.Show();
            Assert.Contains("[Normal] PanelMain", show);
            Assert.DoesNotContain("PanelRedPacketMain", show);
            Assert.Contains("panel/TxtLevel = 第1关", show);
            // Rope x values are Game's slot positions on the rope line y 1152: 463 is slot 2 and
            // 310 slot 1; no Rope3 means level 1 has two ropes.
            Assert.Contains("[map] Rope1 463 1152", show);
            Assert.Contains("[map] Rope2 310 1152", show);
            Assert.DoesNotContain("Rope3", show);

            game.Run("click PanelMain/panel/backBtn");
            show = game.Show();
            Assert.Contains("[Normal] PanelRedPacketMain", show);
            Assert.DoesNotContain("PanelMain", show);
        }

        [Fact]
        public void SolvingALevel_SavesTheNextAndCountsDown_AndTheBoxGivesTheEnvelopeAndNextLevel()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/startBtn");
            // Tapping the box before the level is solved must not open the envelope.
            game.TapBox();
            Assert.DoesNotContain("PanelRedEnvelope", game.Show());

            // Dragging from x 463 to x 310 solves level 1: CurLevel is saved as 1 at once and the
            // countdown drops from 10 to 9.
            game.Drag(2, 1);
            Assert.Equal(1, PlayerPrefs.GetInt("CurLevel"));
            Assert.Contains("lvCountTxt = 9", game.Show());
            game.TapBox();
            string show = game.Show();
            // The first envelope holds 8.88, and the level caption already reads level 2.
            Assert.Contains("bg/curTxt = 8.88", show);
            Assert.Contains("panel/TxtLevel = 第2关", show);
        }

        [Fact]
        public void AMouseWithNoTouch_DragsTheRopes()
        {
            Game game = new Game();
            // Set after the Game is made, since Engine.Reset in its constructor turns touch
            // support back on.
            Input.touchSupported = false;
            game.SolveFirstLevel();
            Assert.Equal(1, PlayerPrefs.GetInt("CurLevel"));
        }

        [Fact]
        public void OpeningTheEnvelope_AddsItsAmount_AndTheNextIsDrawnFromTheNextRange()
        {
            Game game = new Game();
            game.SolveFirstLevel();
            game.TapBox();
            game.Run("click PanelRedEnvelope/bg/openBtn");
            Assert.DoesNotContain("PanelRedEnvelope", game.Show());
            game = game.Restart();
            // After a restart the opened 8.88 is in both the current and the accumulated total.
            Assert.Equal(8.88f, game.Data.TotleRedMoney);
            Assert.Equal(8.88f, game.Data.AccumulativeRedMoney);
            game.SolveFirstLevel();
            game.TapBox();
            // The second envelope's amount is read from the curTxt line and, being drawn from a
            // range, only its bounds are checked.
            float amount = float.Parse(Regex.Match(game.Show(), @"curTxt = (\S+)").Groups[1].Value);
            Assert.InRange(amount, 5f, 12f);
        }

        [Fact]
        public void SignIn_SignsOnceADay_MarksTheDay_AndGivesTheEnvelope()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/SignBtn", "click PanelSign/bg/signBtn");
            string show = game.Show();
            Assert.DoesNotContain("PanelSign", show);
            // Signing closes the sign panel and opens an envelope of 8.88.
            Assert.Contains("bg/curTxt = 8.88", show);

            game.Run("click PanelRedPacketMain/SignBtn");
            show = game.Show();
            // Reopened the same day: day 1 is marked, the slider stands at 0.25 and the sign
            // button is disabled; a further click leaves NeedSignIndex at 2.
            Assert.Contains("bg/line/redEnvelope1/getImg", show);
            Assert.Contains("bg/line/line1 [slider 0.25]", show);
            Assert.Contains("bg/signBtn [button, not interactable]", show);
            game.Run("click PanelSign/bg/signBtn");
            Assert.Equal(2, game.Data.NeedSignIndex);
        }

        [Fact]
        public void Dividends_GrowEveryFourSecondsAndAreSaved_ScreensShowThem_AndTipsSpawn()
        {
            Game game = new Game();
            // At 3.9 s no dividend has come yet, though the pool has already spawned tips.
            Assert.Contains("countTxt = 0.00", game.Run("wait 3.9", "show"));
            Assert.Contains("[pool] tip 2", game.Show());
            // 0.2 s more crosses 4 s: the 0.01 is in the saved file right away, and the count
            // shows it after one more second.
            game.Run("wait 0.2");
            Assert.Contains("\"todayDividends\":0.01", File.ReadAllText(Path.Combine(game.Folder, "HB_JsonData.json")));
            Assert.Contains("countTxt = 0.01", game.Run("wait 1", "show"));

            // Dividends keep growing on the level screen, whose count reads 0.02 four seconds
            // later.
            game.Run("click PanelRedPacketMain/startBtn");
            Assert.Contains("countTxt = 0.02", game.Run("wait 4", "show"));
        }

        [Fact]
        public void Synthesis_ShowsTheFiveCounts_MergeToasts_AndCollectionCloses()
        {
            Game game = new Game();
            // Counts are set in memory before the panel opens and it shows them as txt0 to txt4;
            // with these counts a merge only toasts.
            game.Data.godCounts = new[] { 1, 2, 3, 4, 5 };
            game.Run("click PanelRedPacketMain/GodBtn");
            string show = game.Show();
            for (int i = 0; i < 5; i++)
            {
                Assert.Contains($"txtBg/txt{i} = {i + 1}", show);
            }
            Assert.Contains("[toast] 未集齐5个分红神", game.Run("click PanelSynthesis/bg/Bg/SynthesisBtn"));
            game.Run("click PanelSynthesis/bg/goToCollection");
            Assert.DoesNotContain("PanelSynthesis", game.Show());
        }

        [Fact]
        public void SettingPanel_TogglesSaveAndApplyBothSwitches_AndCloseHidesIt()
        {
            Game game = new Game();
            game.Run("click PanelRedPacketMain/startBtn", "click PanelMain/panel/setBtn");
            // Both toggles start off; one click each saves "true" for both switches, and a second
            // click each saves "false" and mutes Effect3 and Bg0.
            Assert.Contains("Toggle1 [toggle off]", game.Show());
            game.Run("click PanelSetting/Toggle1", "click PanelSetting/Toggle2");
            Assert.Equal("true", PlayerPrefs.GetString("FMouseSwitch"));
            Assert.Equal("true", PlayerPrefs.GetString("BGSoundSwitch"));

            string output = game.Run("click PanelSetting/Toggle1", "click PanelSetting/Toggle2");
            Assert.Equal("false", PlayerPrefs.GetString("FMouseSwitch"));
            Assert.Equal("false", PlayerPrefs.GetString("BGSoundSwitch"));
            Assert.Contains("[sound] Effect3 muted", output);
            Assert.Contains("[sound] Bg0 muted", output);
            game.Run("click PanelSetting/Close");
            Assert.DoesNotContain("PanelSetting", game.Show());
        }

        [Fact]
        public void Coins_GainsAreAnnouncedAndKeptAcrossRestarts()
        {
            Game game = new Game();
            string announced = null;
            // Subscribed before any gain; the last value announced is the coins in short form,
            // 1500 as "1.5K".
            DataManager.Instance.MoneyChange += money => announced = money;
            GoldHandle gold = game.Gold;
            Assert.True(gold.IncomeExpensesMoney(1500));
            gold.SetMyBest(7);
            Assert.True(gold.IncomeExpensesParameter1(3));
            Assert.True(gold.IncomeExpensesParameter2(4));
            Assert.Equal("1.5K", announced);

            // All four values come back from the save after a restart.
            gold = game.Restart().Gold;
            Assert.Equal(1500, gold.GetGold());
            Assert.Equal(7, gold.GetMyBest());
            Assert.Equal(3, gold.GetParameter1());
            Assert.Equal(4, gold.GetParameter2());
        }

        [Fact]
        public void SavedData_IsThereAfterARestart()
        {
            Game game = new Game();
            // Sign in and open that envelope, solve level 1, then let one four-second dividend
            // tick pass before restarting.
            game.Run("click PanelRedPacketMain/SignBtn", "click PanelSign/bg/signBtn", "click PanelRedEnvelope/bg/openBtn");
            game.SolveFirstLevel();
            game.Run("wait 4");

            game = game.Restart();
            // After the restart: one sign-in done, 8.88 accumulated, level 2 next, countdown 9 and
            // dividends 0.01.
            Assert.Equal(2, game.Data.NeedSignIndex);
            Assert.Equal(8.88f, game.Data.AccumulativeRedMoney);
            string show = game.Show();
            Assert.Contains("panel/TxtLevel = 第2关", show);
            Assert.Contains("lvCountTxt = 9", show);
            Assert.Contains("countTxt = 0.01", show);
        }
    }
}
