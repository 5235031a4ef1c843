/// <summary>
/// Phases of a boss battle: not started, card selection, attack, then end.
/// </summary>
public enum BossBattleState
{
    NOT_START,
    SELECT_CARD,
    ATTACK,
    END
}
