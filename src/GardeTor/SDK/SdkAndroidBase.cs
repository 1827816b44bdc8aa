/*
 * Bridges the game's SDK calls to a Java singleton on Android. Each request method logs and then
 * calls a Java method by name through Invoke. Each On handler parses the Java reply text with
 * SdkResult and updates login state, callbacks or analytics. Login and Logout store the caller's
 * callback in OnLogined or OnLogouted, for the matching handler to call later. Pay keeps the
 * payment info and request ID so OnPay can report the purchase to analytics, and the query methods
 * return Java values directly.
 */
using System;
using UnityEngine;

namespace GardeTor.SDK
{
    public class SdkAndroidBase : SdkBase
    {
        /// <summary>
        /// The field is static, so every instance shares one Java object; GetJavaIns fills it from
        /// the Java class's static getInstance on the first call.
        /// </summary>
        protected static AndroidJavaObject JIns = null;

        private static string _lastRequestID;
        private SdkPayInfo _cachePayInfo;
        private string _deviceID;

        protected virtual AndroidJavaObject GetJavaIns()
        {
            if (JIns != null)
            {
                return JIns;
            }
            var jClass = new AndroidJavaClass("com.gardetor.SDKManager");
            JIns = jClass.CallStatic<AndroidJavaObject>("getInstance");
            return JIns;
        }

        protected void Invoke(string methodName)
        {
            GetJavaIns().Call(methodName);
        }

        protected T Invoke<T>(string methodName)
        {
            return GetJavaIns().Call<T>(methodName);
        }


        /// <summary>
        /// The arguments go to Java as passed, so their C# types select the Java overload, for
        /// example login(int, String) or login(String).
        /// </summary>
        protected void Invoke(string methodName, params object[] args)
        {
            GetJavaIns().Call(methodName, args);
        }

        protected T Invoke<T>(string methodName, params object[] args)
        {
            return GetJavaIns().Call<T>(methodName, args);
        }

        public override void Init(Action<bool> onDone)
        {
            // Only logs after the base call; no Java call is made here.
            base.Init(onDone);
            SdkManager.Log("init");
        }
        public override void CheckUpdate()
        {
            SdkManager.Log("checkUpdate");
            Invoke("checkUpdate");
        }

        public override void OnCheckUpdate(string result)
        {
            // Update-check replies are only logged, and no state changes.
            var sdkResult = new SdkResult(result);
            SdkManager.Log("checkUpdate " + (sdkResult.IsSuccess ? "Success" : "Fail! " + sdkResult.Reason));
        }

        /// <summary>
        /// Channel login goes through the one-argument Java login. Other types send the type's
        /// integer value together with the account.
        /// </summary>
        public override void Login(SdkLoginType type, string account, Action<bool> onDone = null)
        {
            switch (type)
            {
                case SdkLoginType.Channel:
                    Login(account, onDone);
                    break;

                default:
                    SdkManager.Log("Login Type : " + type + "\t" + account);
                        // The callback is stored before the Java call, so a reply that reaches
                        // OnLogin finds it.
                        OnLogined = onDone;
                        // Java receives the enum's integer value, so reordering SdkLoginType
                        // members changes the login type that is sent.
                        Invoke("login", (int)type, account);
                    break;
            }
        }
        public override void Login(string account, Action<bool> onDone = null)
        {
            SdkManager.Log("Login Normal : " + account);
            OnLogined = onDone;
            Invoke("login", account);
        }
        /// <summary>
        /// A success with an empty playerID is only logged. A failure clears the session as a
        /// logout does and reports false to the login's caller.
        /// </summary>
        public override void OnLogin(string result)
        {
            SdkResult userResult = new SdkResult(result);
            if (userResult.IsSuccess)
            {
                string playerID = userResult["playerID"];
                if (string.IsNullOrEmpty(playerID))
                {
                    // No state changes here and the stored callback is not called, so this path
                    // gives the caller no answer.
                    SdkManager.Log("Login SDK Fail ! plsyrtID is null !");
                }
                else
                {
                    SdkManager.Log("Login SDK Success "+playerID);
                    // LandingUser runs as a coroutine with the player ID; this method does not
                    // call OnLogined on success.
                    StartCoroutine(LandingUser(playerID));
                }
            }
            else
            {
                SdkManager.Log("Login SDK Fail! " + userResult.Reason);
                IsLogIn = false;
                UserID = null;
                HideFloatWindow();
                if (OnLogined != null)
                    OnLogined(false);
            }
        }

        public override void Logout(Action<bool> onDone)
        {
            SdkManager.Log("Logout");
            OnLogouted = onDone;
            Invoke("logout");
        }

        public override void OnLogout(string result)
        {
            SdkResult sdkResult = new SdkResult(result);
            if (sdkResult.IsSuccess)
            {
                SdkManager.Log("Logout success !");
                IsLogIn = false;
                UserID = null;
                HideFloatWindow();
            }
            else
            {
                SdkManager.Log("Logout fail ! " + sdkResult.Reason);
            }
            // The callback gets the success flag on both paths and stays stored afterward.
            if (OnLogouted != null)
                OnLogouted(sdkResult.IsSuccess);
        }

