/*
 * Keeps the key strings and score endpoint for an external score service; status 200 counts as
 * success.
 */
using UnityEngine;

namespace Constants
{
    public class GameParty
    {
        public const string APP_KEY = "YOUR_APP_KEY";
        public const string SECRFET_KEY = "YOUR_SECRET_KEY";
		public const string URL = "http://gameparty.me/api/score";
		public const int RESULT_SUCCESS = 200;
	}
}
