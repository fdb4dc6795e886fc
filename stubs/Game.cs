// Stand-in for the game's own classes that the plug-in patches; the game itself is not rebuilt here.
// NoInlining keeps callers going through the patched methods, as they do in the game.
using System.Runtime.CompilerServices;

public struct ToolSettings
{
    public float speed;
}

public class GameState
{
    public float pickaxeSpeed;
    public ToolSettings[] tools = new ToolSettings[16];

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Init()
    {
        pickaxeSpeed = 1f;
        tools[12].speed = 1f;
        tools[13].speed = 1f;
    }
}

public class Pickaxe
{
    public int strength { [MethodImpl(MethodImplOptions.NoInlining)] get => 5; }
    public int miningTier { [MethodImpl(MethodImplOptions.NoInlining)] get => 2; }
}

public class TerrainManipulator
{
    public float heat;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UseHeat()
    {
        heat += 10f;
    }
}
