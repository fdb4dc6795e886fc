/*
 * Tests load the plug-in once through the Loaded fixture, then drive the stub game classes and
 * check the patched results. Loaded gives the process a fresh working folder holding a settings
 * file that presets Pickaxe speed. It then records the console while Awake runs. SwitchedOff turns
 * one option off for the length of an action. The last test compares the whole settings file that
 * the Binds rewrote.
 */
using System;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using WaterCooledMole;
using Xunit;

// Loads the plug-in once (patches are global), as the loader and Unity do, in a new working folder
// whose settings file holds an edited "Pickaxe speed".
public class Loaded
{
    public readonly string Log, ConfigPath;

    public Loaded()
    {
        // The stub ConfigFile builds its path relative to the working folder, so this keeps each
        // run's settings apart; it changes the folder for the whole test process.
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        ConfigPath = "BepInEx/config/ExampleAuthor.Techtonica.WaterCooledMole.cfg";
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
        // Only Pickaxe speed is preset, so the last test can show that 0.25 survives the rewrite
        // while the other keys take their defaults.
        File.WriteAllText(ConfigPath, "[Pickaxe]\nPickaxe speed = 0.25\n");
        var console = Console.Out;
        var log = new StringWriter();
        // The stub log source writes to Console, so this redirect captures Awake's log lines for
        // the asserts.
        Console.SetOut(log);
        typeof(Plugin).GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Plugin(), null);
        Console.SetOut(console);
        Log = log.ToString();
    }
}

public class PluginTests : IClassFixture<Loaded>
{
    private readonly Loaded loaded;

    public PluginTests(Loaded loaded) => this.loaded = loaded;

    private static void SwitchedOff(string option, Action act)
    {
        var entry = (ConfigEntry<bool>)typeof(Plugin).GetField(option, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        entry.Value = false;
        // The finally block sets the entry back to true even when an assertion throws, so the
        // tests that follow see the option on.
        try { act(); } finally { entry.Value = true; }
    }

    [Fact]
    public void Awake_logs_and_loads()
    {
        Assert.Contains("[Info   :Water Cooled M.O.L.E] WaterCooledMole has loaded!", loaded.Log);
    }

    [Fact]
    public void Ultimate_pickaxe_reads_1000_while_on_and_the_game_values_when_off()
    {
        var pickaxe = new Pickaxe();
        Assert.Equal(1000, pickaxe.strength);
        Assert.Equal(1000, pickaxe.miningTier);
        // 5 and 2 are the stub getters' own returns.
        SwitchedOff("enableUltimatePickaxe", () => { Assert.Equal(5, pickaxe.strength); Assert.Equal(2, pickaxe.miningTier); });
    }

    [Fact]
    public void Pickaxe_speed_from_the_settings_file_is_set_after_Init_while_on()
    {
        var state = new GameState();
        state.Init();
        Assert.Equal(0.25f, state.pickaxeSpeed);
        SwitchedOff("enableUltimatePickaxe", () => { state.Init(); Assert.Equal(1f, state.pickaxeSpeed); });
    }

    [Fact]
    public void UseHeat_is_skipped_while_ultimate_mole_is_on_and_runs_when_off()
    {
        var mole = new TerrainManipulator();
        mole.UseHeat();
        // Heat stays 0 because the += 10 is skipped; once the option is off, one call gives 10.
        Assert.Equal(0f, mole.heat);
        SwitchedOff("enableUltimateMole", () => { mole.UseHeat(); Assert.Equal(10f, mole.heat); });
    }

    [Fact]
    public void Mole_speed_rewrites_element_12_only()
    {
        var state = new GameState();
        state.Init();
        // Init sets both elements to 1; element 12 reads 1 × Mole Speed 2 = 2, while element 13
        // keeps 1.
        Assert.Equal(2f, state.tools[12].speed);
        Assert.Equal(1f, state.tools[13].speed);
        Assert.Contains("[Info   :Water Cooled M.O.L.E. | Belt Speed Patch] Multiplying terrain manipulator speed...", loaded.Log);
    }

    [Fact]
    public void Settings_file_holds_the_four_settings_and_keeps_an_edited_value()
    {
        // Sections appear in the order their keys were first bound, Pickaxe before M.O.L.E.
        Assert.Equal("[Pickaxe]\n\n## Enables or disables instant mining.\nEnable Ultimate Pickaxe = True\n\n" +
            "## Set the speed at which you mine with your pickaxe.\nPickaxe speed = 0.25\n\n[M.O.L.E.]\n\n" +
            "## Enables or disables the ultimate M.O.L.E.\nEnable Ultimate M.O.L.E. = True\n\n" +
            "## Multiply speed of M.O.L.E. functionality.\nMole Speed = 2\n\n", File.ReadAllText(loaded.ConfigPath));
    }
}
