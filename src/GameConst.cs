/// <summary>
/// Holds the game's compile-time constants. Most are Japanese user-facing texts: messages,
/// balloons, confirmations, button labels, reward notices, social share texts and review-popup
/// wording. Many carry bracketed colour tags such as [FF0000]…[-] and string.Format slots like {0}
/// and {1}, so the number of arguments passed must match the slots. The enemy-count formats differ
/// only in the unit written after {0}. The rest are share image file names, purchase result
/// messages, two database file names and ad placement identifiers. TIME_LIMIT_SHARE is the only
/// numeric value; every other member is a string.
/// </summary>
public class GameConst
{
    public const double TIME_LIMIT_SHARE = 15;
    public const string PEOPLE = "人";

    public const string ERROR = "An error occured, please try again later!";

    public const string LEVELUP_OK = "Congratulation!\nLevel up is successful!";
    public const string LEVELUP_COST = "[000000]×{0}人消費[000000]";
    public const string LEVELUP_CASTLE_CONFIRM = "[000000]城レベルを上げますか？[-]";
    public const string LEVELUP_NOT_ENOUGH_COIN = "[FF0000]兵士が足りません!![-]";
   
    public const string BATTLE_WIN_SOLDIER_TUT_BALLOON = "やったー！って喜ぶのはまだ\n早いわ！\n敵武将のおでましよ！";
    public const string BATTLE_WIN_BOSS_TUT_BALLOON = "やったわね！\nこれでステージクリアよ！";
    public const string BATTLE_EVENT_WIN = "[000000]敵を撃破した！[-]";
    public const string BATTLE_EVENT_WIN_GOT_ITEM = "[000000]敵をたおした！\n[FF0000]ほら貝[-]を手に入れた！[-]";

    public const string BATTLE_BOSS_WIN = "[000000]{0}をたおした!![-]{1}{2}";
    public const string BATTLE_LOOSE = "[000000][003CFF]{0}人[-]の\n兵士が犠牲になった…[-]";
    public const string BATTLE_LOOSE_BALLOON = "お店で装備を強くして　再挑戦よ。。";
    public const string BATTLE_SOLDIER_WIN = "[000000]{0}が現れた！！[-]";
    public const string BATTLE_BOSS_WIN_UNLOCK_STAGE = "\n[000000]新しいステージが開放された！[-]";
    public const string BATTLE_BOSS_WIN_UNLOCK_ITEM = "\n[000000]店に装備品が追加された！[-]";

    public const string CONFIRM_PLAY_BATTLE = "出陣します。\nよろしいですか？";
    public const string CONFIRM_PLAY_BATTLE_BALLOON = "いざ出陣だ！";
    public const string CONFIRM_PLAY_BATTLE_BALLOON_TUT = "さっそく出陣してみましょう！";

    public const string CONFIRM_RETREAT = "退却します。\nよろしいですか？";
    public const string CONFIRM_RETREAT_BALLOON = "本当にいいの・・?";

    public const string CONFIRM_GET_BOSS = "なんと！{0}がおきあがり家来になりたそうにこちらをみている！\n家来にしますか？";
    public const string GET_BOSS_FAIL = "{0}はさびしそうに去って行った・・";
    public const string GET_BOSS_OK = "を配下にした！\n新しいステージが開放されました\n・よろず屋に新しい道具が追加されました";

    public const string CONFIRM_BUY_BOOST = "アイテムがありません。\n購入しますか？";
    public const string CONFIRM_USE_BOOST_CASTLE = "ほら貝を使いますか？\n[FF0000]3分間[-]兵士の増加速度が[FF0000]2倍[-]に！";

    public const string NOT_ENOUGH_COIN = "[FF0000]兵士が足りません!![-]";

    public const string CONFIRM_BUY_ITEM = "[000000]{0}を買います。\nよろしいですか？[-]";

    public const string CONFIRM_COPY_CODE = "クリップボードに\nコピーしました";

    public const string CONFIRM_GET_REWARD_OK = "コピー完了！\nクリップボードにコピーしました";
    public const string CONFIRM_GET_REWARD_FAILED = "コピー完了！\nクリップボードにコピーしました";

    public const string GET_BOSS_TUTORIAL = "倒した武将は運がよければ\n[FF0000]家来[-]にできるわ！";
    public const string GET_BOSS_TUTORIAL2 = "この調子で[FF0000]天下統一[-]を目指\nしてがんばってね！";
    public const string SCENARIO_TUTORIAL_FINISH = "おめでとう！\nいよいよ天下統一に出陣よ！";

