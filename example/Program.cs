// The example does the host's part, and no more: it loads the plugin as BepInEx does and prints
// what the character select and loadout screens would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BepInEx;
using RoR2;
using UnityEngine;

public static class Program
{
    public static readonly string[] SlotNames = { "primary", "secondary", "utility", "special" };

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        LoadPlugins(typeof(CalreTix.MainPlugin).Assembly);
        foreach (SurvivorDef survivor in SurvivorCatalog.allSurvivorDefs)
        {
            PrintSurvivor(survivor);
        }
    }

    /// <summary>
    /// As BepInEx's chainloader does: each plugin class goes onto a GameObject in the scene, so its
    /// Awake runs.
    /// </summary>
    public static void LoadPlugins(Assembly assembly)
    {
        GameObject manager = new GameObject("BepInEx_Manager");
        foreach (Type type in assembly.GetTypes().Where(type => typeof(BaseUnityPlugin).IsAssignableFrom(type)))
        {
            BepInPlugin plugin = type.GetCustomAttribute<BepInPlugin>();
            Console.WriteLine($"Loading [{plugin.Name} {plugin.Version}]");
            manager.AddComponent(type);
        }
    }

    public static GenericSkill[] Slots(SkillLocator skillLocator)
    {
        return new[] { skillLocator.primary, skillLocator.secondary, skillLocator.utility, skillLocator.special };
    }

    private static void PrintSurvivor(SurvivorDef survivor)
    {
        GameObject bodyPrefab = survivor.bodyPrefab;
        CharacterBody body = bodyPrefab.GetComponent<CharacterBody>();
        Color colour = survivor.primaryColor;
        Vector3 camera = bodyPrefab.GetComponent<CameraTargetParams>().cameraParams.data.idealLocalCameraPos;
        Console.WriteLine($"Survivor \"{survivor.displayNameToken}\", colour ({colour.r}, {colour.g}, {colour.b}), sort position {survivor.desiredSortPosition}, display scale {survivor.displayPrefab.transform.localScale.x}");
        Console.WriteLine(survivor.descriptionToken.Trim());
        Console.WriteLine($"Body {bodyPrefab.name} \"{body.baseNameToken}\": damage {body.baseDamage} (+{body.levelDamage} a level), health {body.baseMaxHealth} (+{body.levelMaxHealth}), regen {body.baseRegen} (+{body.levelRegen}), shield {body.baseMaxShield}, armor {body.baseArmor}, crit {body.baseCrit}, move speed {body.baseMoveSpeed}, jumps {body.baseJumpCount} of power {body.baseJumpPower}, attack speed {body.baseAttackSpeed}, hit stun {bodyPrefab.GetComponent<SetStateOnHurt>().canBeHitStunned}");
        Console.WriteLine($"Model scale {bodyPrefab.GetComponent<ModelLocator>().modelBaseTransform.localScale.x}, camera ({camera.x}, {camera.y}, {camera.z})");
        GenericSkill[] slots = Slots(body.skillLocator);
        for (int i = 0; i < slots.Length; i++)
        {
            Console.WriteLine($"{SlotNames[i]} [{string.Join(", ", slots[i].skillFamily.variants.Select(variant => variant.skillDef.skillNameToken))}]");
        }
    }
}
