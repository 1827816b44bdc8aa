using UnityEngine;

namespace GardeTor.SDK
{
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
        /// -1 marks login time, creation time and level as not yet set.
        /// </summary>
        public static long PlayerLoginTime = -1;
        public static long PlayerCreateTime = -1;
        public static int PlayerLevel = -1;
    }
}