    public const string NEGATIVE_EVENT_REWARD = "敵をたおした！\nほら貝を手に入れた！";
    public const string SHARE_MYPAGE_REWARD = "ほら貝を手に入れた！";
    public const string LVUP_REWARD = "城Lvが上がった！\nほら貝を手に入れた！";
    public const string BOSS_WIN_REWARD = "初ステージクリア報酬！";
    public const string CLEAR_AREA_REWARD = "初エリア統一報酬！";
    public const string BOSS_SHARE_REWARD = "ほら貝を手に入れた！";
    public const string INVITE_REWARD = "招待コード認証成功！\nほら貝を手に入れた！";
    public const string TUT_DONE_REWARD = "チュートリアル完了！\nほら貝を手に入れた！";
    public const string INVITE_RECEIVE_REWARD = "友達招待に成功しました！ほら貝を手に入れた！";

    public const string SOCIAL_CONTENT_SHARE_1 = "ちょんまげ大増殖中！！ ”ちょんまげワサワサ”アプリダウンロード後、";
    public const string SOCIAL_CONTENT_SHARE_2 = "このコードを入力すれば極秘アイテムがもらえる！ ▼ダウンロードはこちら";

    public const string GET_INVITE_CODE_SUCCESS = "招待コード認証成功！\n 千両箱を入手しました。";
    public const string GET_INVITE_CODE_FAILED = "招待コード認証失敗。\n 認証コードを確認して下さい。";

    public const string NEGATIVE_EVENT_PUSH = "敵襲よ！兵士がやられるわ！";

    public const string TRAP_COST = "所持数：×{0}";

    public const string REMAIN_CAT_TIME = "にゃんにゃんタイム中\n終了まで{0}分{1}秒！";

    public const string RESULT_DRAW = "あいこ";
    public const string RESULT_WIN = "勝ち";
    public const string RESULT_LOSE = "負け";

    public const string ENEMY_NUM = "敵兵数： {0}";
    public const string ENEMY_SOLDIER_NUM = "[000000]次の目標は[-]\n[CC0000]{0}人[-]";
    public const string ENEMY_SOLDIER_NUM_THOUSAND = "[000000]次の目標は[-]\n[CC0000]{0}万人[-]";
    public const string ENEMY_SOLDIER_NUM_MIL = "[000000]次の目標は[-]\n[CC0000]{0}億人[-]";
    public const string ENEMY_SOLDIER_NUM_MIL2 = "[000000]次の目標は[-]\n[CC0000]{0}億{1}千万人[-]";
    public const string BATTLE_READY = "[CC0000]出陣\nキボンヌ[-]";
    public const string IS_EVENT_TIME = "[CC0000]敵襲!!\n城へ戻れ!![-]";
    public const string DONE = "済";
    public const string WEST = "西";
    public const string EAST = "東";
    public const string PARAM_DRUM = "増加数";
    public const string PARAM_ATK = "攻撃力";
    public const string PARAM_DEF = "防御";
    public const string PARAM_HP = "体力";

    public const string MSG_OK = "戻る";
    public const string MSG_RETURN = "城へ戻る";
    public const string MSG_YES = "はい";
    public const string MSG_NO = "いいえ";
    public const string MSG_CANCEL = "キャンセル";
    public const string MSG_RETRY = "リトライ";
    public const string MSG_ABORT = "ABORT";
    public const string MSG_IGNORE = "IGNORE";
    public const string MSG_CLOSE = "閉じる";

    public const string CASTLE_LV = "Lv:{0}";
    public const string SOLDIER = "人";
    public const string COIN = "両";

    public const string X_PER_SECONDS = "[000000]{0}／秒[-]";
    public const string X_PER_SECONDS_RED_COLOR = "[FF0000]{0}／秒[-]";

    public const string ITEM_IS_EQUIPPED = "装備中";
    public const string EQUIP_ITEM = "装備\nする";
    public const string BUY_ITEM = "買う";
    

