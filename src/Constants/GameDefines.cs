/*
 * Game-wide tuning values for room size, attack item bundle prices, paid ticket and coin packs,
 * stamp enums, difficulty ticket costs and number-ball machine speed. Every member is static, so
 * callers read it straight from the class without creating an instance. The two arrays at the end
 * are plain static fields rather than constants, so code elsewhere can change their contents at
 * runtime.
 */
using UnityEngine;

namespace Constants
{
    public class GameDefines
    {
        public const int ROOM_MAX_MEMBER = 8;

        #region item_price 01
        public const long TORNADO_PRICE_1 = 75;
        public const long ICE_PRICE_1 = 65;
        public const long SPRAY_PRICE_1 = 55;
        public const int ATTACK_ITEM_ADD_AMOUNT_1 = 1;
        #endregion

        #region item_price 02
        /// <summary>
        /// The second tier sells ten items for nine times the single-item price of the first tier:
        /// 75 * 9 = 675, 65 * 9 = 585 and 55 * 9 = 495.
        /// </summary>
        public const long TORNADO_PRICE_2 = 675;
        public const long ICE_PRICE_2 = 585;
        public const long SPRAY_PRICE_2 = 495;
        public const int ATTACK_ITEM_ADD_AMOUNT_2 = 10;
        #endregion

        #region ticket value
        /// <summary>
        /// Each TICKET_VALUE_n pairs with TICKET_ADD_EA_n by its suffix. For example, pack 0 gives
        /// 10 tickets for 0.99 and pack 5 gives 375 for 29.99, so larger packs give more tickets
        /// per unit of value.
        /// </summary>
        public const float TICKET_VALUE_0 = 0.99f;
        public const float TICKET_VALUE_1 = 1.99f;
        public const float TICKET_VALUE_2 = 3.99f;
        public const float TICKET_VALUE_3 = 7.99f;
        public const float TICKET_VALUE_4 = 14.99f;
        public const float TICKET_VALUE_5 = 29.99f;
        public const int TICKET_ADD_EA_0 = 10;
        public const int TICKET_ADD_EA_1 = 21;
        public const int TICKET_ADD_EA_2 = 44;
        public const int TICKET_ADD_EA_3 = 92;
        public const int TICKET_ADD_EA_4 = 180;
        public const int TICKET_ADD_EA_5 = 375;
        #endregion

        #region coin value
        /// <summary>
        /// COIN_VALUE_n pairs with COIN_ADD_EA_n in the same way. For example, 0.99 gives 3000
        /// coins and 99.99 gives 325000.
        /// </summary>
        public const float COIN_VALUE_0 = 0.99f;
        public const float COIN_VALUE_1 = 4.99f;
        public const float COIN_VALUE_2 = 9.99f;
        public const float COIN_VALUE_3 = 19.99f;
        public const float COIN_VALUE_4 = 49.99f;
        public const float COIN_VALUE_5 = 99.99f;
        public const long COIN_ADD_EA_0 = 3000;
        public const long COIN_ADD_EA_1 = 15250;
        public const long COIN_ADD_EA_2 = 31000;
        public const long COIN_ADD_EA_3 = 63000;
        public const long COIN_ADD_EA_4 = 160000;
        public const long COIN_ADD_EA_5 = 325000;
        #endregion

        public const int STAMP_LENGTH = 13;

        public const int DEFAULT_COIN = 300;

        public enum StampType
        {
            WOOD,
            BLACK_WOOD,
            IVORY,
            STONE,
            WAX,
            /// <summary>
            /// COUNT is the last member, so its value equals the number of stamp types before it,
            /// which is 5.
            /// </summary>
            COUNT
        }

        //스탬프
        public enum StampPassiveAbility
        {
            NONE,
            ADD_TICEKT_STORAGE_COUNT,      //티켓충전최대보유량증가
            ADD_ALL_ITEM_COUNT,            //아이템 연속 몇 개 이상 체크시 지급 
            ADD_TORNADO_ITEM_COUNT,        //토네이도 아이템 연속 몇개이상 체크시 지급
            ADD_ICE_ITEM_COUNT,			    //아이스 아이템 연속 몇개이상 체크시 지급
            ADD_SPRAY_ITEM_COUNT,          //스프레이 연속 몇개이상 체크시 지급
        }

        //스탬프
        public enum StampAbility
        {
            NONE,
            DEFENCE,                       //방어
            AUTO_MARKING,                  //싹쓸이
            REWARD_GOLD,                   //보상 골드량증가
            SPRAY_TIME,                    //스프레이 시간 연장
            ICE_TIME,                      //아이스 시간 연장
            START_RANDOM_MARKING,          //게임 시작 . X개 랜덤 표시    
        }

        /// <summary>
        /// The members take the ordinals 0 through 24 in the order they are declared. Reordering
        /// them would change the value of every member after the moved one.
        /// </summary>
        public enum
        FUllBonusItemType
        {
            TK1, TK5, TK10,
            BW1, IB1, ST1,
            WS1, CS1, HS1,
            FS1, GL1, CA1,
            NI1, RK1, KS1,
            TN1, IC1, SP1,
            GD5, GD10, GD20, GD30, GD40, GD50, GD100
        }

        /// <summary>
        /// The array is indexed 0 to 2 in the same easy, normal and hard order as the three
        /// constants below. Because it is a mutable static array, its entries can drift from those
        /// constants if they are changed at runtime.
        /// </summary>
        public static int[] PLAY_LEVEL_TICKET_COST_LIST = { 1, 3, 5 };   //쉬움,보통,어려움 티켓 사용량
        public const int PLAY_EASY_TICKET_COST = 1;
        public const int PLAY_NORMAL_TICKET_COST = 3;
        public const int PLAY_HARD_TICKET_COST = 5;
        public const int BALL_MACHINE_SPEED_UP_POINT = 15;          //숫자볼 머신 가속 기준 볼 갯수
        /// <summary>
        /// The array has three rows of two floats each, so any read must keep the first index in
        /// 0..2 and the second in 0..1.
        /// </summary>
        public static float[,] BALL_MACHINE_SPEED_VALUE = { { 6, 4.5f }, { 4, 3 }, { 3, 3 } };
    }
}
