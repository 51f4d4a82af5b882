/*
 * Registers a playable survivor built from a cloned base-game body prefab. It has four custom
 * skills, three alternate skill options, and a per-body component that turns those options into
 * lunar items at run time. The plugin's Awake calls Survivors.Init once. Init clones and rescales
 * the body, sets its camera and stats, registers it, builds each SkillDef with its entity state
 * and icon, then registers the SurvivorDef and installs On hooks. Every physics tick,
 * LilHereticComponent compares each skill slot's name token with the inventory and swaps skills or
 * gives items. The hooks put floors under recharge values of the lunar replacement skills and
 * reset the ghost utility state's duration, for every body that runs those methods.
 */
using BepInEx;
using UnityEngine;
using Object = UnityEngine.Object;
using R2API;
using R2API.Utils;
using System;
using EntityStates;
using RoR2;
using RoR2.Skills;
using System.Runtime.CompilerServices;
using RoR2.Projectile;
using MonoMod.Cil;
using Mono.Cecil.Cil;
using UnityEngine.Networking;
using static RoR2.BasicPickupDropTable;
using RoR2.CharacterAI;
using HG;
using RoR2.Mecanim;
using GenericCharacterMain = EntityStates.GenericCharacterMain;
using RoR2.Items;
using RoR2.Navigation;
using EntityStates.Missions.Arena.NullWard;
using RoR2.Achievements;

namespace CalreTix
{
    /// <summary>
    /// Needs R2API's survivor, prefab and loadout submodules, and the network compatibility
    /// attribute refuses a session unless every player runs this mod at the same version.
    /// </summary>
    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.Taldatia.LilHeretic", "Lil' Heretic Survivor", "0.1.3")]
    [R2APISubmoduleDependency(nameof(SurvivorAPI), nameof(PrefabAPI), nameof(LoadoutAPI))]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    public class MainPlugin:BaseUnityPlugin
    {
        /// <summary>
        /// Unity calls this once when the plugin is loaded, so all prefabs, skills, the survivor
        /// and the hooks are created during plugin load.
        /// </summary>
        public void Awake()
        {
            Modules.Survivors.Init();
        }
    }


    namespace Modules
    {
        /// <summary>
        /// Holds the one-time setup for the survivor and the static hook methods that Init
        /// installs; it keeps no fields, and all of its results end up in prefabs, catalogs and
        /// hook chains.
        /// </summary>
        internal class Survivors
        {
            /// <summary>
            /// Attached to the body prefab by Init, so each spawned body gets its own instance. It
            /// reads the SkillDefs' skillNameToken strings from Init to tell which option a slot
            /// holds, and reads the body's inventory to decide whether a default skill should
            /// become the catalog's lunar skill.
            /// </summary>
            public class LilHereticComponent : MonoBehaviour
            {
                /// <summary>
                /// Filled in Awake by looking up catalog skills by their internal names;
                /// FixedUpdate installs the primary, secondary and special ones as base skills.
                /// </summary>
                SkillDef primarySkillDef;
                SkillDef secondarySkillDef;
                SkillDef utilitySkillDef;
                SkillDef specialSkillDef;
                /// <summary>
                /// Base skill placed into a slot once its alternate option has been turned into an
                /// item, so the slot stops reporting the alternate's token.
                /// </summary>
                SkillDef noSkillDef;
                /// <summary>
                /// Body this component sits on, used for its skill locator and inventory on every
                /// tick.
                /// </summary>
                RoR2.CharacterBody myBody;

                /// <summary>
                /// Runs once per spawned instance, before the first FixedUpdate, so the cached
                /// SkillDefs and body reference are set before any slot is checked.
                /// </summary>
                public void Awake()
                {
                    primarySkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarPrimaryReplacement"));
                    secondarySkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarSecondaryReplacement"));
                    utilitySkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarUtilityReplacement"));
                    specialSkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarDetonatorSpecialReplacement"));
                    noSkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("Squawk"));
                    myBody = GetComponent<RoR2.CharacterBody>();
                }

