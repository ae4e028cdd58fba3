/*
 * Holds the game's user-facing text as public static string fields with built-in defaults, and
 * lets one call to Setting overwrite those defaults from an XML text table. Setting walks the root
 * element's children, matches each child's tag to a field of this class by reflection, and stores
 * the text found under the sub-element named by its argument. After that pass it rebuilds a
 * reward-unit dictionary and four indexed lists from the freshly written fields. Until Setting
 * runs, those collections are empty while the plain fields still hold their defaults.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Xml;
using System.Reflection;

/// <summary>
/// Every member is static and publicly writable. A field that no table element names keeps the
/// literal assigned here, so these values are what callers see when the table is silent or not yet
/// loaded.
/// </summary>
public class StringTable
{
    // 로딩메시지
    public static string STATE_LOAD_GAMEDATA_LOADING = "ゲーム初期データをロード中です";
    public static string STATE_LOAD_GAMEDATA_LOADING2 = "ゲーム必須を構成中です";
    public static string STATE_LOGIN_FACEBOOK = "facebookデータをロード中です";
    public static string STATE_LOAD_FACEBOOK_DATA = "facebookデータをロード中です";
    public static string STATE_LOGIN_SERVER = "ゲームサーバーに接続中です";
    public static string STATE_LOAD_SERVER_DATA = "ゲームサーバーのデータをロード中です";
    public static string STATE_LOAD_FINISH = "BINGO!";

    // 튜토리얼 문구
    public static string TUTORIAL_STEP_0_0_MESSAGE = "チュートリアルを開始します。";
    public static string TUTORIAL_STEP_0_1_MESSAGE = "ガイドに従って最後までチュートリアルを\n行った方には豪華なプレゼントを差し上げます。";
    public static string TUTORIAL_STEP_1_0_MESSAGE = "ゲームをスタートするためには最初に\n「ゲーム準備」ボタンを押します。";
    public static string TUTORIAL_STEP_2_0_MESSAGE = "ルームレベルを決定します。";
    public static string TUTORIAL_STEP_2_1_MESSAGE = "ルームレベルは、ゲームスピードに\nより区分されており、上のレベルの\nルームに行けば行くほどゲームス\nピードと報酬が高くなります。";
    public static string TUTORIAL_STEP_3_0_MESSAGE = "カードの枚数を決定します";
    public static string TUTORIAL_STEP_3_1_MESSAGE = "1枚あるいは2枚のカードを選択することができ、\nルームレベルのカード枚数により必要な\nチケット数を確認して選択します。";
    public static string TUTORIAL_STEP_4_0_MESSAGE = "ルームレベルとカード枚数を決定したら\n「ゲームルーム入場」ボタンを押して、\nゲームルームに移動します。";
    public static string TUTORIAL_STEP_5_0_MESSAGE_0 = "一緒に参加するメンバーを検索中です、\n少々お待ちください。";
    public static string TUTORIAL_STEP_5_0_MESSAGE_1 = "一緒にゲームをする参加者8名が\n全員入場するまで、しばらく待ちます。";
    public static string TUTORIAL_STEP_5_0_MESSAGE_2 = "参加者が全員入場したらすぐ\nゲームを開始します。";
    public static string TUTORIAL_STEP_6_0_MESSAGE = "では、これからゲームの\n進め方を説明します。";
    public static string TUTORIAL_STEP_6_1_MESSAGE = "説明の便宜上、3つの数字がマーキング\n さ れている状況で開始します。";
    public static string TUTORIAL_STEP_7_0_MESSAGE = "数字ボールが円の中に現れ、\n自分のカードに同じ数字がある\n場合はマーキングします。";
    public static string TUTORIAL_STEP_7_1_MESSAGE = "数字と一緒に表示されたアルファベット\n列から捜すともっと見つけやすいです。";
    public static string TUTORIAL_STEP_8_0_MESSAGE = "自分のカードに数字をマーキングするたびに、\nプレイタイム・ゲージがどんどん満たさ\nれていきます。満タンになったゲージを押すと、\nゲージのアイテムがカード上に落ちてきます。";
    public static string TUTORIAL_STEP_9_0_MESSAGE = "数字間にあるアイテムは、\n該当する数字がマーキング\nされると獲得できます。";
    public static string TUTORIAL_STEP_10_0_MESSAGE = "獲得した攻撃アイテムを利用して、\n相手を攻撃する方法を説明します。";
    public static string TUTORIAL_STEP_11_0_MESSAGE = "獲得した攻撃アイテムは\n「トルネード」アイテムで、\n相手のカード上の数字の並びを\nぐちゃぐちゃにして再配列します。";
    public static string TUTORIAL_STEP_11_1_MESSAGE = "他のアイテムの機能はショップで確認してください。";
    public static string TUTORIAL_STEP_12_0_MESSAGE = "相手のカード状況を良く見て、\n可能性が一番高そうな相手を\nさがして攻撃します。";
    public static string TUTORIAL_STEP_13_0_MESSAGE = "相手のカード状況を良く見て、\n可能性が一番高そうな相手を\nさがして攻撃します。";
    public static string TUTORIAL_STEP_14_0_MESSAGE = "最後にビンゴを完成させる\n方法を説明します";
    public static string TUTORIAL_STEP_15_0_MESSAGE = "ビンゴを完成するためには、\nタテ、ヨコ、ナナメで5つの\n連続した数字がマーキング\nされた場合や、４つの隅の数字が\nマーキングされるとビンゴが完成します。";
    public static string TUTORIAL_STEP_16_0_MESSAGE = "ナナメでビンゴを完成できる\n数字ボールが出てきました、\nマーキングしてビンゴを完成さ\nせましょう。";
    public static string TUTORIAL_STEP_17_0_MESSAGE = "ビンゴが完成しても、\n相手より早くカード下の\nビンゴボタンを押さなければ\n勝利できません。";
    public static string TUTORIAL_STEP_18_0_MESSAGE = "お疲れ様でした、\nチュートリアルを終了します。";
    public static string TUTORIAL_STEP_18_1_MESSAGE = "確認ボタンを押すと、獲得した報酬コインと\n攻撃アイテムを１個ずつプレゼントします。";

    // 실시간 팝업창 문구 리스트
    public static string GAMEROOM_SEARCHING_WORDS = "参加者を検索中です…";
    /// <summary>
    /// Strings with a {0} slot follow .NET composite format syntax, so string.Format with one
    /// argument fills it; e.g. formatting this template with 5 places 5 where {0} stands.
    /// </summary>
    public static string GAMEROOM_WAITING_WORDS = "現在{0}名が参加しています";
    public static string GAMEROOM_JOINED_WORDS = "ゲームルームに入場しました";

    // 카카오 초대 보내기 메시지 리스트
    public static string KAKAO_TICKET_TALK_MESSAGE = "ビンゴするにはチケットが必要! {0}さんがあなたにチケットをプレゼントします";
    public static string KAKAO_INVITE_TALK_MESSAGE = "{0}さんが「みんなのビンゴ」へあなたを招待しています";

    /// <summary>
    /// Each of these four unit templates takes one number in its {0} slot; nothing in this class
    /// combines them into a full duration.
    /// </summary>
    public static string GAMEMESSAGE_REMAIN_DAY = "{0}日";
    public static string GAMEMESSAGE_REMAIN_TIME = "{0}時間";
    public static string GAMEMESSAGE_REMAIN_MINUTE = "{0}分";
    public static string GAMEMESSAGE_REMAIN_SECOND = "{0}秒";

    // 실시간 팝업창 문구 리스트
    public static string PLAY_RESULT_SUCCESS_COUPON_Y = "「イベント商品クーポン」獲得";
    public static string PLAY_RESULT_SUCCESS_COUPON_N = "「イベント商品クーポン」\nを獲得できませんでした";
    public static string PLAY_RESULT_FAIL_COUPON = "「イベント商品クーポン」\nはビンゴ成功時に獲得できます";

    // 로비 문구 리스트 (왠만하면 \n이나 글로벌 규칙만 적용되도록 강제)
    public static string LOBBYROOM_FACEBOOK_DESCRIPTION = "ログインすると友達ランキングと、\nゲーム中イベントアイテムを獲得できます。";
    public static string LOBBYROOM_TITLE_MESSAGE = "ルームに入場しました。";
    public static string LOBBYROOM_DESCRIPTION_MESSAGE = "一緒にプレイする参加者を検索中です。しばらくお待ちください。";
    public static string LOBBYROOM_NOTICE_MESSAGE = "不安定な通信状況でゲームが中断してしまった場合、\n利用中のチケットは復旧できません。";

    public static string LOBBY_ATTENDANCE_DESCRIPTION_0 = "毎日出席してプレゼントをGETしよう！";
    public static string LOBBY_ATTENDANCE_DESCRIPTION_1 = "25日を過ぎると出席が初期化されます";
    public static string LOBBY_OPTION_GAMESETTING_WORD = "ゲーム設定";
    public static string LOBBY_OPTION_GAMEINFO_WORD = "ゲーム情報";
    public static string LOBBY_OPTION_MYINFO_WORD = "プロフィール";
    public static string LOBBY_OPTION_PUSHALARM_WORD = "プッシュ通知";
    public static string LOBBY_OPTION_MUSIC_WORD = "音楽";
    public static string LOBBY_OPTION_SOUND_WORD = "効果音";

    // 로비 스토어 문구 리스트
    public static string LOBBY_STORE_STAMP_SKILL_WORD = "報酬";
    public static string LOBBY_STORE_STAMP_REWARD_WORD = "報酬";
    public static string LOBBY_STORE_STAMP_DEFAULT_WORD = "基本提供";
    public static string LOBBY_STORE_STAMP_AMOUNT_UNIT = "枚";
    public static string LOBBY_STORE_CURRENCY = "$";
    public static string LOBBY_STORE_ITEM_SPRAY_DESCRIPTION = "スプレーで数字を隠します。\nマーキングとアイテムは利用できます。";
    public static string LOBBY_STORE_ITEM_ICE_DESCRIPTION = "相手をカチンコチンに凍らせて、身動きが\nとれないようにします。アイテムは利用できます。";
    public static string LOBBY_STORE_ITEM_TORNADO_DESCRIPTION = "カードの中のすべての数字の位置を\n変えてしまいます。ただし、それによって\nビンゴが完成する場合もあります。";
    public static string LOBBY_STORE_ITEM_AVAILABLE = "Available {0}";
    public static string LOBBY_STORE_TICKET_DESCRIPTION = "ゲームを楽しむためにはチケットが必要です";
    public static string LOBBY_STORE_COIN_DESCRIPTION = "いろんなアイテムを購入できるみんなのビンゴ専用貨幣です。";
    public static string LOBBY_STORE_STAMP_ACTIVE_DESCRIPTION = "「機能性スタンプ」は制限回数内で利用できます";
    public static string LOBBY_STORE_STAMP_PASSIVE_DESCRIPTION = "「コレクション・スタンプ」は永久に利用できます";
    public static string LOBBY_STORE_ITEM_DESCRIPTION = "アイテムを適切に利用するとビンゴを完成する確率が高まります";

    // 로비 이벤트 문구 리스트
    public static string LOBBY_EVENT_DESCRIPTION = "ゲーム中“プレイアイテム”から提供される[イベント。クーポン]5枚を集めよう！\nイベント期間中に各商品別のクーポン5枚を全部集めると、該当商品が当たります。";
    public static string LOBBY_EVENT_REMAINING_WORD_0 = "残り期間";
    public static string LOBBY_EVENT_REMAINING_WORD_1 = "日";

    // 로비 메뉴 문구 리스트
    public static string FRIENDLIST_SECTION_RANK = "「みんなのビンゴ」を一緒に楽しんでいるお友達です\nチケットのレゼントやあなたの順位を確認できます。";
    public static string FRIENDLIST_SECTION_INVITE = "facebookの友達を招待できます。\n招待した場合はチケットをプレゼントします。";

    /// <summary>
    /// These menu labels have no format slots, so they can be shown without formatting.
    /// </summary>
    public static string LOBBY_MENU_LOBBYROOM = "ロビー";
    public static string LOBBY_MENU_MESSAGE = "メッセージ";
    public static string LOBBY_MENU_STORE = "ショップ";
    public static string LOBBY_MENU_OPTION = "環境設定";
    public static string LOBBY_CANT_EXIT = "현재 os에서는 앱을 종료할 수 없습니다.";

    public static string PROVISION_TITLE_0 = "ゲームサービス利用規約";
    public static string PROVISION_TITLE_1 = "個人情報収集および利用に関する同意";
    public static string PROVISION_AGREE = "同意";

    // 시스템 문구 리스트
    public static string MESSAGEBOX_TICKET_REWARD_MESSAGE = "{0}さんがチケットを送りました";
    public static string MESSAGEBOX_INVITE_REWARD_MESSAGE = "友達招待の報酬が支給されました";
    public static string MESSAGEBOX_FREECHARGE_REWARD_POPUP_MESSAGE = "";
    public static string MESSAGEBOX_FREECHARGE_REWARD_MESSAGE = "無料でコインGETの報酬が支給されました";
    public static string MESSAGEBOX_ATTENDANCE_REWARD_MESSAGE = "出席{0}日のプレゼントが支給されました";
    public static string MESSAGEBOX_SPOTEVENT_REWARD_MESSAGE = "接続報酬が支給されました";
    public static string MESSAGEBOX_REVIEW_CHANCE_REWARD_MESSAGE = "レビューイベント報酬が支給されました";

    public static string SERVER_TIME_OUT = "サーバータイムアウトになりました。\n再接続します";
    public static string SERVER_NULL_ERROR = "通信エラーが発生しました。\n再接続します";
    public static string SERVER_AUTHINIT_ERROR = "サーバー認証失敗。\nアプリを終了します";
    public static string SERVER_EVENT_CHANGED_MESSAGE = "新規イベントが追加されました。\nアプリを再起動してください";
    public static string UNKNOWN_ERROR = "サーバーアクセスエラー";
    public static string UNKNOWN_ERROR_PARAM_MESSAGE = "不明なエラー{0}";
    public static string EXIT_MESSAGE_GAME = "ゲームを中断して\nロビーに戻りますか？";
    public static string EXIT_MESSAGE_LOBBY = "ゲームを終了しますか？";
    public static string EXIT_MESSAGE_GAMEROOM = "ロビーに戻りますか？";
    public static string NETWORK_ERROR_RETRY_MESSAGE = "ネットワークが不安定です。再接続します。";
    public static string NETWORK_ERROR_RETRY_CANCEL_MESSAGE = "ネットワークが不安定です。再接続します。\nよろしいですか？";
    public static string NETWORK_ERROR_COMMON_MESSAGE = "ネットワークが不安定です。\n後ほど再試行してください。";
    public static string NETWORK_ERROR_PLAY_MESSAGE = "ネットワークが不安定です。\n他の利用者との接続がいったん切れます。";
    public static string NETWORK_ERROR_TOO_LATE_LATENCY_MESSAGE = "サーバー接続遅延で接続できませんでした。\n後ほど再利用してください";
    public static string NETWORK_ERROR_FAILED_DATA_UPDATE = "データリクエストに失敗しました\nネットワークが安定している場所で確認ボタンを押してください";
    public static string NETWORK_ERROR_FAILED_KAKAO_UPDATE = "データリクエストに失敗しました\n利用したチケットは消費されていません。\n確認ボタンを押してください";
    public static string NETWORK_ERROR_FAILED_KAKAO_PRIVATE_UPDATE = "ネットワークが不安定のためデータリクエストに失敗しました。通信状態が良好な場所で確認ボタンを押してください";
    public static string ERROR_ROOTING_DEVICE_MESSAGE = "ルーティングされたデバイスでは\n実行はできません";
    public static string ERROR_EXISTHACKAPP_MESSAGE = "プログラム実行するのに\n不適切なアプリが設置されています";
    // 프리차지
    public static string FREECHARGE_NOT_ENOUGH_MESSAGE = "開催中のイベントがありません。\n次回のイベントをお待ちください";
    public static string REVIEW_CHANCE_MESSAGE = "レビューを作成した方にはゴールド（500）をプレセントします";
    public static string REVIEW_CHANCE_REWARD_MESSAGE = "レビューを作成して報酬ももらいました。\nメッセージを確認してください";
    /// <summary>
    /// The double underscore is part of the field name, so the matching table element must spell it
    /// the same way or the reflection lookup in Setting finds no field.
    /// </summary>
    public static string REVIEW__DUPLICATED_REWARD_MESSAGE = "すでにレビューイベントに参加済みです";

    public static string SPOTEVENT_REWARD_MESSAGE = "接続報酬をもらいました。\nメッセージボックスを確認してください";
    public static string FREECHARGE_REWARD_MESSAGE = "無料でコインGETイベント報酬が支給されました。\nメッセージボックスを確認してください";
    public static string ATTENDANCE_REWARD_MESSAGE = "本日の出席プレゼントが支給されました。\nメッセージボックスを確認してください。";

    public static string SEND_FRIEND_TICKET_MESSAGE = "{0}さんに\nチケットプレゼントをカカオトークに\n送りますか？";

    public static string SEND_FRIEND_INVITE_MESSAGE = "{0}さんに\n招待状をカカオトークに\n送りますか？";

    public static string SEND_FRIEND_TICKET_COMMIT_MESSAGE = "{0}さんに\nチケットプレゼントを送りました";

    public static string SEND_FRIEND_INVITE_COMMIT_MESSAGE = "{0}さんに\nゲーム招待メッセージを送りました";

    public static string GAMEROOM_NO_SELECTED_TICKET = "ゲームに利用するカード数を選択してください";
    public static string GAMEROOM_FAILED_JOIN_MESSAGE = "ゲーム入場に失敗しました";
    public static string PURCHASE_BUY_ITEM_MESSAGE = "アイテムを購入しますか？";
    public static string PURCHASE_BUY_COIN_MESSAGE = "コインを購入しますか？";
    public static string PURCHASE_BUY_TICKET_MESSAGE = "チケットを購入しますか?";
    public static string PURCHASE_BUY_STAMP_MESSAGE = "スタンプを購入しますか？";
    public static string PURCHASE_BUY_COMPLETE_MESSAGE = "購入が完了しました";
    public static string PURCHASE_BUY_HAS_BONUS_COMPLETE_MESSAGE = "スタンプ購入が完了しました。\n追加報酬はメッセージボックスで確認してください";
    public static string PURCHASE_FAILED_RETRY_MESSAGE = "再試行しますか？";
    public static string NOT_ENOUGH_COIN_MESSAGE = "コインが不足しています。\nコインを購入しますか？";
    public static string NOT_ENOUGH_TICKET_MESSAGE = "チケットが不足しています。\nチケットを購入しますか？";
    public static string FULL_TICKET_MESSAGE = "チケットの最大保有数\nを超過しました";
    public static string TODAY_QUOTA_INVITE_MESSAGE_OVER = "1日に30人まで\n招待が可能です";
    public static string INVITE_MESSAGE_BLOCKED = "{0}さんが\n受信拒否状態です";
    public static string MESSAGE_BLOCKED = "{0}さんが\n受信拒否状態です.";
    public static string UNREGISTER_MESSAGE = "ゲームを退会すると\nすべてのゲームデータが削除されます。\n本当に退会しますか？";
    public static string SEND_MESSAGE_FAILED = "メッセージ送信に\n失敗しました";
    public static string INVITE_MESSAGE_ERROR = "招待済みのお友達です。\n31日後にまた招待してください";
    public static string ACCEPT_ON_BLOCK_MESSAGE = "メッセージ受信を\n許可しますか？";
    public static string ACCEPT_OFF_BLOCK_MESSAGE = "メッセージ受信を\n拒否しますか？";
    public static string ACCEPT_ON_BLOCK_MYINFO = "プロフィールとニックネームを\n公開しますか？";
    public static string ACCEPT_OFF_BLOCK_MYINFO = "プロフィールとニックネームを\n非公開にしますか？";
    public static string ACCEPT_ON_BLOCK_PUSH = "プッシュ通知を許可しますか？";
    public static string ACCEPT_OFF_BLOCK_PUSH = "プッシュ通知を拒否しますか？";
    public static string ACCEPT_ALL_FAILED_MESSAGE = "受信したメッセージがありません";
    public static string LOAD_EVENT_DATA_FAILED_MESSAGE = "イベントデータのリスト取得に失敗しました";
    public static string UPGRADE_VERSION_MAJOR_MESSAGE = "新しいアップデートがあります。\nマーケットに移動します";
    public static string UPGRADE_VERSION_MINOR_MESSAGE = "新しいアップデートがあります。\nアップデートを実行しますか？";

    // 메시지박스 문구 리스트
    public static string MESSAGEBOX_DONT_ACCEPT_FREIND_TICKET = "友達がプレゼントしたチケットはMAXが\n以外の状態の場合のみ、もらうことができます";
    public static string MESSAGEBOX_ACCEPT_MESSAGE = "プレゼントをもらいました";
    public static string MESSAGEBOX_ACCEPT_FAILED_MESSAGE = "メッセージ受信に失敗しました。\n通信状態が良いところで再度受信してください";

    /// <summary>
    /// Tag matching is case-sensitive, so the table element for this field must use the mixed-case
    /// "All" exactly as written here.
    /// </summary>
    public static string MESSAGEBOX_All_ACCEPT_FAILED_MESSAGE = "すべてのメッセージ受信に失敗しました。\n通信状態が良いところで再度受信してください";

    public static string MESSAGEBOX_DONT_ALLACCPET = "受信可能なメッセージがありません";

    public static string MESSAGEBOX_LINIT_ALLACCEPT = "プレゼントをもらいました。\n友達がプレゼントしてくれたチケットはMAXが\n以外の状態の場合のみ、もらうことができます";
    public static string MESSAGEBOX_ALLACCEPT_MESSAGE = "プレゼントをすべてもらいました";

    public static string EVENT_REWARD_POPUP_MESSAGE = "";//テーブル参照
    public static string EVENT_REWARD_MESSAGE = "";//テーブル参照
    public static string CONTACT_WORD_0 = "";
    public static string CONTACT_WORD_1 = "";
    public static string CONTACT_TITLE = "";//テーブル参照

    // 운영자 문구 리스트
    public static string GM_REWARD_TITLE = "運営者報酬";

    public static string WIN_EVENT_ITEM = "おめでとうございます.\n{0}商品が当たりました！！";
    public static string SOLD_OUT_EVENT_ITEM = "残念、現在品切れ中の商品です";
    public static string AREADY_ACQUIRED_EVENT_ITEM = "すでに獲得した商品です";

    public static string BUY_FAILED = "購入失敗";
    public static string PURCHASE_FAILED = "決済失敗";
    public static string MESSAGEBOX_BUY_REWARD_MESSAGE = "{0} 購買報酬";

    public static string MESSAGEVIEW_EXCEED_TICKET_MESSAGE = "999個を超えたチケットは消滅します、そのまま続けますか？";

    /// <summary>
    /// Filled only by Setting, after the text pass, with one unit suffix per reward code key. It
    /// stays empty until Setting has run at least once.
    /// </summary>
    public static Dictionary<string,string> RewardUnitNameList = new Dictionary<string, string>();

    /// <summary>
    /// The unit suffixes begin with a space, so appending one directly after a number, e.g. "3"
    /// followed by REWARD_UNIT_COIN, leaves a space between the count and the unit.
    /// </summary>
    public static string REWARD_UNIT_COIN = " コイン";
    public static string REWARD_UNIT_TICKET = " 枚";

    public static string REWARD_UNIT_ITEM = " 個";

    /// <summary>
    /// Setting adds LOBBYROOM_TIP_MESSAGE_0 through _13 in order, so index n returns tip n and the
    /// list holds 14 entries once loaded.
    /// </summary>
    public static List<string> LOBBYROOM_TIP_MESSAGE_LIST = new List<string>();

    public static string LOBBYROOM_TIP_MESSAGE_0 = "「ブラックウッド・スタンプ」は\n1ゲーム中に2回までアイテム攻撃を防御する\n機能があります";
    public static string LOBBYROOM_TIP_MESSAGE_1 = "相手のスタンプ状況により攻撃方式を選択してください";
    public static string LOBBYROOM_TIP_MESSAGE_2 = "「アイス」や「トルネード」攻撃を受けているときは\n「ワックスシール・スタンプ」の自動マーキング\n機能が停止します";
    public static string LOBBYROOM_TIP_MESSAGE_3 = "「トルネード」攻撃アイテムは縦や斜めの\nビンゴを防御に効果的です";
    public static string LOBBYROOM_TIP_MESSAGE_4 = "「ワックスシール・スタンプ」だ\nけでもマーキング機能が優れています。\nコーヒー一杯分の余裕を楽しめます";
    public static string LOBBYROOM_TIP_MESSAGE_5 = "「アイス」攻撃を受けているときは、\n他の参加者の状態をチェックしてみて\nください";
    public static string LOBBYROOM_TIP_MESSAGE_6 = "アイテムゲージがフルになったときは、\nすぐにタッチしてください。";
    public static string LOBBYROOM_TIP_MESSAGE_7 = "「スプレー」攻撃をうけているとみ\nマーキングは可能です";
    public static string LOBBYROOM_TIP_MESSAGE_8 = "攻撃を受けているときも集中してください。";
    public static string LOBBYROOM_TIP_MESSAGE_9 = "ビンゴが完成したときは「BINGO」\nボタンを押してください。";
    public static string LOBBYROOM_TIP_MESSAGE_10 = "ビンゴボールが「B1」ならば、\nカードB列から数字\n“1”を見つけてください";
    public static string LOBBYROOM_TIP_MESSAGE_11 = "ビンゴした回数が5の倍数のときは、\n報酬が2倍になります\n（イベントスタンプは除外）";
    public static string LOBBYROOM_TIP_MESSAGE_12 = "初級・中級・高級\nルーム選択により\n報酬が異なります。";
    public static string LOBBYROOM_TIP_MESSAGE_13 = "「アイボリー・スタンプ」を利用している状態で、\nビンゴ完成の場合はすぐにお金持ちになれます";

    /// <summary>
    /// Setting adds the 13 descriptions _0 through _12 in order, so the list index equals the
    /// numeric suffix.
    /// </summary>
    public static List<string> LOBBY_STORE_STAMP_DESCRIPTION_LIST = new List<string>();

    public static string LOBBY_STORE_STAMP_DESCRIPTION_0 = "";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_1 = "自動防御2回";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_2 = "ビンゴ時3倍報酬";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_3 = "ランダムで数字を1個マッチング";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_4 = "自動マーキング（一部攻撃を受けている場合は機能停止）";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_5 = "月曜ビンゴ時の報酬10%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_6 = "火曜ビンゴ時の報酬10%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_7 = "水曜ビンゴ時の報酬10%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_8 = "木曜ビンゴ時の報酬15%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_9 = "金曜ビンゴ時の報酬15%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_10 = "土・日曜ビンゴ時の報酬15%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_11 = "土曜ビンゴ時の報酬15%追加";
    public static string LOBBY_STORE_STAMP_DESCRIPTION_12 = "日曜ビンゴ時の報酬15%追加";

    /// <summary>
    /// Setting fills this list with entries _0 through _6, seven in all, indexed by suffix; entries
    /// with {0} still need an argument when formatted.
    /// </summary>
    public static List<string> STAMP_ACTIVE_DESCRIPT_LIST = new List<string>();
    public static string STAMP_ACTIVE_DESCRIPT_0 = "-";

    public static string STAMP_ACTIVE_DESCRIPT_1 = "자동 방어 + {0}회";

    public static string STAMP_ACTIVE_DESCRIPT_2 = "자동 마킹";

    public static string STAMP_ACTIVE_DESCRIPT_3 = "빙고 성공 추가 보상 {0}%";

    public static string STAMP_ACTIVE_DESCRIPT_4 = "스프레이 아이템 공격 지속 시간 +{0}초";

    public static string STAMP_ACTIVE_DESCRIPT_5 = "아이스 아이템 공격 지속 시간 +{0}초";

    public static string STAMP_ACTIVE_DESCRIPT_6 = "게임 시작 자동 마킹 {0}회";

    /// <summary>
    /// Setting fills this list with entries _0 through _5, six in all, indexed by suffix.
    /// </summary>
    public static List<string> STAMP_PASSIVE_DESCRIPT_LIST = new List<string>();
    public static string STAMP_PASSIVE_DESCRIPT_0 = "-";

    public static string STAMP_PASSIVE_DESCRIPT_1 = "티켓 자동 충전 보유 개수 +{0}";

    public static string STAMP_PASSIVE_DESCRIPT_2 = "전체 아이템 사용 개수 +{0}";

    public static string STAMP_PASSIVE_DESCRIPT_3 = "스프레이 아이템 사용가능 개수 +{0}";

    public static string STAMP_PASSIVE_DESCRIPT_4 = "아이스 아이템 사용가능 개수 +{0}";

    public static string STAMP_PASSIVE_DESCRIPT_5 = "토네이도 아이템 사용가능 개수 +{0}";

    /// <summary>
    /// Overwrites fields from the table, then rebuilds the derived collections from the updated
    /// fields. The argument names the sub-element read inside every entry, and each call re-reads
    /// the whole table. Callers that read RewardUnitNameList or the four lists must call this
    /// first. An exception raised inside the loop leaves entries before the failing one applied,
    /// later ones untouched and the collections not rebuilt.
    /// </summary>
    public static void Setting(string type)
    {
        // The XML text comes from MgrTable.ReadTextAsset. If LoadXml rejects it with an
        // XmlException, no field has been changed yet.
        string onString = MgrTable.ReadTextAsset("Tables/StringTable");
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities, so parsing depends
        // only on the text passed in.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(onString);

        // Only the root's direct children are visited. Each one is expected to be a field entry
        // whose own children hold the per-type values.
        XmlElement elem = xmlDoc.DocumentElement;
        XmlNode node = elem.FirstChild;

        // All fields are static, and FieldInfo.SetValue ignores its target object for static
        // fields. This instance therefore only supplies the Type used for the field lookup.
        object root = Activator.CreateInstance(typeof(StringTable));

        
        // Entries are applied one at a time in document order. A later element with the same tag
        // as an earlier one overwrites it, so the last duplicate wins.
        while(node != null)
        {
            // The cast needs every child of the root to be an element. A comment node placed among
            // the entries would throw InvalidCastException here.
            XmlElement idElem = (XmlElement)node;
            
            // GetField with default binding finds a public static or instance field by
            // case-sensitive name. For an unknown tag it returns null, and the next line then
            // throws NullReferenceException.
            FieldInfo fInfo = root.GetType().GetField(idElem.Name);
            Type roleType = fInfo.FieldType;

            // This read happens before the field type is checked, so every entry, numeric ones
            // included, needs a sub-element named by the argument with content. A missing or empty
            // one makes this line throw.
            string charType = idElem[type].FirstChild.Value;

            // The field type is chosen by its simple name. List and Dictionary fields match none
            // of the branches and are left unchanged. Int32 and Single fields are parsed with the
            // current culture from the entry element's own first child node rather than from the
            // per-type sub-element.
            if (roleType.Name == "String")
            { 
                // Text is passed through Util.LineAlignmentFormat before it is stored, so a field
                // that the table supplies may differ from its raw XML content.
                charType = Util.LineAlignmentFormat(charType); 
                // Storing here happens before the derived collections below are built, so they
                // pick up the loaded text rather than the compiled defaults.
                fInfo.SetValue(root, charType);
            }
            else if (roleType.Name == "Int32")
                fInfo.SetValue(root, int.Parse(idElem.FirstChild.Value));
            else if (roleType.Name == "Single")
                fInfo.SetValue(root, float.Parse(idElem.FirstChild.Value));

            // The loop ends after the last sibling, where NextSibling returns null.
            node = node.NextSibling;
        }

		// Clearing first keeps repeated calls from mixing old and new entries. The values are
		// captured now, so later reassigning REWARD_UNIT_COIN or the other unit fields leaves this
		// dictionary unchanged until Setting runs again.
		RewardUnitNameList.Clear();
        // Indexer assignment adds or replaces a key without throwing, unlike Add, so rerunning
        // this block on a populated dictionary would also be harmless.
        RewardUnitNameList["c"] = REWARD_UNIT_COIN;
        RewardUnitNameList["t"] = REWARD_UNIT_TICKET;
		// The a1 to a3 keys and the two 13-key runs below all map to the same item suffix. That
		// gives 31 keys in total: 2 + 3 + 13 + 13.
		RewardUnitNameList["a1"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["a2"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["a3"] = REWARD_UNIT_ITEM;
        // Keys i_s_0 to i_s_12 follow the same 0 to 12 numbering as the 13 stamp descriptions.
        RewardUnitNameList["i_s_0"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_1"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_2"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_3"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_4"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_5"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_6"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_7"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_8"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_9"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_10"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_11"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_s_12"] = REWARD_UNIT_ITEM;
        // Keys i_m_0 to i_m_12 repeat that 0 to 12 range under a second prefix, again with the
        // item suffix.
        RewardUnitNameList["i_m_0"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_1"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_2"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_3"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_4"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_5"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_6"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_7"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_8"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_9"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_10"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_11"] = REWARD_UNIT_ITEM;
        RewardUnitNameList["i_m_12"] = REWARD_UNIT_ITEM;

        // Clearing before adding keeps the list at exactly 13 entries. Without it, a second call
        // would leave 26 entries and index 13 would return description _0 again.
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Clear();
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_0);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_1);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_2);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_3);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_4);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_5);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_6);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_7);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_8);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_9);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_10);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_11);
        LOBBY_STORE_STAMP_DESCRIPTION_LIST.Add(LOBBY_STORE_STAMP_DESCRIPTION_12);

        // The tips are added in suffix order, 14 entries from _0 to _13, so a caller picking an
        // index must stay below Count, which is 14.
        LOBBYROOM_TIP_MESSAGE_LIST.Clear();
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_0);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_1);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_2);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_3);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_4);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_5);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_6);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_7);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_8);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_9);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_10);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_11);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_12);
        LOBBYROOM_TIP_MESSAGE_LIST.Add(LOBBYROOM_TIP_MESSAGE_13);

        // The seven active descriptions are rebuilt after the text pass, so entries with {0} still
        // hold the loaded template and need an argument when formatted.
        STAMP_ACTIVE_DESCRIPT_LIST.Clear();
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_0);
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_1);
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_2);
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_3);
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_4);
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_5);
        STAMP_ACTIVE_DESCRIPT_LIST.Add(STAMP_ACTIVE_DESCRIPT_6);

        // The passive list is built last. After Setting returns, all four lists and the dictionary
        // reflect the same table load.
        STAMP_PASSIVE_DESCRIPT_LIST.Clear();
        STAMP_PASSIVE_DESCRIPT_LIST.Add(STAMP_PASSIVE_DESCRIPT_0);
        STAMP_PASSIVE_DESCRIPT_LIST.Add(STAMP_PASSIVE_DESCRIPT_1);
        STAMP_PASSIVE_DESCRIPT_LIST.Add(STAMP_PASSIVE_DESCRIPT_2);
        STAMP_PASSIVE_DESCRIPT_LIST.Add(STAMP_PASSIVE_DESCRIPT_3);
        STAMP_PASSIVE_DESCRIPT_LIST.Add(STAMP_PASSIVE_DESCRIPT_4);
        STAMP_PASSIVE_DESCRIPT_LIST.Add(STAMP_PASSIVE_DESCRIPT_5);
    }
}
