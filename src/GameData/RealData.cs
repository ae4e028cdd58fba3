using System;
using UnityEngine;

namespace GameData
{
    // Server와 시간을 동기화 하기 위한 클래스
    // 시간을 서버와 동기화하지 않으면 클라이언트 기기에 따라 시간이 다르기 때문에
    // 시간에 의존도가 높은 게임에서는 서버의 시간을 사용해주어야 한다
    internal static class RealData
    {
        private static DateTime UtcDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static double StartServerTime = 0;
        public static float StartRealTime = 0;

        // 게임 시간
        public static double ServerTime
        {
            // Server clock advanced by the local seconds elapsed since the sync point.
            // StartServerTime and StartRealTime must be set together, or the difference is
            // meaningless.
            get { return StartServerTime + (RealTimer.Instance.RealTime - StartRealTime); }
        }

        public static DateTime GetDateTime(double serverTime)
        {
            // Input is Unix seconds in UTC; the result is in the device's local time zone.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(serverTime).ToLocalTime();
        }
    }
}
