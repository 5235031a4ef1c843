/// <summary>
/// Two enums: the phases of a battle, and the results a battle can end with.
/// </summary>
public enum BattleState
{
    NOT_START,
    PLAYER_TURN,
    ENENY_TURN,
    END
}

public enum BattleResult
{
    WIN_EVENT,
    WIN,
    LOOSE,
    WIN_GOTO_BOSS,
}
