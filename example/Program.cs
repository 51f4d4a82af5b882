// The example does the host's part, and no more: it loads the plugin as BepInEx does, prints what
// the character select and loadout screens would show, then plays a run as the game does with the
// loadout from the command line (P S U X: a variant index per skill slot, 0 when left out).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BepInEx;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    private static readonly string[] SlotNames = { "primary", "secondary", "utility", "special" };

    public static readonly ItemDef[] LunarItems = { RoR2Content.Items.LunarPrimaryReplacement, RoR2Content.Items.LunarSecondaryReplacement, RoR2Content.Items.LunarUtilityReplacement, RoR2Content.Items.LunarSpecialReplacement };

    public static void Main(string[] args)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        LoadPlugins(typeof(CalreTix.MainPlugin).Assembly);
        foreach (SurvivorDef survivor in SurvivorCatalog.allSurvivorDefs)
        {
            PrintSurvivor(survivor);
        }

        // The stand-in's catalog holds only the plugin's survivor: the player picks it.
        GameObject body = Spawn(SurvivorCatalog.allSurvivorDefs.First(), args.Select(int.Parse).ToArray());
        Step(body, 3);
        CharacterBody characterBody = body.GetComponent<CharacterBody>();
        GenericSkill[] slots = Slots(characterBody.skillLocator);
        Console.WriteLine("Run:");
        for (int i = 0; i < slots.Length; i++)
        {
            Console.WriteLine($"{SlotNames[i]} {slots[i].skillNameToken}: max stock {slots[i].maxStock}, recharge stock {slots[i].rechargeStock}, recharge interval {slots[i].baseRechargeInterval} s");
        }
        Console.WriteLine("Items: " + string.Join(", ", LunarItems.Select(item => $"{item.name} {characterBody.inventory.GetItemCount(item)}")));
        Console.WriteLine("Utility used:");
        UseUtility(body);
        Step(body, 3);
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

    /// <summary>
    /// As the game spawns a player's body: a copy of the survivor's body in the scene, so that its
    /// behaviours wake, with the master's inventory and each slot's base skill from the loadout.
    /// </summary>
    public static GameObject Spawn(SurvivorDef survivor, int[] loadout)
    {
        GameObject body = Object.Instantiate(survivor.bodyPrefab);
        CharacterBody characterBody = body.GetComponent<CharacterBody>();
        characterBody.inventory = new GameObject(survivor.displayNameToken + " Master").AddComponent<Inventory>();
        GenericSkill[] slots = Slots(characterBody.skillLocator);
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].SetBaseSkill(slots[i].skillFamily.variants[i < loadout.Length ? loadout[i] : 0].skillDef);
        }
        return body;
    }

    /// <summary>
    /// Physics ticks, as Unity's player loop runs them: FixedUpdate on each of the body's behaviours.
    /// </summary>
    public static void Step(GameObject body, int ticks)
    {
        for (int i = 0; i < ticks; i++)
        {
            body.SendMessage("FixedUpdate");
        }
    }

    /// <summary>
    /// The utility slot's activation state enters the body's "Body" state machine.
    /// </summary>
    public static void UseUtility(GameObject body)
    {
        SkillDef utility = body.GetComponent<CharacterBody>().skillLocator.utility.skillDef;
        EntityStateMachine.FindByCustomName(body, "Body").SetState((EntityState)Activator.CreateInstance(utility.activationState.stateType));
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
