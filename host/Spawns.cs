// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using UnityEngine;

/// <summary>
/// Builders for `spawn` of stage pieces that need more than Build.Fill: a public static method
/// named after the type, taking the new component while its object is still inactive (the rest of
/// its empty references are filled by Build.Fill afterwards). Split across files by topic.
/// </summary>
public static partial class Spawns
{
}