        public override void SwitchAccount(string account)
        {
            SdkManager.Log("SwitchAccount "+account);
            // Calls the same Java login as Login but stores no callback, so OnLogined keeps
            // whatever the last Login set.
            Invoke("login", account);
        }

        public override void OnSwitchAccount(string data)
        {
            var sdkResult = new SdkResult(data);
            SdkManager.Log("SwitchAccount " + (sdkResult.IsSuccess ? "Success" : "Fail! " + sdkResult.Reason));
            if (sdkResult.IsSuccess)
            {
                // Passes OnLogout the text of a success result, which clears the session and calls
                // OnLogouted with true. It then starts a fresh login with an empty account and no
                // callback.
                OnLogout(SdkResult.Success.ToString());
                Login(string.Empty, null);
            }
        }

        public override void ShowFloatWindow()
        {
            SdkManager.Log("ShowFloatWindow ");
            Invoke("showFloatWindow");
        }

        public override void HideFloatWindow()
        {
            SdkManager.Log("HideFloatWindow ");
            Invoke("hideFloatWindow");
        }

        /// <summary>
        /// Empty, so nothing is sent to Java.
        /// </summary>
        public override void PushPlayerInfo()
        {

        }
        public override void OnPushPlayerInfo(string result)
        {
            SdkResult sdkResult = new SdkResult(result);
            SdkManager.Log("PushPlayerInfo " + (sdkResult.IsSuccess ? "Success" : "Fail! " + sdkResult.Reason));
        }

        public override void Pay(SdkPayInfo info)
        {
            SdkManager.Log("pay "+info);
            // The info is kept for OnPay's reward figures, and a second Pay before the reply
            // replaces it.
            _cachePayInfo = info;
            Invoke("pay", info.ToString());

            _lastRequestID = info.RequestID;
            GardeTor.Analysis.AnalysisManager.Instance.Pay(info);
        }

        public override void OnPay(string result)
        {
            SdkResult sdkResult = new SdkResult(result);
            if (sdkResult.IsSuccess)
            {
                StartCoroutine(queryPayResult());
                // Success is reported against the request ID from the latest Pay.
                GardeTor.Analysis.AnalysisManager.Instance.PaySuccess(_lastRequestID);
                if (_cachePayInfo != null)
                {
                    var reward = _cachePayInfo.Reward;


                    if (reward > 0)
                    {
                        GardeTor.Analysis.AnalysisManager.Instance.Reward(reward, "Recharge Reward");
                    }

                    // Coins are ten per unit of Amount plus the bonus: Amount 6 with Reward 2
                    // reports 62 to the Reward_Coin event.
                    var rewardCoin = _cachePayInfo.Amount * 10 + reward;
                    GardeTor.Analysis.AnalysisManager.Instance.Event("Reward_Coin", "Amount", rewardCoin);
                }
            }
            // Failures are only logged, and the cached info is not cleared on either path.
            SdkManager.Log("OnPay " + (sdkResult.IsSuccess ? "Success" : "Fail! " + sdkResult.Reason));
        }
        System.Collections.IEnumerator queryPayResult()
        {
            yield return null;
        }

        #region query

        public override string GetUserID()
        {
            // The query methods call Java on every use, so a Java method with that name and return
            // type must exist.
            return Invoke<string>("getUserID");
        }

        public override bool IsSupport(string method)
        {
            return Invoke<bool>("isSupport", method);
        }

        public override string GetVersionCode()
        {
            return Invoke<string>("getVersionCode");
        }

        public override int GetNetworkID()
        {
            return Invoke<int>("getNetworkID");
        }

        /// <summary>
        /// The device ID is asked of Java once and kept, so later calls skip Java.
        /// </summary>
        public override string GetDeviceID()
        {
            if (string.IsNullOrEmpty(_deviceID))
            {
                _deviceID = Invoke<string>("getDeviceID");
            }

            return _deviceID;
        }

        public override int GetChannelID()
        {
            return Invoke<int>("getChannelID");
        }

        public override string GetChannelName()
        {
            return Invoke<string>("getChannelName");
        }

        public override int GetProvinceId()
        {
            return Invoke<int>("getProvinceId");
        }

        public override int GetCityId()
        {
            return Invoke<int>("getCityId");
        }

        #endregion

        public override void MoreGame()
        {
            Invoke("moreGame");
        }

        public override void ExitGame()
        {
            Invoke("exitGame");
        }

        public override void OnExitGame(string result)
        {
            SdkResult sdkResult = new SdkResult(result);
            SdkManager.Log("ExitGame " + (sdkResult.IsSuccess ? "Success" : "Fail! " + sdkResult.Reason));
            if (sdkResult.IsSuccess)
            {
                // Quits only on success; a failed reply leaves the game running.
                Application.Quit();
            }
        }
    }
}