                /// <summary>
                /// The first three checks handle the alternate options: a slot that reports a
                /// replacement token gets noSkillDef as base skill and the body gains one matching
                /// lunar item. The last three swap a default skill for the catalog skill when the
                /// body holds none of the matching item. Checks run in this order on each tick, so
                /// an item given above is already counted by the checks below.
                /// </summary>
                public void FixedUpdate()
                {
                    // Matches the literal skillNameToken set on the primary replacement SkillDef
                    // in Init; changing that string there breaks this match.
                    if (myBody.skillLocator.primary.skillNameToken == "Visions of Heresy")
                    {
                        myBody.skillLocator.primary.SetBaseSkill(noSkillDef);
                        // Given on each tick the token still matches. Example: choosing the
                        // primary alternate gives one item on the first tick, and after
                        // SetBaseSkill the slot shows noSkillDef's token, so no more are given as
                        // long as that token differs.
                        myBody.inventory.GiveItem(RoR2.RoR2Content.Items.LunarPrimaryReplacement);
                    }
                    if (myBody.skillLocator.secondary.skillNameToken == "Hooks of Heresy")
                    {
                        myBody.skillLocator.secondary.SetBaseSkill(noSkillDef);
                        myBody.inventory.GiveItem(RoR2.RoR2Content.Items.LunarSecondaryReplacement);
                    }
                    if (myBody.skillLocator.utility.skillNameToken == "Strides of Heresy")
                    {
                        myBody.skillLocator.utility.SetBaseSkill(noSkillDef);
                        myBody.inventory.GiveItem(RoR2.RoR2Content.Items.LunarUtilityReplacement);
                    }
                    // Runs only while the body holds zero of the item and the slot shows the
                    // default primary's token; holding one or more of the item leaves the slot
                    // untouched.
                    if (myBody.inventory.GetItemCount(RoR2.RoR2Content.Items.LunarPrimaryReplacement) == 0 && myBody.skillLocator.primary.skillNameToken == "Hungry Stare")
                    {
                        myBody.skillLocator.primary.SetBaseSkill(primarySkillDef);
                    }
                    if (myBody.inventory.GetItemCount(RoR2.RoR2Content.Items.LunarSecondaryReplacement) == 0 && myBody.skillLocator.secondary.skillNameToken == "Cutting Storm")
                    {
                        myBody.skillLocator.secondary.SetBaseSkill(secondarySkillDef);
                    }
                    // Checks the special slot against the LunarSpecialReplacement item count; none
                    // of the checks above give this item, so with an empty inventory the default
                    // special is swapped for the catalog skill on the first tick.
                    if (myBody.inventory.GetItemCount(RoR2.RoR2Content.Items.LunarSpecialReplacement) == 0 && myBody.skillLocator.special.skillNameToken == "Fall Apart")
                    {
                        myBody.skillLocator.special.SetBaseSkill(specialSkillDef);
                    }
                }
            }

