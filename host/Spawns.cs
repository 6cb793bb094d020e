using UnityEngine;

/// <summary>
/// Builders for `spawn` of stage pieces that need more than Build.Fill: a public static method
/// named after the type, taking the new component while its object is still inactive (the rest of
/// its empty references are filled by Build.Fill afterwards). Split across files by topic.
/// </summary>
public static partial class Spawns
{
}
