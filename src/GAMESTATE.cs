/// <summary>
/// READY is the intro, DEFAULT the hero waiting on the trampoline, START play, SKILL the special
/// attack and END the stage over.
/// </summary>
public enum GAMESTATE
{
    DEFAULT,
    READY,
    START,
    SKILL,
    END
}
