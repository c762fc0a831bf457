/// <summary>
/// What the turn timer waits for: a piece to be moved, or the dice to be rolled.
/// </summary>
public enum TimerType
{
    Piece,
    Dice
}