            /// <summary>
            /// Builds and registers all content. Order matters: the body must exist before the
            /// display is cloned from its model and before skills are attached, and each entity
            /// state is registered before a SkillDef points at it. The hooks at the end are added
            /// with +=, so a second call would stack a second copy of each.
            /// </summary>
            internal static void Init()
            {
                //Create Body
                GameObject lilHereticBody = Tools.CreateBody("LilHeretic", "RoR2/Base/Heretic/HereticBody.prefab");

                // Added to the prefab rather than to a live object, so every body spawned from it
                // runs the skill-slot checks.
                lilHereticBody.AddComponent<LilHereticComponent>();

                //Create Display
                GameObject lilHereticDisplay = PrefabAPI.InstantiateClone(lilHereticBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject, "CalreTix/PlayerLilHereticDisplay");
                lilHereticDisplay.AddComponent<NetworkIdentity>();

                // Same model object the display was cloned from; the 0.7 scale shrinks the in-run
                // body, while the character-select display gets its own 0.3 scale when the
                // SurvivorDef is filled in.
                GameObject lilHereticModel = lilHereticBody.GetComponent<ModelLocator>().modelBaseTransform.gameObject;
                lilHereticModel.transform.localScale = Vector3.one * 0.7f;
                lilHereticModel.transform.Translate(new Vector3(0, 0, 0));

                //Modify Camera
                var cameraParams = lilHereticBody.GetComponent<CameraTargetParams>().cameraParams = new CharacterCameraParams();
                // The CharacterCameraParams created on the previous line replaces the prefab's, so
                // only the values set here are customised: the camera sits 2 units up and 9 units
                // behind, with no extra pivot offset.
                cameraParams.data.idealLocalCameraPos = new Vector3(0f, 2f, -9f);
                cameraParams.data.pivotVerticalOffset = 0f;

                //Modify Settings
                lilHereticBody.GetComponent<SetStateOnHurt>().canBeHitStunned = false;
                // Per-level growth is derived from the base values set just before it: levelDamage
                // = 12 * 0.2 = 2.4, levelMaxHealth = 120 * 0.3 = 36 and levelRegen = 1 * 0.2 = 0.2
                // per level, while crit and move speed do not grow.
                CharacterBody lilHereticBodyComponent = lilHereticBody.GetComponent<CharacterBody>();
                lilHereticBodyComponent.baseDamage = 12;
                lilHereticBodyComponent.levelDamage = lilHereticBodyComponent.baseDamage * 0.2f;
                lilHereticBodyComponent.baseCrit = 1f;
                lilHereticBodyComponent.levelCrit = 0f;
                lilHereticBodyComponent.baseMaxHealth = 120;
                lilHereticBodyComponent.levelMaxHealth = lilHereticBodyComponent.baseMaxHealth * 0.3f;
                lilHereticBodyComponent.baseMaxShield = 0;
                lilHereticBodyComponent.levelMaxShield = 0;
                lilHereticBodyComponent.baseArmor = 0;
                lilHereticBodyComponent.levelArmor = 0;
                lilHereticBodyComponent.baseRegen = 1f;
                lilHereticBodyComponent.levelRegen = lilHereticBodyComponent.baseRegen * 0.2f;
                lilHereticBodyComponent.baseMoveSpeed = 7;
                lilHereticBodyComponent.levelMoveSpeed = 0f;
                // Two jumps, and hit stun was turned off above, so damage never interrupts the
                // body with a stun state.
                lilHereticBodyComponent.baseJumpCount = 2;
                lilHereticBodyComponent.baseJumpPower = 15;
                lilHereticBodyComponent.baseAttackSpeed = 1f;
                lilHereticBodyComponent.baseNameToken = "Lil' Heretic Survivor";

                //Set up Palette
                Color[] palette = new Color[16];
                // Sixteen-entry palette handed to Tools.SpriteFromString for every icon below;
                // indices 13 and 14 keep the default Color value, and index 15 is fully
                // transparent.
                palette[0] = new Color(0, 0, 0);
                palette[1] = new Color(0.3f, 0, 0.3f);
                palette[2] = new Color(0.5f, 0, 0.5f);
                palette[3] = new Color(0.3f, 0, 0.5f);
                palette[4] = new Color(0.6f, 0.25f, 1);
                palette[5] = new Color(0.8f, 0.75f, 1);
                palette[6] = new Color(1f, 1f, 1f);
                palette[7] = new Color(0, 0.1f, 0.2f);
                palette[8] = new Color(0.6f, 0.7f, 1);
                palette[9] = new Color(0.5f, 0.5f, 0.7f);
                palette[10] = new Color(0.3f, 0.4f, 0.5f);
                palette[11] = new Color(0.15f, 0.2f, 0.25f);
                palette[12] = new Color(0.1f, 0.8f, 0.9f);
                palette[15] = new Color(0, 0, 0, 0);



                // Registers the body before its skills are attached; the calls below keep editing
                // this same prefab object.
                ContentAddition.AddBody(lilHereticBody);

                //Create Skills

                //Primary
                R2API.ContentAddition.AddEntityState<Skills.LilHereticPrimary>(out bool registered);

                // Each skill follows the same pattern: register its entity state, create a
                // SkillDef that points at it, set stocks, recharge and flags, then attach it to a
                // slot with Tools.AddSkill.
                SkillDef lilHereticPrimarySkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticPrimarySkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticPrimary));
                lilHereticPrimarySkillDef.activationStateMachineName = "Weapon";
                lilHereticPrimarySkillDef.baseMaxStock = 6;
                lilHereticPrimarySkillDef.baseRechargeInterval = 1f;
                lilHereticPrimarySkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticPrimarySkillDef.canceledFromSprinting = false;
                lilHereticPrimarySkillDef.cancelSprintingOnActivation = true;
                lilHereticPrimarySkillDef.dontAllowPastMaxStocks = false;
                lilHereticPrimarySkillDef.forceSprintDuringState = false;
                lilHereticPrimarySkillDef.fullRestockOnAssign = true;
                lilHereticPrimarySkillDef.interruptPriority = EntityStates.InterruptPriority.Any;
                lilHereticPrimarySkillDef.isCombatSkill = true;
                lilHereticPrimarySkillDef.mustKeyPress = false;
                // Six charges with a 1-second interval, and each recharge restores all six because
                // rechargeStock equals baseMaxStock; stockToConsume is 0, so the SkillDef itself
                // takes no stock on activation, while requiredStock 1 still blocks it at zero
                // stock.
                lilHereticPrimarySkillDef.rechargeStock = lilHereticPrimarySkillDef.baseMaxStock;
                lilHereticPrimarySkillDef.requiredStock = 1;
                lilHereticPrimarySkillDef.stockToConsume = 0;
                lilHereticPrimarySkillDef.skillDescriptionToken = "Fire a flurry of tracking shards that <style=cIsDamage>detonate</style> after a delay, dealing <style=cIsDamage>120% damage</style>. Hold up to 6 charges that reload after 1 second.";
                lilHereticPrimarySkillDef.skillName = "LILHERETIC_PRIMARY";
                // FixedUpdate compares against this exact string to detect that the default
                // primary is equipped.
                lilHereticPrimarySkillDef.skillNameToken = "Hungry Stare";
                lilHereticPrimarySkillDef.icon = Tools.SpriteFromString("0117102002111111100172000177777771102200177777773431020017357777555410013446477724370345666654370220710345666654200111000464437702100000005301777771114100100011177734643011100027745666541771031277346432777745717771402777355577177711777777457777777777777773", palette);