    ////////////////////////////////
    ////////////// SOCIAL //////////
    ////////////////////////////////
    public const string SOCIAL_MYPAGE_SHARE = "人のちょんまげがワサワサ中 笑。日本中をちょんまげで埋め尽くすのも時間の問題かも‥【ちょんまげワサワサ】 http://download.example/app/ #ちょんまげ";
    public const string SOCIAL_COLLECTION_BOSS_DETAIL = "ちょんまげ増やしてたら、あの武将が家来になった 笑。【ちょんまげワサワサ】 http://download.example/app/ #ちょんまげ";
    public const string SOCIAL_COLLECTION_WEAPON_DETAIL = "ちょんまげ増やしてたら、こんなモノが手に入った 笑。【ちょんまげワサワサ】 http://download.example/app/ #ちょんまげ";
    public const string SOCIAL_USER_LOG_SHARE = "人のちょんまげがワサワサ中 笑。日本中をちょんまげで埋め尽くすのも時間の問題かも‥【ちょんまげワサワサ】 http://download.example/app/ #ちょんまげ";
    public const string SOCIAL_BOSS_BATTLE_SHARE = "ちょんまげ増やしてたら、あの武将が家来になった 笑。【ちょんまげワサワサ】 http://download.example/app/ #ちょんまげ";
    public const string SOCIAL_INVITE_SHARE = "人のちょんまげがワサワサ中 笑。招待コードを入力すれば、ちょんまげだらけにできる極秘道具が無料でもらえる！http://download.example/app/　招待コード：";

    public const string SOCIAL_SHARE_TITLE = "[000000]SNSにシェアすると\n [FF0000]ほら貝[000000]がもらえる！\n 次のチャンスまで\n あと";
    public const string SOCIAL_SHARE_CONTENT = "[000000]次のチャンスまで\n あと";
    public const string SOCIAL_SHARE_TITLE_MINUE = "分";
    public const string SOCIAL_SHARE_TITLE_SEC = "秒！";

    public const string SOCIAL_SHARE_TITLE_BATTLE = "[000000]{0}を家来にした！\n[FF0000]シェアしてほら貝をもらおう！";
   
    
    ///////////////////////////////
    //////////////// SHARE ////////
    ///////////////////////////////
    public const string IMAGE_MYPAGE = "mypage.png";
    public const string IMAGE_BOSS = "boss.png";
    public const string IMAGE_ITEM = "item.png";
    public const string IMAGE_WEAPON = "weapon.png";
    public const string IMAGE_HISTORY = "history.png";
    public const string IMAGE_BATTLE = "battle.png";


	////////////////////////////
	////////////////IAP//////////
	////////////////////////////
	public const string IAP_SUCCESS = "メッセージ \nアイテムの購入が完了しました。ありがとうございます。";
	public const string IAP_FAILED = "エラー\n購入に失敗しました。";
	public const string IAP_CANCEL = "購入がキャンセルされました。";

    //////////////////////////////
    /////////// DB ///////////////
    //////////////////////////////

	public const string dbName = "database";
	public const string dbEncryptedName = "encrypted";



    /////// REVIEW POPUP ////////
    public const string REVIEW_TEXT_P1 = "ワサワサ感がたまらない！ありそうでなかったゲーム『ちょんまげワサワサ』。招待ID「";
    public const string REVIEW_TEXT_P2 = "」を入れると極秘アイテムがもらえるよ♪";

    public const string REVIEW_POP_TITLE = "レビューのお願い";
    public const string REVIEW_POP_MESSAGE = "いまレビューすると、伝説の武器が出現！今後のアップデートや開発のはげみになるため、☆5でレビューをいただけると嬉しいです。";
    public const string REVIEW_POP_BUTTON1 = "レビューする";
    public const string REVIEW_POP_BUTTON2 = "しない";
    public const string REVIEW_POP_BUTTON3 = "今後表示しない";

    // publisher id: 広告代理店の識別番号
    public const string publisherIDBaner = "YOUR_PUBLISHER_ID";   
    // media id: アプリの識別番号
    public const string mediaIDBanner = "YOUR_MEDIA_ID";   
    // spot id: 広告の識別番号
    public const string spotIDBanner = "YOUR_BANNER_SPOT_ID";   

    // publisher id: 広告代理店の識別番号
    public const string publisherIDInterstitial = "YOUR_PUBLISHER_ID";
    // media id: アプリの識別番号
    public const string mediaIDInterstitial = "YOUR_MEDIA_ID";
    // spot id: 広告の識別番号
    public const string spotIDInterstitial = "YOUR_INTERSTITIAL_SPOT_ID";

    // publisher id: 広告代理店の識別番号
    public const string publisherIDIcon = "YOUR_PUBLISHER_ID";
    // media id: アプリの識別番号
    public const string mediaIDIcon = "YOUR_MEDIA_ID";
    // spot id: 広告の識別番号
    public const string spotIDIcon = "YOUR_ICON_SPOT_ID";
}
