/*
 * Holds sound resource paths as public static strings, grouped by the numeric prefix in each path:
 * 01 for background music, 02 for common effects, 03 for lobby, 04 for play and 05 for bingo. The
 * class has no methods and keeps no other state. The fields are static but neither const nor
 * readonly, so any code can reassign one at run time, and every later reader then sees the new
 * path.
 */
using UnityEngine;

public class SoundData
{
    //BGM         
    public static string BGM_GAME_FIRST = "Sounds/01_bgm_game_first";
    public static string BGM_GAME_SECOND = "Sounds/01_bgm_game_second";
    public static string BGM_LOBBY = "Sounds/01_bgm_lobby";

    //FX_COMMON
    public static string FX_COMMON_CHECK = "Sounds/02_fx_common_check";
    /// <summary>
    /// The three click fields map to numbered assets click_0, click_1 and click_2. Only the field
    /// name tells which click belongs to which use, so keep that pairing when adding or renaming
    /// one.
    /// </summary>
    public static string FX_COMMON_DEFAULT_CLICK = "Sounds/02_fx_common_click_0";
    public static string FX_COMMON_MESSAGE_CLICK = "Sounds/02_fx_common_click_1";
    public static string FX_COMMON_STORE_CLICK = "Sounds/02_fx_common_click_2";

    //FX_LOBBY
    public static string FX_LOBBY_GOTCHA_COIN_0 = "Sounds/03_fx_lobby_gotcha_coin_0";
    /// <summary>
    /// Coin_0 and coin_1 are two separate clips. The same numbered pairing appears again for the
    /// bingo fail and bingo success coin sounds.
    /// </summary>
    public static string FX_LOBBY_GOTCHA_COIN_1 = "Sounds/03_fx_lobby_gotcha_coin_1";
    public static string FX_LOBBY_GOTCHA_EXIT = "Sounds/03_fx_lobby_gotcha_exit";
    public static string FX_LOBBY_GOTCHA_MIX = "Sounds/03_fx_lobby_gotcha_mix";
    public static string FX_LOBBY_GOTCHA_REWARD = "Sounds/03_fx_lobby_gotcha_reward";

    public static string FX_LOBBY_JOINROOM = "Sounds/03_fx_lobby_joinroom";
    public static string FX_LOBBY_REWARDPOPUP = "Sounds/03_fx_lobby_rewardpopup";

    public static string FX_LOBBY_STORE_PAY = "Sounds/03_fx_lobby_store_pay";
    public static string FX_LOBBY_TICKET_SELECTED = "Sounds/03_fx_lobby_ticket_selected";

    //FX_PLAY_ATTACK
    public static string FX_PLAY_ATTACK_DAMAGE = "Sounds/04_fx_play_attack_damage";
    public static string FX_PLAY_ATTACK_ICE = "Sounds/04_fx_play_attack_ice";        
    public static string FX_PLAY_ATTACK_SELECT = "Sounds/04_fx_play_attack_select";
    public static string FX_PLAY_ATTACK_SHIELD = "Sounds/04_fx_play_attack_shield";
    public static string FX_PLAY_ATTACK_SPRAY = "Sounds/04_fx_play_attack_spray";
    public static string FX_PLAY_ATTACK_TIMEOUT = "Sounds/04_fx_play_attack_timeout";        
    public static string FX_PLAY_ATTACK_TORNADO = "Sounds/04_fx_play_attack_tornado";

    //FX_PLAY_PLAYITEM
    public static string FX_PLAY_PLAYITEM_APPLY = "Sounds/04_fx_play_playitem_apply";
    public static string FX_PLAY_PLAYITEM_GET = "Sounds/04_fx_play_playitem_get";
    public static string FX_PLAY_PLAYITEM_READY = "Sounds/04_fx_play_playitem_ready";
        
    /// <summary>
    /// The stamp sounds use the 04 play prefix, so they belong with the play group even though no
    /// section comment heads them.
    /// </summary>
    public static string FX_PLAY_STAMP_SEAL = "Sounds/04_fx_play_stamp_seal";
    public static string FX_PLAY_STAMP_UNSEAL = "Sounds/04_fx_play_stamp_unseal";
   
    /////////////////////////////////Bingo사운드///////////////////////////////////////////
    //FX_BINGO_COIN_COUNT
    public static string FX_BINGO_COIN_COUNT = "Sounds/05_fx_bingo_coin_count";

    //FX_BINGO_FAIL_
    public static string FX_BINGO_FAIL = "Sounds/05_fx_bingo_fail";
    /// <summary>
    /// Every fail-related path shares the 05_fx_bingo_fail stem, matching the success group below.
    /// </summary>
    public static string FX_BINGO_FAIL_CLICK = "Sounds/05_fx_bingo_fail_click";
    public static string FX_BINGO_FAIL_COIN_0  = "Sounds/05_fx_bingo_fail_coin_0";
    public static string FX_BINGO_FAIL_COIN_1  = "Sounds/05_fx_bingo_fail_coin_1";
    public static string FX_BINGO_FAIL_JEER  = "Sounds/05_fx_bingo_fail_jeer";
    public static string FX_BINGO_FAIL_POPUP  = "Sounds/05_fx_bingo_fail_popup";

    //FX_BINGO_SUCCESS_
    public static string FX_BINGO_SUCCESS = "Sounds/05_fx_bingo_success";
    public static string FX_BINGO_SUCCESS_BINGOCOUNT = "Sounds/05_fx_bingo_success_bingocount";
    /// <summary>
    /// The count effect is its own path, distinct from the plain count clip above.
    /// </summary>
    public static string FX_BINGO_SUCCESS_BINGOCOUNT_EFFECT = "Sounds/05_fx_bingo_success_bingocount_effect";
    public static string FX_BINGO_SUCCESS_CARDSPIN = "Sounds/05_fx_bingo_success_cardspin";
    public static string FX_BINGO_SUCCESS_CHEER = "Sounds/05_fx_bingo_success_cheer";
    public static string FX_BINGO_SUCCESS_COIN_0 = "Sounds/05_fx_bingo_success_coin_0";
    public static string FX_BINGO_SUCCESS_COIN_1 = "Sounds/05_fx_bingo_success_coin_1";
    public static string FX_BINGO_SUCCESS_FIREWORK = "Sounds/05_fx_bingo_success_firework";
    public static string FX_BINGO_SUCCESS_POPUP = "Sounds/05_fx_bingo_success_popup";
    /// <summary>
    /// This is the last bingo entry. A new bingo sound should keep the 05_fx_bingo prefix so it
    /// sorts with this group.
    /// </summary>
    public static string FX_BINGO_SUCCESS_RANKUP = "Sounds/05_fx_bingo_success_rankup";    
}
