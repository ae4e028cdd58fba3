/*
 * Store product identifiers for the ticket and coin packs. Ticket ids are compile-time constants,
 * while coin ids are static properties that return fixed strings.
 */
using UnityEngine;

namespace Constants
{
    public class StoreInfo
    {
        public const string LiCENSE = "YOUR_GOOGLE_PLAY_LICENSE_KEY";


        public const string TICKET_0 = "ticket_0";
        public const string TICKET_1 = "ticket_1";
        public const string TICKET_2 = "ticket_2";
        public const string TICKET_3 = "ticket_3";
        public const string TICKET_4 = "ticket_4";
        public const string TICKET_5 = "ticket_5";

        /// <summary>
        /// These are properties rather than const fields, so they cannot be used where C# needs a
        /// constant, such as case labels or attribute arguments.
        /// </summary>
        public static string COIN_0 { get { return "coin_0"; } }
        public static string COIN_1 { get { return "coin_1"; } }
        public static string COIN_2 { get { return "coin_2"; } }
        public static string COIN_3 { get { return "coin_3"; } }
        public static string COIN_4 { get { return "coin_4"; } }
        public static string COIN_5 { get { return "coin_5"; } }
    }
}
