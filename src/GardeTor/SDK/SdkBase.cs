/*
 * Provides the default SDK behaviour that platform classes inherit, where no channel answers. Init
 * reports success at once. Login stores its callback and starts a coroutine that, on the next
 * frame, marks the player logged in, records the login time in SdkGlobal and then invokes that
 * callback; Logout clears the same state synchronously. SwitchAccount chains Logout and Login
 * while keeping the earlier login callback. The On* methods are empty hooks, SdkEditorBase
 * silences ExitGame, and SdkGlobal holds static values shared across the SDK.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GardeTor.SDK
{
    /// <summary>
    /// The SDK layer each platform implements: login, logout, pay, exit and the queries. The
    /// members here behave as in the editor: there is no channel, so a login lands at once as
    /// the account given, and a pay gets no answer, so it stays unpaid.
    /// </summary>
    public class SdkBase : MonoBehaviour
    {
        /// <summary>
        /// These change only in Logout and LandingUser, so IsLogIn is still false between a Login
        /// call and the following frame.
        /// </summary>
        public bool IsLogIn { get; protected set; }
        public string UserID { get; protected set; }

        /// <summary>
        /// Each Login overwrites OnLogined, and SwitchAccount reads it back so a new login reports
        /// to the previous caller.
        /// </summary>
        protected Action<bool> OnLogined;
        protected Action<bool> OnLogouted;

        public virtual void Init(Action<bool> onDone)
        {
            SdkManager.Log("Init " + GetType().Name);
            if (onDone != null)
            {
                onDone(true);
            }
        }

        public virtual void CheckUpdate()
        {
        }

        public virtual void OnCheckUpdate(string result)
        {
        }

        /// <summary>
        /// The login type is ignored here; only the account is passed on.
        /// </summary>
        public virtual void Login(SdkLoginType type, string account, Action<bool> onDone = null)
        {
            Login(account, onDone);
        }

        public virtual void Login(string account, Action<bool> onDone = null)
        {
            OnLogined = onDone;
            // A null or empty account lands as "Guest". StartCoroutine needs this component's
            // GameObject to be active, or the landing never runs.
            StartCoroutine(LandingUser(string.IsNullOrEmpty(account) ? "Guest" : account));
        }

        public virtual void OnLogin(string result)
        {
        }

        public virtual void Logout(Action<bool> onDone)
        {
            OnLogouted = onDone;
            // State is cleared and onDone is called before Logout returns, unlike Login.
            IsLogIn = false;
            UserID = null;
            SdkManager.Log("Logout");
            if (onDone != null)
            {
                onDone(true);
            }
        }

        public virtual void OnLogout(string result)
        {
        }

        public virtual void SwitchAccount(string account)
        {
            // Logout with null clears state without a callback. Login then reuses OnLogined, so if
            // nothing logged in before, nobody is told of the new account.
            Logout(null);
            Login(account, OnLogined);
        }

        public virtual void OnSwitchAccount(string data)
        {
        }

        public virtual void ShowFloatWindow()
        {
        }

        public virtual void HideFloatWindow()
        {
        }

        public virtual void PushPlayerInfo()
        {
        }

        public virtual void OnPushPlayerInfo(string result)
        {
        }

        public virtual void Pay(SdkPayInfo info)
        {
            SdkManager.Log("pay " + info + ": no store here, the order stays unpaid");
        }

        public virtual void OnPay(string result)
        {
        }

        public virtual string GetUserID()
        {
            return UserID;
        }

        /// <summary>
        /// Every method name is reported as unsupported.
        /// </summary>
        public virtual bool IsSupport(string method)
        {
            return false;
        }

        public virtual string GetVersionCode()
        {
            return "0";
        }

        public virtual int GetNetworkID()
        {
            return 0;
        }

        public virtual string GetDeviceID()
        {
            return string.Empty;
        }

        public virtual int GetChannelID()
        {
            return 0;
        }

        public virtual string GetChannelName()
        {
            return string.Empty;
        }

        public virtual int GetProvinceId()
        {
            return 0;
        }

        public virtual int GetCityId()
        {
            return 0;
        }

        public virtual void MoreGame()
        {
        }

        public virtual void ExitGame()
        {
            // Unity ignores Application.Quit in the editor; SdkEditorBase overrides this method
            // with an empty body.
            Application.Quit();
        }

        public virtual void OnExitGame(string result)
        {
        }

        /// <summary>
        /// Logs the player in as playerID on the next frame and reports it to the login's caller.
        /// </summary>
        protected IEnumerator LandingUser(string playerID)
        {
            // Waiting one frame means the callback runs after Login has returned, not inside it.
            yield return null;
            IsLogIn = true;
            UserID = playerID;
            // Unix seconds in UTC; PlayerLoginTime keeps its initial -1 until the first landing.
            SdkGlobal.PlayerLoginTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            SdkManager.Log("Landing " + playerID);
            if (OnLogined != null)
            {
                OnLogined(true);
            }
        }
    }

    public class SdkEditorBase : SdkBase
    {
        public override void ExitGame()
        {
        }
    }

    public class SdkIosBase : SdkBase
    {
    }

    public class SdkGlobal
    {
        public static string TalkingDataID = "YOUR_TALKINGDATA_APP_ID";
        public static int ChannelTencent = 7;
        public static int ChannelAli = 6;
        public static int ChannelGoogle = 8;

        /// <summary>
        /// -1 marks a value that has not yet been set.
        /// </summary>
        public static long PlayerLoginTime = -1;
        public static long PlayerCreateTime = -1;
        public static int PlayerLevel = -1;
    }
}
