/*
 * Drives the red-packet home screen. _OnInit finds its buttons and texts by hierarchy path and
 * fills the level, god-level and today's-dividends labels from the shared HB_JsonData. It also
 * opens an ad and sets the game state to Stop, and _AddEvent then wires each button to a handler.
 * Most handlers play the click sound and show another panel through UIManager. A once-per-second
 * callback keeps the rain button and dividends label current until _RemoveAtAll unregisters it.
 * Sound settings are kept as "true"/"false" strings in PlayerPrefs, and the privacy button loads a
 * page into an embedded web view.
 */
using welvabex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace drabeZa {
    public class PanelRedPacketMain : BasePanel
    {
        private Button startBtn;
        private Button dividendsBtn;
        private Button withdrawBtn;
        private Button godBtn;
        private Button rainBtn;
        private Button tipBtn;
        private Button roundBtn;
        private Button signBtn;
        private Button setBtn;
        private Button BtnPrivacy;
        private Button closeBtn;
        private Button musicBtn;
        private Button effectBtn;
        private Text lvTipTxt;
        private Text amountTxts;
        private GameObject setPage;
        private UniWebView webView;
        /// <summary>
        /// Shared save data taken from HB_DataManager in _OnInit; the rain reward and the dividends
        /// label read or change it, and changes are persisted with SaveByJson.
        /// </summary>
        private HB_JsonData data;
        private Text m_txtLevel;
        /// <summary>
        /// Public entry that redraws the level label, for use after the CurLevel key in PlayerPrefs
        /// has changed.
        /// </summary>
        public void RefreshLevel()
        {
            __RefreshLevel();
        }
        public PanelRedPacketMain()
        {
            ABpath("Panel/PanelRedPacketMain");
        }
        protected override void _OnInit()
        {
            // data must be set first, because the label assignments below read getGodLv and
            // todayDividends from it.
            data = Singleton<HB_DataManager>.Instance.data;
            dividendsBtn = m_myGo.transform.Find("panel/DividendsBtn").GetComponent<Button>();
            withdrawBtn = m_myGo.transform.Find("withdrawBtn").GetComponent<Button>();
            godBtn = m_myGo.transform.Find("GodBtn").GetComponent<Button>();
            rainBtn = m_myGo.transform.Find("RainBtn").GetComponent<Button>();
            tipBtn = m_myGo.transform.Find("tipBtn").GetComponent<Button>();
            roundBtn = m_myGo.transform.Find("RoundBtn").GetComponent<Button>();
            signBtn = m_myGo.transform.Find("SignBtn").GetComponent<Button>();
            startBtn = m_myGo.transform.Find("startBtn").GetComponent<Button>();
            BtnPrivacy = m_myGo.transform.Find("privacy/BtnPrivacy").GetComponent<Button>();
            closeBtn = m_myGo.transform.Find("uniWebView/Img/closeBtn").GetComponent<Button>();
            setBtn = m_myGo.transform.Find("panel/setBtn").GetComponent<Button>();
            musicBtn = m_myGo.transform.Find("panel/setPage/musicBtn").GetComponent<Button>();
            effectBtn = m_myGo.transform.Find("panel/setPage/effectBtn").GetComponent<Button>();
            lvTipTxt = m_myGo.transform.Find("panel/DividendsBtn/tip3/lvCountTxt").GetComponent<Text>();
            amountTxts = m_myGo.transform.Find("panel/DividendsBtn/countTxt").GetComponent<Text>();
            // The web view is taken from child index 1 of the uniWebView object, so reordering
            // that object's children changes which component is found.
            webView = m_myGo.transform.Find("uniWebView").GetChild(1).GetComponent<UniWebView>();
            setPage = m_myGo.transform.Find("panel/setPage").gameObject;
            m_txtLevel = m_myGo.transform.Find("panel/TxtLevel").GetComponent<Text>();
            // todayDividends is shown with two decimals, so 3.456 appears as 3.46;
            // __UpdateDiviCount rewrites the label the same way every second.
            lvTipTxt.text = data.getGodLv.ToString();
            amountTxts.text = data.todayDividends.ToString("0.00");
            
            __CheckRainBtn();
            // __CheckStatue runs every second until _RemoveAtAll unregisters it; it touches
            // rainBtn and amountTxts, which are found above.
            MainManager.Instance.RegisterOneSecond(__CheckStatue);
            // The web container (closeBtn's parent) and the settings page start hidden;
            // View_OnLoadComplete and __OpenSetPage are what show them again.
            if (closeBtn.transform.parent.gameObject.activeSelf)
            {
                closeBtn.transform.parent.gameObject.SetActive(false);
            }
            if (setPage.activeSelf)
            {
                setPage.SetActive(false);
            }
            // Opens the ad at AdList index 0 and puts the game into the Stop state while this
            // screen is up.
            LyAds.openAd(Singleton<Const>.Instance.AdList[0]);
            MainManager.Instance.State = GameState.Stop;
            __RefreshLevel();
        }

        protected override void _AddEvent()
        {
            base._AddEvent();
            dividendsBtn.onClick.AddListener(__OpenPanelDividends);
            godBtn.onClick.AddListener(__OpenPanelSynthesis);
            withdrawBtn.onClick.AddListener(__OpenPanelWithdraw);
            tipBtn.onClick.AddListener(__OpenPanelRaiders);
            roundBtn.onClick.AddListener(__OpenPanelTurntable);
            signBtn.onClick.AddListener(__OpenPanelSign);
            setBtn.onClick.AddListener(__OpenSetPage);
            rainBtn.onClick.AddListener(__ShowRedPacketRain);
            BtnPrivacy.onClick.AddListener(__OpenPrivacyPolicy);
            closeBtn.onClick.AddListener(__CloseWeb);
            startBtn.onClick.AddListener(__OpenPanelMain);
            musicBtn.onClick.AddListener(__MusicCol);
            effectBtn.onClick.AddListener(__SFXCol);
        }

        private void __RefreshLevel()
        {
            // CurLevel is stored zero-based, so a stored 0, or a missing key that GetInt reads as
            // 0, is displayed as level 1.
            if (m_txtLevel != null)
                m_txtLevel.text = "第" + (PlayerPrefs.GetInt("CurLevel") + 1) + "关";
        }
        private void __CheckStatue()
        {
            __CheckRainBtn();
            __UpdateDiviCount();
        }

        private void __OpenPanelDividends()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelDividends>(panelLevel.Normal);
        }

        private void __OpenPanelSynthesis()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelSynthesis>(panelLevel.Normal);
        }

        private void __OpenPanelWithdraw()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelWithdraw>(panelLevel.Normal);
        }

        private void __OpenPanelRaiders()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelRaiders>(panelLevel.Normal);
        }
        private void __OpenPanelTurntable()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelTurntable>(panelLevel.Normal);
        }
        private void __OpenPanelSign()
        {
            ToolsManager.Instance.PlayAudio(0);
            UIManager.Instance.ShowPanel<PanelSign>(panelLevel.Normal);
        }
        private void __OpenPanelMain()
        {
            ToolsManager.Instance.PlayAudio(0);
            // PanelMain is shown before this panel is hidden, so the gameplay screen replaces the
            // home screen.
            UIManager.Instance.ShowPanel<PanelMain>(panelLevel.Normal);
            UIManager.Instance.HidePanel<PanelRedPacketMain>();
        }
        private void __OpenSetPage()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Each click toggles the settings page, then both switch icons are redrawn from the
            // stored preferences.
            if (setPage.gameObject.activeSelf)
            {
                setPage.gameObject.SetActive(false);
            }
            else
            {
                setPage.gameObject.SetActive(true);
            }
            // When BGSoundSwitch has never been written, the music and effect switches are both
            // saved as "true".
            if (!PlayerPrefs.HasKey("BGSoundSwitch"))
            {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                PlayerPrefs.SetString("FMouseSwitch", "true");
            }
            // Child 0 is the "on" icon and child 1 the "off" icon, and each is active only when
            // the stored string is exactly "true" or "false".
            musicBtn.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "true");
            musicBtn.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "false");
            effectBtn.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "true");
            effectBtn.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "false");
        }
        protected void __MusicCol()
        {
            ToolsManager.Instance.PlayBgAudio(0);
            // Flips the stored music switch and passes the new state to SwitchBgAudio; any stored
            // value other than "true" turns music on.
            if (PlayerPrefs.GetString("BGSoundSwitch") == "true")
            {
                PlayerPrefs.SetString("BGSoundSwitch", "false");
                ToolsManager.Instance.SwitchBgAudio(false);
            }
            else
            {
                PlayerPrefs.SetString("BGSoundSwitch", "true");
                ToolsManager.Instance.SwitchBgAudio(true);
            }
            musicBtn.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "true");
            musicBtn.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("BGSoundSwitch") == "false");
        }
        protected void __SFXCol()
        {
            // Same flip as __MusicCol, but for the effect switch stored under FMouseSwitch and
            // passed to SwitchAudio.
            if (PlayerPrefs.GetString("FMouseSwitch") == "true")
            {
                PlayerPrefs.SetString("FMouseSwitch", "false");
                ToolsManager.Instance.SwitchAudio(false);
            }
            else
            {
                PlayerPrefs.SetString("FMouseSwitch", "true");
                ToolsManager.Instance.SwitchAudio(true);
            }
            effectBtn.transform.GetChild(0).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "true");
            effectBtn.transform.GetChild(1).gameObject.SetActive(PlayerPrefs.GetString("FMouseSwitch") == "false");
        }

        protected void __ShowRedPacketRain()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Called with the result of opening the ad; on failure the player sees a toast and
            // nothing else changes.
            OpenAdResultCallback callback = delegate (bool isSucces)
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                }
            };
            // Called when the ad closes, and acts only on a rewarded view: it counts the video,
            // saves, shows PanelRainTip, hides the rain button and records the rain time with
            // LimitTimeMgr, which __CheckRainBtn consults afterwards.
            OnAdCloseCallback adcallback = delegate (bool isReward)
            {
                if (isReward)
                {
                    data.vedioCount++;
                    Singleton<HB_DataManager>.Instance.SaveByJson();
                    UIManager.Instance.ShowPanel<PanelRainTip>(panelLevel.Normal);
                    rainBtn.gameObject.SetActive(false);
                    Singleton<LimitTimeMgr>.Instance.SetRainTime();
                }
            };
            // The ad at AdList index 3 is the one used for the rain reward.
            LyAds.openAd(Singleton<Const>.Instance.AdList[3],callback, adcallback);
        }
        private void __CheckRainBtn()
        {
            // rainBtn is null until _OnInit has run, and SetActive is called only when the shown
            // state must change.
            if (rainBtn != null)
            {
                if (Singleton<LimitTimeMgr>.Instance.CheckIsOpenRainBtn())
                {
                    //显示按钮
                    if (!rainBtn.gameObject.activeSelf)
                    {
                        rainBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    //隐藏按钮
                    if (rainBtn.gameObject.activeSelf)
                    {
                        rainBtn.gameObject.SetActive(false);
                    }
                }
            }
        }

        private void __UpdateDiviCount()
        {
            if (amountTxts != null)
            {
                amountTxts.text = data.todayDividends.ToString("0.00");
            }
        }

        /// <summary>
        /// The load-complete handler is taken off before it is added, so a second click, as after a
        /// failed load, attaches it once; __CloseWeb removes it.
        /// </summary>
        private void __OpenPrivacyPolicy()
        {
            ToolsManager.Instance.PlayAudio(0);
            // CleanCache is skipped when no view component was found.
            if (webView != null)
            {
                webView.CleanCache();
            }
            webView.OnLoadComplete -= View_OnLoadComplete;
            webView.OnLoadComplete += View_OnLoadComplete;
            // Loading shows nothing by itself; the page and its close button appear only once
            // View_OnLoadComplete reports success.
            webView.Load("https://docs.example/privacy/yszc.html");
        }
        private void __CloseWeb()
        {
            ToolsManager.Instance.PlayAudio(0);
            // Hides both the page and the container holding the close button, so the next press of
            // the privacy button loads the page again.
            webView.Hide();
            webView.OnLoadComplete -= View_OnLoadComplete;
            closeBtn.transform.parent.gameObject.SetActive(false);
        }

        private void View_OnLoadComplete(UniWebView webView, bool success, string errorMessage)
        {
            Debug.Log(success);
            // On failure the view stays hidden and only the error is logged, so the player can
            // press the privacy button again.
            if (success)
            {
                webView.Show();
                closeBtn.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("Something wrong in webview loading: " + errorMessage);
            }
        }

        protected override void _RemoveAtAll()
        {
            // Pairs with RegisterOneSecond in _OnInit; without it the per-second callback would
            // keep reaching into this panel after removal.
            MainManager.Instance.UnregisterOneSecond(__CheckStatue);
        }
    }
}
