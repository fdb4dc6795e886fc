/*
 * Rewrites the IL of GameState.Init. Each float constant loaded right after the address of array
 * element 12 is taken gets replaced with the configured M.O.L.E. speed.
 */
using HarmonyLib;
using BepInEx.Logging;
using System.Collections;
using System.Collections.Generic;
using System.Reflection.Emit;

[HarmonyPatch(typeof(GameState))]
[HarmonyPatch("Init")]
public class MoleSpeedPatch
{
    static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions)
    {
        var logSource = Logger.CreateLogSource("Water Cooled M.O.L.E. | Belt Speed Patch");
        logSource.LogInfo("Starting Enumeration...");
        var codes = new List<CodeInstruction>(instructions);
        for (int i = 0; i < codes.Count - 1; i++)
        {
            if(codes[i].opcode == OpCodes.Ldc_R4) {
                if(codes[i - 1].opcode == OpCodes.Ldelema) {
                    if(codes[i - 2].opcode == OpCodes.Ldc_I4_S) {
                        if(codes[i - 2].operand.ToString() == "12") {
                            logSource.LogInfo("Multiplying terrain manipulator speed...");
                            // The constant is replaced outright, not multiplied. With the default
                            // 2.0, the game reads 2.0 whatever the original value was.
                            codes[i].operand = WaterCooledMole.Plugin.moleSpeed.Value;
                        }
                    }
                }
            }
        }
        logSource.LogInfo("Done!");
        // Unregisters the temporary log source once patching ends.
        Logger.Sources.Remove(logSource);
        return codes;
    }
}
