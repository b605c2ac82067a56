/// <summary>
/// How a creature comes onto the board (CreateMergeItem's first argument): Down is an egg that
/// falls by itself, of a random level (the second argument is its DragonEggType); Buy is a bought
/// creature (the second argument is its id).
/// </summary>
public enum CreateItemType
{
    Down,
    Buy,
}

/// <summary>
/// A falling egg: Golden ones come from the golden egg queue and show the golden box.
/// </summary>
public enum DragonEggType
{
    Normal,
    Golden,
}
