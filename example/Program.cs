// The start: does the host's part (create the plug-in, call its private Awake as Unity would),
// then the game's part, and prints what came back.
using System;
using System.Reflection;
using WaterCooledMole;

var plugin = new Plugin();
typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, null);

var state = new GameState();
state.Init();
var pickaxe = new Pickaxe();
var mole = new TerrainManipulator();
mole.UseHeat();

Console.WriteLine($"Pickaxe strength: {pickaxe.strength}");
Console.WriteLine($"Pickaxe mining tier: {pickaxe.miningTier}");
Console.WriteLine($"Pickaxe speed: {state.pickaxeSpeed}");
Console.WriteLine($"Element 12 speed: {state.tools[12].speed}");
Console.WriteLine($"Heat after UseHeat: {mole.heat}");
