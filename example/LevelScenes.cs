using UnityEngine;

/// <summary>
/// The level scenes named by the content. Until a level's scene is built here it is an empty one
/// of its name.
/// </summary>
public static class LevelScenes
{
    public static readonly string[] Names =
    {
        "R0L1", "R0L2", "R0L3", "R1FreeFlight", "R1L1", "R1L2", "R1L3", "R1L4", "R2L0", "R2L1", "R2L2", "R2L3",
    };

    public static void Register()
    {
        foreach (string name in Names)
        {
            Host.RegisterScene(name, () => Ui.Object("Main Camera", null).tag = "MainCamera");
        }
    }
}
