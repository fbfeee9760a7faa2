/// <summary>
/// The side the ball jumps from.
/// </summary>
public enum JumpKind
{
    Left,
    Right
}