                // Index 0 here and index 1 for the replacement options further down put two
                // SkillDefs under each of the primary, secondary and utility slot names.
                Tools.AddSkill(lilHereticBody, lilHereticPrimarySkillDef, "primary", 0);


                //Secondary
                R2API.ContentAddition.AddEntityState<Skills.LilHereticSecondary>(out registered);

                SkillDef lilHereticSecondarySkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticSecondarySkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticSecondary));
                lilHereticSecondarySkillDef.activationStateMachineName = "Weapon";
                lilHereticSecondarySkillDef.baseMaxStock = 1;
                // One charge and a 1.5-second recharge, counted from when the state ends because
                // beginSkillCooldownOnSkillEnd is set.
                lilHereticSecondarySkillDef.baseRechargeInterval = 1.5f;
                lilHereticSecondarySkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticSecondarySkillDef.canceledFromSprinting = false;
                lilHereticSecondarySkillDef.cancelSprintingOnActivation = true;
                lilHereticSecondarySkillDef.dontAllowPastMaxStocks = false;
                lilHereticSecondarySkillDef.forceSprintDuringState = false;
                lilHereticSecondarySkillDef.fullRestockOnAssign = true;
                lilHereticSecondarySkillDef.interruptPriority = EntityStates.InterruptPriority.Skill;
                lilHereticSecondarySkillDef.isCombatSkill = true;
                lilHereticSecondarySkillDef.mustKeyPress = false;
                lilHereticSecondarySkillDef.rechargeStock = 1;
                lilHereticSecondarySkillDef.requiredStock = 1;
                lilHereticSecondarySkillDef.stockToConsume = 1;
                lilHereticSecondarySkillDef.skillDescriptionToken = "Charge up a ball of blades that repeatedly deals <style=cIsDamage>175% damage</style>. After a delay, explode and deal <style=cIsDamage>700% damage</style>. <style=cIsHealth>(Does not root.)</style>";
                lilHereticSecondarySkillDef.skillName = "LILHERETIC_SECONDARY";
                // Token matched by FixedUpdate for the default secondary.
                lilHereticSecondarySkillDef.skillNameToken = "Cutting Storm";
                lilHereticSecondarySkillDef.icon = Tools.SpriteFromString("7721000000001777720010000010022710020333330200021020370007332001010307333373320430377344454043166037355444550460063354400045052001665400006503200134666666040320312304066666410340230560004466641566404444030200100222400030200172000022220100027721000000000127", palette);

                Tools.AddSkill(lilHereticBody, lilHereticSecondarySkillDef, "secondary", 0);


                //Utility
                R2API.ContentAddition.AddEntityState<Skills.LilHereticUtility>(out registered);

                SkillDef lilHereticUtilitySkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticUtilitySkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticUtility));
                // Runs on the "Body" state machine, not "Weapon" like the other three default
                // skills, so it does not occupy the machine they share.
                lilHereticUtilitySkillDef.activationStateMachineName = "Body";
                lilHereticUtilitySkillDef.baseMaxStock = 1;
                lilHereticUtilitySkillDef.baseRechargeInterval = 3f;
                lilHereticUtilitySkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticUtilitySkillDef.canceledFromSprinting = false;
                // Neither cancels sprinting nor counts as a combat skill, unlike the primary and
                // secondary.
                lilHereticUtilitySkillDef.cancelSprintingOnActivation = false;
                lilHereticUtilitySkillDef.dontAllowPastMaxStocks = false;
                lilHereticUtilitySkillDef.forceSprintDuringState = false;
                lilHereticUtilitySkillDef.fullRestockOnAssign = true;
                lilHereticUtilitySkillDef.interruptPriority = EntityStates.InterruptPriority.PrioritySkill;
                lilHereticUtilitySkillDef.isCombatSkill = false;
                lilHereticUtilitySkillDef.mustKeyPress = false;
                lilHereticUtilitySkillDef.rechargeStock = lilHereticUtilitySkillDef.baseMaxStock;
                lilHereticUtilitySkillDef.requiredStock = 1;
                lilHereticUtilitySkillDef.stockToConsume = 1;
                // The healing figure is computed, not typed: Math.Floor(12.5 * 10) / 10 =
                // Math.Floor(125) / 10 = 12.5, so the text reads "12.5%".
                lilHereticUtilitySkillDef.skillDescriptionToken = "Fade away, becoming <style=cIsUtility>intangible</style> for 1.5 seconds and gaining <style=cIsUtility>130% movement speed</style>. <style=cIsHealing>Heal for " + (Math.Floor(12.5 * 10) / 10).ToString() + "% of your maximum health</style>.";
                lilHereticUtilitySkillDef.skillName = "LILHERETIC_UTILITY";
                lilHereticUtilitySkillDef.skillNameToken = "Darksneak";
                lilHereticUtilitySkillDef.icon = Tools.SpriteFromString("7117771000011177100177711110001701111773113220011710133200233200710143355204110071004654456000001000556444550001100254554645001710050444444001371045500444405337710250004000237771025400054023777710000405021117777332250200000177771000000000177777711101001177", palette);

                Tools.AddSkill(lilHereticBody, lilHereticUtilitySkillDef, "utility", 0);


                //Special
                R2API.ContentAddition.AddEntityState<Skills.LilHereticSpecial>(out registered);

                SkillDef lilHereticSpecialSkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticSpecialSkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticSpecial));
                lilHereticSpecialSkillDef.activationStateMachineName = "Weapon";
                lilHereticSpecialSkillDef.baseMaxStock = 1;
                // One charge with a 1-second recharge; the floor added later by the detonator hook
                // applies only to the catalog skill that FixedUpdate may put in this slot.
                lilHereticSpecialSkillDef.baseRechargeInterval = 1f;
                lilHereticSpecialSkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticSpecialSkillDef.canceledFromSprinting = false;
                lilHereticSpecialSkillDef.cancelSprintingOnActivation = false;
                lilHereticSpecialSkillDef.dontAllowPastMaxStocks = false;
                lilHereticSpecialSkillDef.forceSprintDuringState = false;
                lilHereticSpecialSkillDef.fullRestockOnAssign = true;
                lilHereticSpecialSkillDef.interruptPriority = EntityStates.InterruptPriority.PrioritySkill;
                lilHereticSpecialSkillDef.isCombatSkill = true;
                lilHereticSpecialSkillDef.mustKeyPress = false;
                lilHereticSpecialSkillDef.rechargeStock = lilHereticSpecialSkillDef.baseMaxStock;
                lilHereticSpecialSkillDef.requiredStock = 1;
                lilHereticSpecialSkillDef.stockToConsume = 1;
                lilHereticSpecialSkillDef.skillDescriptionToken = "Dealing damage adds a stack of <style=cIsUtility>Ruin</style>. Activating the skill detonates all <style=cIsUtility>Ruin</style> stacks at unlimited range, dealing <style=cIsDamage>300% damage</style> plus <style=cIsDamage>120% damage</style> per stack of <style=cIsUtility>Ruin</style>.";
                lilHereticSpecialSkillDef.skillName = "LILHERETIC_SPECIAL";
                // Token matched by FixedUpdate for the default special.
                lilHereticSpecialSkillDef.skillNameToken = "Fall Apart";
                lilHereticSpecialSkillDef.icon = Tools.SpriteFromString("7710277777777777776602177712722777660501710020017710204710060000771201474021066077711101727725627777771777712000766777777666036666367777643365066463617643433650654602163530365455510026353036566411002646343645150102064646364400610407636665472254477776665777", palette);

                Tools.AddSkill(lilHereticBody, lilHereticSpecialSkillDef, "special", 0);

                //Create Replacement Skills

                //Primary Replacement
                R2API.ContentAddition.AddEntityState<Skills.LilHereticPrimaryReplacement>(out registered);

                // The three replacement options all use one charge, a 1-second recharge and the
                // "Weapon" machine; FixedUpdate watches their tokens and, on detection, swaps the
                // slot's base skill and gives the matching lunar item.
                SkillDef lilHereticPrimaryReplacementSkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticPrimaryReplacementSkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticPrimaryReplacement));
                lilHereticPrimaryReplacementSkillDef.activationStateMachineName = "Weapon";
                lilHereticPrimaryReplacementSkillDef.baseMaxStock = 1;
                lilHereticPrimaryReplacementSkillDef.baseRechargeInterval = 1;
                lilHereticPrimaryReplacementSkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticPrimaryReplacementSkillDef.canceledFromSprinting = false;
                lilHereticPrimaryReplacementSkillDef.cancelSprintingOnActivation = true;
                lilHereticPrimaryReplacementSkillDef.dontAllowPastMaxStocks = false;
                lilHereticPrimaryReplacementSkillDef.forceSprintDuringState = false;
                lilHereticPrimaryReplacementSkillDef.fullRestockOnAssign = true;
                lilHereticPrimaryReplacementSkillDef.interruptPriority = EntityStates.InterruptPriority.Skill;
                lilHereticPrimaryReplacementSkillDef.isCombatSkill = true;
                lilHereticPrimaryReplacementSkillDef.mustKeyPress = false;
                lilHereticPrimaryReplacementSkillDef.rechargeStock = 1;
                lilHereticPrimaryReplacementSkillDef.requiredStock = 1;
                lilHereticPrimaryReplacementSkillDef.stockToConsume = 1;
                lilHereticPrimaryReplacementSkillDef.skillDescriptionToken = "Start the run with <style=cIsUtility>[Visions of Heresy]</style>.";
                lilHereticPrimaryReplacementSkillDef.skillName = "LILHERETIC_PRIMARY_R";
                // Must equal the string tested in FixedUpdate's first check, or choosing this
                // option gives no item.
                lilHereticPrimaryReplacementSkillDef.skillNameToken = "Visions of Heresy";
                lilHereticPrimaryReplacementSkillDef.icon = Tools.SpriteFromString("fffffffffffffffffffff888888ffffffff8877777788fffff807bb7666778ffff8779ab7666798ff807909b6777798ff807a97b7767798ff80077700777798ff800000000009a8ff800000000009a8ff80000000009aa8fff800000009aa8ffff80000099aaa8fffff89999aaa88fffffff8888888fffffffffffffffffffff", palette);

                // Same slot name as the default primary with index 1, making it the second option
                // for that slot.
                Tools.AddSkill(lilHereticBody, lilHereticPrimaryReplacementSkillDef, "primary", 1);


                //Secondary Replacement
                R2API.ContentAddition.AddEntityState<Skills.LilHereticSecondaryReplacement>(out registered);

                SkillDef lilHereticSecondaryReplacementSkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticSecondaryReplacementSkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticSecondaryReplacement));
                lilHereticSecondaryReplacementSkillDef.activationStateMachineName = "Weapon";
                lilHereticSecondaryReplacementSkillDef.baseMaxStock = 1;
                lilHereticSecondaryReplacementSkillDef.baseRechargeInterval = 1;
                lilHereticSecondaryReplacementSkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticSecondaryReplacementSkillDef.canceledFromSprinting = false;
                lilHereticSecondaryReplacementSkillDef.cancelSprintingOnActivation = true;
                lilHereticSecondaryReplacementSkillDef.dontAllowPastMaxStocks = false;
                lilHereticSecondaryReplacementSkillDef.forceSprintDuringState = false;
                lilHereticSecondaryReplacementSkillDef.fullRestockOnAssign = true;
                lilHereticSecondaryReplacementSkillDef.interruptPriority = EntityStates.InterruptPriority.Skill;
                lilHereticSecondaryReplacementSkillDef.isCombatSkill = true;
                lilHereticSecondaryReplacementSkillDef.mustKeyPress = false;
                lilHereticSecondaryReplacementSkillDef.rechargeStock = 1;
                lilHereticSecondaryReplacementSkillDef.requiredStock = 1;
                lilHereticSecondaryReplacementSkillDef.stockToConsume = 1;
                lilHereticSecondaryReplacementSkillDef.skillDescriptionToken = "Start the run with <style=cIsUtility>[Hooks of Heresy]</style>.";
                lilHereticSecondaryReplacementSkillDef.skillName = "LILHERETIC_SECONDARY_R";
                // Must equal the string tested in FixedUpdate's second check.
                lilHereticSecondaryReplacementSkillDef.skillNameToken = "Hooks of Heresy";
                lilHereticSecondaryReplacementSkillDef.icon = Tools.SpriteFromString("ffffff8f88ffffffffff882877888888fff8120070002228fff812070222558fffff80702568668ffff82702588868fffff810258fff8ffffff80258fffffffffff8088ffffffffff888008fffffffff834808ffffffffff834408fffffffffff83448ffffffffffff8348ffffffffffff8338fffffffffffff88fffffffffff", palette);

                Tools.AddSkill(lilHereticBody, lilHereticSecondaryReplacementSkillDef, "secondary", 1);


                //Utility Replacement
                R2API.ContentAddition.AddEntityState<Skills.LilHereticUtilityReplacement>(out registered);

                SkillDef lilHereticUtilityReplacementSkillDef = ScriptableObject.CreateInstance<SkillDef>();
                lilHereticUtilityReplacementSkillDef.activationState = new SerializableEntityStateType(typeof(Skills.LilHereticUtilityReplacement));
                // Uses the "Weapon" machine, unlike the default utility, which runs on "Body".
                lilHereticUtilityReplacementSkillDef.activationStateMachineName = "Weapon";
                lilHereticUtilityReplacementSkillDef.baseMaxStock = 1;
                lilHereticUtilityReplacementSkillDef.baseRechargeInterval = 1;
                lilHereticUtilityReplacementSkillDef.beginSkillCooldownOnSkillEnd = true;
                lilHereticUtilityReplacementSkillDef.canceledFromSprinting = false;
                lilHereticUtilityReplacementSkillDef.cancelSprintingOnActivation = true;
                lilHereticUtilityReplacementSkillDef.dontAllowPastMaxStocks = false;
                lilHereticUtilityReplacementSkillDef.forceSprintDuringState = false;
                lilHereticUtilityReplacementSkillDef.fullRestockOnAssign = true;
                lilHereticUtilityReplacementSkillDef.interruptPriority = EntityStates.InterruptPriority.Skill;
                lilHereticUtilityReplacementSkillDef.isCombatSkill = true;
                lilHereticUtilityReplacementSkillDef.mustKeyPress = false;
                lilHereticUtilityReplacementSkillDef.rechargeStock = 1;
                lilHereticUtilityReplacementSkillDef.requiredStock = 1;
                lilHereticUtilityReplacementSkillDef.stockToConsume = 1;
                lilHereticUtilityReplacementSkillDef.skillDescriptionToken = "Start the run with <style=cIsUtility>[Strides of Heresy]</style>.";
                lilHereticUtilityReplacementSkillDef.skillName = "LILHERETIC_UTILITY_R";
                // Must equal the string tested in FixedUpdate's third check.
                lilHereticUtilityReplacementSkillDef.skillNameToken = "Strides of Heresy";
                lilHereticUtilityReplacementSkillDef.icon = Tools.SpriteFromString("ffff8fff888ffffffff878887a78ffffff87777777978ffff8770777707078fff8707880807078ffff8708f8770a8ffffff8778f80a78fffffff88f87778ffffffffff87a778fffffffff879778f88ffffff87777788008ffff877a77800008ffff8777a0000008fffff8770000088fffffff8800088fffffffffff888ffffff", palette);

                Tools.AddSkill(lilHereticBody, lilHereticUtilityReplacementSkillDef, "utility", 1);

                //Create Survivor
                SurvivorDef lilHereticSurvivor = ScriptableObject.CreateInstance<SurvivorDef>();
                // Points the survivor at the body prefab built above, which already has its skills
                // and component.
                lilHereticSurvivor.bodyPrefab = lilHereticBody;
                lilHereticSurvivor.descriptionToken = "Lil' Heretic is a bite-sized version of Heretic. <style=cSub>\r\n\r\n" +
                    " < ! > Tips go here." + Environment.NewLine;
                // Display is the clone made from the body model before it was scaled; the next
                // line sets its scale to 0.3 for character select.
                lilHereticSurvivor.displayPrefab = lilHereticDisplay;
                lilHereticSurvivor.displayPrefab.transform.localScale = Vector3.one * 0.3f;
                lilHereticSurvivor.primaryColor = new Color(0.6f, 0, 0.4f);
                // Survivors are sorted by this value in character select, so 44.44 decides where
                // this one appears among the others.
                lilHereticSurvivor.desiredSortPosition = 44.44f;
                lilHereticSurvivor.displayNameToken = "Lil' Heretic";
                // Registered after every skill is attached, so the survivor's body is complete
                // when it enters the catalog.
                ContentAddition.AddSurvivorDef(lilHereticSurvivor);

                // Runs the original OnEnter first, then overwrites the private duration field to
                // 1.5 by reflection, so anything orig computed from duration during OnEnter used
                // the earlier value. It applies to every GhostUtilitySkillState, whichever body
                // enters it.
                On.EntityStates.GhostUtilitySkillState.OnEnter += (orig, self) =>
                {
                    orig(self);
                    self.SetFieldValue<float>("duration", 1.5f);
                };
                // Logs the state's current duration on each physics tick, then runs the original
                // FixedUpdate.
                On.EntityStates.GhostUtilitySkillState.FixedUpdate += (orig, self) => { MonoBehaviour.print("Duration: " + self.GetFieldValue<float>("duration").ToString()); orig(self); };
                // These five hooks wrap getters of the lunar replacement SkillDefs and return at
                // least a fixed floor; they change the values for every body using those skills.
                On.RoR2.Skills.LunarPrimaryReplacementSkill.GetRechargeInterval += LunarPrimaryReplacementSkill_GetRechargeInterval;
                On.RoR2.Skills.LunarPrimaryReplacementSkill.GetMaxStock += LunarPrimaryReplacementSkill_GetMaxStock;
                On.RoR2.Skills.LunarPrimaryReplacementSkill.GetRechargeStock += LunarPrimaryReplacementSkill_GetRechargeStock;
                On.RoR2.Skills.LunarSecondaryReplacementSkill.GetRechargeInterval += LunarSecondaryReplacementSkill_GetRechargeInterval;
                On.RoR2.Skills.LunarDetonatorSkill.GetRechargeInterval += LunarDetonatorSkill_GetRechargeInterval;
            }

            /// <summary>
            /// Returns the original recharge stock, but never less than 6: orig 2 gives 6, orig 6
            /// gives 6, orig 9 gives 9.
            /// </summary>
            private static int LunarPrimaryReplacementSkill_GetRechargeStock(On.RoR2.Skills.LunarPrimaryReplacementSkill.orig_GetRechargeStock orig, RoR2.Skills.LunarPrimaryReplacementSkill self, RoR2.GenericSkill skillSlot)
            {
                int stock = orig(self, skillSlot);
                if (stock > 6)
                {
                    return stock;
                }
                return 6;
            }

            /// <summary>
            /// Same floor of 6 on maximum stock, matching the six charges of the default primary.
            /// </summary>
            private static int LunarPrimaryReplacementSkill_GetMaxStock(On.RoR2.Skills.LunarPrimaryReplacementSkill.orig_GetMaxStock orig, RoR2.Skills.LunarPrimaryReplacementSkill self, RoR2.GenericSkill skillSlot)
            {
                int stock = orig(self, skillSlot);
                if (stock > 6)
                {
                    return stock;
                }
                return 6;
            }

            /// <summary>
            /// Floor of 1 second on the recharge interval: an original 0.5 becomes 1, while 2.0
            /// passes through unchanged.
            /// </summary>
            private static float LunarPrimaryReplacementSkill_GetRechargeInterval(On.RoR2.Skills.LunarPrimaryReplacementSkill.orig_GetRechargeInterval orig, RoR2.Skills.LunarPrimaryReplacementSkill self, RoR2.GenericSkill skillSlot)
            {
                float interval = orig(self, skillSlot);
                if (interval > 1)
                {
                    return interval;
                }
                return 1;
            }

            /// <summary>
            /// Floor of 5 seconds: an original 3 becomes 5, and 7 stays 7.
            /// </summary>
            private static float LunarSecondaryReplacementSkill_GetRechargeInterval(On.RoR2.Skills.LunarSecondaryReplacementSkill.orig_GetRechargeInterval orig, RoR2.Skills.LunarSecondaryReplacementSkill self, RoR2.GenericSkill skillSlot)
            {
                float interval = orig(self, skillSlot);
                if (interval > 5)
                {
                    return interval;
                }
                return 5;
            }

            /// <summary>
            /// Floor of 8 seconds on the detonator's interval: an original 6 becomes 8, and 10
            /// stays 10.
            /// </summary>
            private static float LunarDetonatorSkill_GetRechargeInterval(On.RoR2.Skills.LunarDetonatorSkill.orig_GetRechargeInterval orig, RoR2.Skills.LunarDetonatorSkill self, RoR2.GenericSkill skillSlot)
            {
                float interval = orig(self, skillSlot);
                if (interval > 8)
                {
                    return interval;
                }
                return 8;
            }
        }
    }
}
