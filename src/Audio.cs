/// <summary>
/// Sound identifiers. No member sets a value, so each takes its position from zero to seventeen,
/// which is what its trailing comment records.
/// </summary>
public enum Audio
{
    COMMON_BGM,        //0
    SOLDIER_BATTLE,    //1
    BOSS_BATTLE,       //2
    COIN,              //3
    NANKO_TIME,        //4
    SUPPER_NANKO_TIME, //5
    BOOST,             //6
    TOUCH,             //7
    DISABLE,           //8
    DRUM,              //9
    LV_UP,             //10
    WIN,               //11
    LOSE,              //12
    BOSS_APPEAR,       //13
    DRUM_CATTIME       //14
	,COMBO				//15
	,USER_ATTACK		//16
	,BOSS_ATTACK		//17
}
