/*
 * Sets up game patches for the pickaxe and the terrain manipulator. Awake binds four config
 * entries and only then calls PatchAll, which applies every Harmony patch class in this assembly,
 * including the nested ones here and the IL rewrite of GameState.Init. Each patch reads its
 * entry's Value when it runs, so the binding must come first. The M.O.L.E. speed rewrite does not
 * check the enable flag.
 */
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System.Reflection;
using UnityEngine;

namespace WaterCooledMole
{
    [BepInPlugin("ExampleAuthor.Techtonica.WaterCooledMole", "Water Cooled M.O.L.E", "0.0.0.1")]
    [BepInProcess("Techtonica.exe")]
    public class Plugin : BaseUnityPlugin
    {
        private static ConfigEntry<bool> enableUltimatePickaxe;
        private static ConfigEntry<float> pickaxeSpeed;
        private static ConfigEntry<bool> enableUltimateMole;
        public static ConfigEntry<float> moleSpeed;

        [HarmonyPatch(typeof(Pickaxe))]
        [HarmonyPatch("strength", MethodType.Getter)]
        private class StrengthPatch 
        {
            /// <summary>
            /// When the flag is on, this overwrites the strength the getter computed with 1000. The
            /// original getter still runs first.
            /// </summary>
            static void Postfix(Pickaxe __instance, ref int __result)
            {
                if(enableUltimatePickaxe.Value) 
                    __result = 1000;
            }

        }

        [HarmonyPatch(typeof(Pickaxe))]
        [HarmonyPatch("miningTier", MethodType.Getter)]
        private class MiningTierPatch 
        {
            static void Postfix(Pickaxe __instance, ref int __result)
            {
                if(enableUltimatePickaxe.Value) 
                    __result = 1000;
            }
        }

        [HarmonyPatch(typeof(GameState))]
        [HarmonyPatch("Init")]
        private class PickaxeSpeedPatch 
        {
            /// <summary>
            /// The triple underscore makes Harmony pass GameState's pickaxeSpeed field by
            /// reference, so assigning it overwrites the value Init just set.
            /// </summary>
            static void Postfix(ref float ___pickaxeSpeed) 
            {
                if(enableUltimatePickaxe.Value)
                    ___pickaxeSpeed = pickaxeSpeed.Value;
                
            }
        }

        [HarmonyPatch(typeof(TerrainManipulator))]
        [HarmonyPatch("UseHeat")]
        private class MoleHeatPatch
        {
            /// <summary>
            /// Returning false makes Harmony skip the original UseHeat, so no heat is applied while
            /// the flag is on.
            /// </summary>
            static bool Prefix()
            {
                if(enableUltimateMole.Value)
                    return false;
                else
                    return true;
            }
        }

        private void Awake()
        {
            Logger.LogInfo("Loading WaterCooledMole...");

            Logger.LogInfo("Initializing HarmonyX...");

            Logger.LogInfo("Setting up config file...");

            enableUltimatePickaxe = Config.Bind<bool>("Pickaxe", "Enable Ultimate Pickaxe", true,
                "Enables or disables instant mining.");

            pickaxeSpeed = Config.Bind<float>("Pickaxe", "Pickaxe speed", 0.1f,
                "Set the speed at which you mine with your pickaxe.");

            enableUltimateMole = Config.Bind<bool>("M.O.L.E.", "Enable Ultimate M.O.L.E.", true,
                "Enables or disables the ultimate M.O.L.E.");

            // The transpiler reads this once when patching, so a changed value only takes effect
            // after the game restarts.
            moleSpeed = Config.Bind<float>("M.O.L.E.", "Mole Speed", 2.0f,
                "Multiply speed of M.O.L.E. functionality.");

            var harmony = new Harmony("WaterCooledMole");
            harmony.PatchAll(Assembly.GetExecutingAssembly());

            Logger.LogInfo("WaterCooledMole has loaded!");
        }
    }
}
