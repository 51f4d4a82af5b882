/*
 * Registers a playable survivor built from a clone of the HereticBody prefab when the BepInEx
 * plugin wakes, and changes values returned by several lunar skill classes across the whole game.
 * Awake clones and scales the body, sets its camera, makes a display clone and a single default
 * skin, then removes the cloned skills and rebuilds four skill slots, each with a new skill
 * family. It paints seven 16 by 16 icons from digit strings and a shared palette and builds seven
 * skill definitions that use them. It then fills the families, giving primary, secondary and
 * utility a second variant. Last, it installs hooks that raise the lunar skills' returned values
 * to minimums and set a default ghost utility duration.
 */
using BepInEx;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Projectile;
using RoR2.Orbs;
using RoR2.Skills;
using UnityEngine.Networking;
using UnityEngine;

using EntityStates;
using System;
using System.Linq;
using System.Security;
using System.Security.Permissions;

namespace LilHeretic
{
    /// <summary>
    /// These submodule dependencies make R2API load the survivor, loadout and prefab helpers that
    /// Awake calls; without them those API calls would not be set up.
    /// </summary>
    [R2APISubmoduleDependency(nameof(SurvivorAPI))]
    [R2APISubmoduleDependency(nameof(LoadoutAPI))]
    [R2APISubmoduleDependency(nameof(PrefabAPI))]

    [BepInDependency("com.bepis.r2api")]
    [BepInPlugin("com.Taldatia.LilHeretic", "Little Heretic Survivor", "0.0.3")]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    public class LilHeretic : BaseUnityPlugin
    {
        /// <summary>
        /// The cloned body prefab that all of Awake's setup writes into; it is also handed to the
        /// survivor definition as its body.
        /// </summary>
        GameObject myCharacter;
        /// <summary>
        /// Unity calls this once when the plugin object is created, so everything below runs a
        /// single time before any run starts. Steps go in order: body, display, skin, skills,
        /// stats, survivor, icons, skill definitions, families, then hooks.
        /// </summary>
        public void Awake()
        {
            // Body Setup Start ==========================================================================================================================================
            myCharacter = PrefabAPI.InstantiateClone(Resources.Load<GameObject>("Prefabs/CharacterBodies/HereticBody"), "Prefabs/Custom/LilHereticBody");
            // Added to the prefab, so every body spawned from it carries this component.
            myCharacter.AddComponent<LilHereticComponent>();

            // Skeleton
            GameObject model = myCharacter.GetComponent<ModelLocator>().modelBaseTransform.gameObject;
            // Scales the model base to 70% of the Heretic's size; the display clone below copies
            // this object and then sets its own scale.
            model.transform.localScale = Vector3.one * 0.7f;

            myCharacter.GetComponent<CharacterBody>().aimOriginTransform.Translate(new Vector3(/*right/left*/0f,/*up/down*/0f,/*forward/backward*/0f));

            // Correcting Camera Height
            myCharacter.GetComponent<CameraTargetParams>().cameraParams.standardLocalCameraPos = Resources.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody").GetComponent<CameraTargetParams>().cameraParams.standardLocalCameraPos;
            // Raises the camera pivot one unit above the copied Commando camera position. The
            // position is a Vector3, a struct, so the assignment above copies the value and the
            // Commando prefab is not tied to later edits.
            myCharacter.GetComponent<CameraTargetParams>().cameraParams.pivotVerticalOffset = 1f;

            // Display Setup Start =======================================================================================================================================
            GameObject displayPrefab = PrefabAPI.InstantiateClone(model, "Prefabs/Custom/LilHereticDisplay");
            // The clone starts with the 0.7 scale set above, and this overrides it to 0.5, so the
            // selection screen model is smaller than the in-game body.
            displayPrefab.transform.localScale = Vector3.one * 0.5f;
            // Added to the display clone for Unity networking.
            displayPrefab.AddComponent<NetworkIdentity>();

            // Skin Setup Start ==========================================================================================================================================
            GameObject skinmodel = myCharacter.GetComponentInChildren<ModelLocator>().modelTransform.gameObject;
            // These components come from the object at modelTransform, which the skin definition
            // below uses as its root.
            CharacterModel charmodel = skinmodel.GetComponent<CharacterModel>();
            ModelSkinController skinController = skinmodel.GetComponent<ModelSkinController>();
            ChildLocator childLocator = skinmodel.GetComponent<ChildLocator>();
            SkinnedMeshRenderer mainRenderer = Reflection.GetFieldValue<SkinnedMeshRenderer>(charmodel, "mainSkinnedMeshRenderer");

            // The skin keeps the model's current renderer infos and has no mesh, ghost or minion
            // replacements or object activations, so it shows the cloned model unchanged. The icon
            // is one grey colour in all four slots.
            SkinDef defaultSkin = LoadoutAPI.CreateNewSkinDef(new LoadoutAPI.SkinDefInfo
            {
                BaseSkins = Array.Empty<SkinDef>(),
                GameObjectActivations = Array.Empty<SkinDef.GameObjectActivation>(),
                Icon = LoadoutAPI.CreateSkinIcon(new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f), new Color(0.5f, 0.5f, 0.5f)),
                MeshReplacements = new SkinDef.MeshReplacement[0],
                ProjectileGhostReplacements = new SkinDef.ProjectileGhostReplacement[0],
                MinionSkinReplacements = new SkinDef.MinionSkinReplacement[0],
                Name = "skinLilHereticDefault",
                NameToken = "skinLilHereticDefault",
                RendererInfos = charmodel.baseRendererInfos,
                RootObject = skinmodel,
            }); // Created "Default" Skin Def.
            // Replacing the whole array leaves this the only skin the cloned controller offers;
            // the Heretic's own skins are dropped from the clone.
            skinController.skins = new SkinDef[] { defaultSkin }; // Assign Skin Def to Skin Controller.

            // Skill Setup Start ==========================================================================================================================================
            GenericSkill[] oldSkills = myCharacter.GetComponentsInChildren<GenericSkill>();
            // The cloned Heretic skills are removed so that only the four slots built below
            // remain.
            foreach (GenericSkill skill in oldSkills)
            {
                // DestroyImmediate removes each component at once, whereas Destroy waits for the
                // end of the frame. The removal must finish before new GenericSkill components are
                // added, or the old ones would still be attached.
                DestroyImmediate(skill);
            }
            SkillLocator skillLocator = myCharacter.GetComponent<SkillLocator>();
            // The locator's private list of skills is reset to an empty array through reflection
            // so it does not keep referring to the removed components.
            Reflection.SetFieldValue(skillLocator, "allSkills", new GenericSkill[0]);
            // Primary Skill
            skillLocator.primary = myCharacter.AddComponent<GenericSkill>();  // AddComponent Generic Skill moved here because we don't want the initial DestroyImmediate to delete it.
            SkillFamily primarySkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            // Each family starts with one empty variant; index 0 is filled once the skill
            // definitions exist, and the array is grown afterwards for second choices.
            primarySkillFamily.variants = new SkillFamily.Variant[1];
            // The family is registered now, before its variants are filled; the same object is
            // changed later, so the registration sees the final variants.
            LoadoutAPI.AddSkillFamily(primarySkillFamily);
            // The private backing field is written through reflection, so reading skillFamily
            // later gives back this same family object.
            Reflection.SetFieldValue(skillLocator.primary, "_skillFamily", primarySkillFamily);
            // Secondary Skill
            skillLocator.secondary = myCharacter.AddComponent<GenericSkill>();
            SkillFamily secondarySkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            secondarySkillFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(secondarySkillFamily);
            // Secondary, utility and special repeat the primary pattern: add a GenericSkill, make
            // a one-variant family, register it, then set the private field.
            Reflection.SetFieldValue(skillLocator.secondary, "_skillFamily", secondarySkillFamily);
            // Utility Skill
            skillLocator.utility = myCharacter.AddComponent<GenericSkill>();
            SkillFamily utilitySkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            utilitySkillFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(utilitySkillFamily);
            Reflection.SetFieldValue(skillLocator.utility, "_skillFamily", utilitySkillFamily);
            // Special Skill
            skillLocator.special = myCharacter.AddComponent<GenericSkill>();
            SkillFamily specialSkillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            specialSkillFamily.variants = new SkillFamily.Variant[1];
            LoadoutAPI.AddSkillFamily(specialSkillFamily);
            Reflection.SetFieldValue(skillLocator.special, "_skillFamily", specialSkillFamily);

            // Balancing and Positions Start =============================================================================================================================
            CharacterBody body = myCharacter.GetComponent<CharacterBody>();
            // Each per-level value below is derived from its base, so changing a base also changes
            // its growth. Here 12 × 0.2 gives 2.4 damage per level.
            body.baseDamage = 12f;
            body.levelDamage = body.baseDamage * 0.2f;
            // 1 base crit with no crit gained per level.
            body.baseCrit = 1f;
            body.levelCrit = 0f;
            body.baseMaxHealth = 120f;
            // 120 × 0.3 gives 36 maximum health per level.
            body.levelMaxHealth = body.baseMaxHealth * 0.3f;
            body.baseArmor = 0f;
            body.levelArmor = 0f;
            body.baseRegen = 1;
            // 1 × 0.2 gives 0.2 regen per level.
            body.levelRegen = body.baseRegen * 0.2f;
            body.baseMoveSpeed = 7f;
            body.levelMoveSpeed = 0f;
            body.baseAttackSpeed = 1;
            // Two jumps, so the body can jump once more in the air.
            body.baseJumpCount = 2;
            // Setting name on a component renames its GameObject, so the body prefab object gets
            // this name.
            body.name = "Lil' Heretic Survivor";

            // Survivor
            SurvivorDef newSurvivor = ScriptableObject.CreateInstance<SurvivorDef>();
            // The survivor points at the same prefab that all setup above changed, and its display
            // prefab is the 0.5-scaled clone.
            newSurvivor.bodyPrefab = myCharacter;
            newSurvivor.descriptionToken = "Lil' Heretic. <style=cSub>\r\n\r\n < ! > Tips go here." + Environment.NewLine;
            newSurvivor.displayPrefab = displayPrefab;
            newSurvivor.primaryColor = new Color(0.5f, 0.5f, 0.5f);
            // Sets where this survivor falls in the selection order compared with other survivors'
            // sort values.
            newSurvivor.desiredSortPosition = 44.44f;
            newSurvivor.displayNameToken = "Lil' Heretic"; // Do mind that this displays upper-case on the selection pod.
            // Hands the definition to R2API, which adds the survivor to the game's list.
            SurvivorAPI.AddSurvivor(newSurvivor);

            // Error Icon Start =======================================================================================================

            Sprite icon1;
            // Each of these icons is used by exactly one skill definition below: icon1 primary,
            // icon2 second primary, icon3 secondary, icon4 second secondary, icon5 utility, icon6
            // second utility, icon7 special.
            Sprite icon2;
            Sprite icon3;
            Sprite icon4;
            Sprite icon5;
            Sprite icon6;
            Sprite icon7;

            // Ten colours, indexed 0 to 9, so any single decimal digit is a valid index. Index 9
            // has alpha 0, so its pixels are see-through.
            Color[] palette = new Color[] // Palette referenced by the digits of the pixel strings below.
                {
                    new Color(0.0f,0.0f,0.0f),   // 0 Outline [Black]
                    new Color(0.3f,0.0f,0.3f),   // 1 Ridge Outline
                    new Color(0.5f,0.0f,0.5f),   // 2 Ridge
                    new Color(0.3f,0.0f,0.5f),   // 3 Slash
                    new Color(0.6f,0.25f,1.0f),  // 4 Skin Tone Shade
                    new Color(0.8f,0.75f,1.0f),  // 5 Skin Tone
                    new Color(1.0f,1.0f,1.0f),   // 6 Glowy Bits
                    new Color(0.0f,0.1f,0.2f),   // 7 Under Wound
                    new Color(0.1f,0.8f,0.9f),   // 8 Wound
                    new Color(0.0f,0.0f,0.0f,0f) // 9 Transparent
                };

            // Each string is read as 256 single digits, one for every pixel of a 16 by 16 texture.
            // Every string needs at least 256 characters and each read character must be a digit:
            // a non-digit makes int.Parse throw, and a short string makes Substring throw.
            string pixline1 = "0117102002111111100172000177777771102200177777773431020017357777555410013446477724370345666654370220710345666654200111000464437702100000005301777771114100100011177734643011100027745666541771031277346432777745717771402777355577177711777777457777777777777773"; // Normal
            string pixline2 = "9999999999999999999998888889999999988777777889999980122766677899998115427666758998015052677775899801451277677589980011100777758998000000000054899800000000005489980000000005448999800000005448999980000055444899999855554448899999998888888999999999999999999999"; // Eye STARE Up
            string pixline3 = "7721000000001777720010000010022710020333330200021020370007332001010307333373320430377344454043166037355444550460063354400045052001665400006503200134666666040320312304066666410340230560004466641566404444030200100222400030200172000022220100027721000000000127"; // Ghostly Out STARE Right
            string pixline4 = "9999998988999999999988287788888899981200700022289998120702225589999980702568668999982702588868999998102589998999999802589999999999980889999999999888008999999999834808999999999983440899999999999834489999999999998348999999999999833899999999999998899999999999"; // Dripping
            string pixline5 = "7117771000011177100177711110001701111773113220011710133200233200710143355204110071004654456000001000556444550001100254554645001710050444444001371045500444405337710250004000237771025400054023777710000405021117777332250200000177771000000000177777711101001177"; // max robe and ahoge
            string pixline6 = "9998999888999999998788877789999998777777747899998770777707078999870788080707899998708987704899999987789804789999999889877789999999999874778999999999877778988999999877777880089999877477800008999987774000000899999877000008899999998800088999999999998889999999"; // Blungodski
            string pixline7 = "7710277777777777776602177712722777660501710020017710204710060000771201474021066077711101727725627777771777712000766777777666036666367777643365066463617643433650654602163530365455510026353036566411002646343645150102064646364400610407636665472254477776665777"; // Attack Jaws

            // Creating Textures, filled from the digit strings: string.Substring(index, 1) parsed to a palette index.
            Texture2D tex1 = new Texture2D(16, 16, TextureFormat.RGBA32, false); // Creating Tex2d size and format to be applied later.
            Texture2D tex2 = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            Texture2D tex3 = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            Texture2D tex4 = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            Texture2D tex5 = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            Texture2D tex6 = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            Texture2D tex7 = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            // Point filtering keeps each pixel a hard square when the small icon is drawn larger,
            // instead of blending neighbours.
            tex1.filterMode = FilterMode.Point; // SPRITE FILTER MODE .
            tex2.filterMode = FilterMode.Point;
            tex3.filterMode = FilterMode.Point;
            tex4.filterMode = FilterMode.Point;
            tex5.filterMode = FilterMode.Point;
            tex6.filterMode = FilterMode.Point;
            tex7.filterMode = FilterMode.Point;
            // Clamp stops pixels from the far edge wrapping round and bleeding into the border
            // when the icon is sampled.
            tex1.wrapMode = TextureWrapMode.Clamp; // SPRITE Wrap MODE
            tex2.wrapMode = TextureWrapMode.Clamp;
            tex3.wrapMode = TextureWrapMode.Clamp;
            tex4.wrapMode = TextureWrapMode.Clamp;
            tex5.wrapMode = TextureWrapMode.Clamp;
            tex6.wrapMode = TextureWrapMode.Clamp;
            tex7.wrapMode = TextureWrapMode.Clamp;
            // column and row place the pixel in the texture, and digit is the running index
            // shared by all seven strings.
            int column = 0; // Stored data for pixel numbers to increment, digit is for string marker.
            int row = 0;
            int digit = 0;
            while (row < 16)     // This reads 16 lines.
            {
                column = 0;
                while (column < 16)  // Reads 16 digits per line and stores it into column.
                {
                    // Unity texture row 0 is the bottom row, so the first 16 digits of each string
                    // fill the bottom of the texture. All seven strings are read at the same digit
                    // index in one pass.
                    tex1.SetPixel(column, row, palette[int.Parse(pixline1.Substring(digit, 1))]); // CN-PAL[Char to Int(Substring(index, 1))]
                    tex2.SetPixel(column, row, palette[int.Parse(pixline2.Substring(digit, 1))]);
                    tex3.SetPixel(column, row, palette[int.Parse(pixline3.Substring(digit, 1))]);
                    tex4.SetPixel(column, row, palette[int.Parse(pixline4.Substring(digit, 1))]);
                    tex5.SetPixel(column, row, palette[int.Parse(pixline5.Substring(digit, 1))]);
                    tex6.SetPixel(column, row, palette[int.Parse(pixline6.Substring(digit, 1))]);
                    tex7.SetPixel(column, row, palette[int.Parse(pixline7.Substring(digit, 1))]);
                    // digit is never reset inside the outer loop, so after row r column c it reads
                    // digit r × 16 + c. For example, row 2 column 3 reads digit 35.
                    digit++;
                    column++;
                }
                row++;
            }
            // APPLY COLORS.
            tex1.Apply();
            tex2.Apply();
            tex3.Apply();
            tex4.Apply();
            tex5.Apply();
            tex6.Apply();
            tex7.Apply();
            // CREATE SPRITE.
            icon1 = Sprite.Create(tex1, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
            icon2 = Sprite.Create(tex2, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
            icon3 = Sprite.Create(tex3, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
            icon4 = Sprite.Create(tex4, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
            icon5 = Sprite.Create(tex5, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
            icon6 = Sprite.Create(tex6, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
            icon7 = Sprite.Create(tex7, new Rect(0.0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);

            // Error Icon End =======================================================================================================

            LoadoutAPI.AddSkill(typeof(LilHereticPrimary));
            SkillDef primarySkillDef = ScriptableObject.CreateInstance<SkillDef>();
            primarySkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticPrimary));
            // Runs on the body's Weapon state machine, which the secondary and special also use.
            primarySkillDef.activationStateMachineName = "Weapon";
            // The primary holds up to 6 charges, and recharge stock is set from that value, so one
            // completed 1-second recharge adds 6 stock, not 1.
            primarySkillDef.baseMaxStock = 6;
            primarySkillDef.baseRechargeInterval = 1f;
            // The recharge timer starts only once the activated state ends, not when the skill is
            // pressed.
            primarySkillDef.beginSkillCooldownOnSkillEnd = true;
            primarySkillDef.canceledFromSprinting = false;
            primarySkillDef.cancelSprintingOnActivation = true;
            primarySkillDef.dontAllowPastMaxStocks = false;
            primarySkillDef.forceSprintDuringState = false;
            primarySkillDef.fullRestockOnAssign = true;
            // Any lets any other state interrupt this one; the other skills here use Skill or
            // PrioritySkill.
            primarySkillDef.interruptPriority = InterruptPriority.Any;
            primarySkillDef.isCombatSkill = true;
            // With mustKeyPress false, holding the button keeps activating the skill while stock
            // remains.
            primarySkillDef.mustKeyPress = false;
            primarySkillDef.rechargeStock = primarySkillDef.baseMaxStock;
            primarySkillDef.requiredStock = 1;
            primarySkillDef.stockToConsume = 1;
            primarySkillDef.skillDescriptionToken = "Fire a flurry of tracking shards that <style=cIsDamage>detonate</style> after a delay, dealing <style=cIsDamage>120% damage</style>. Hold up to 6 charges that reload after 1 second.";
            primarySkillDef.skillName = "LILHERETIC_PRIMARY";
            primarySkillDef.skillNameToken = "Hungry Stare";
            primarySkillDef.icon = icon1;

            LoadoutAPI.AddSkill(typeof(LilHereticPrimaryReplacement));
            SkillDef primarySkillDef1 = ScriptableObject.CreateInstance<SkillDef>();
            primarySkillDef1.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticPrimaryReplacement));
            primarySkillDef1.activationStateMachineName = "Weapon";
            // One charge with a 1-second interval. Requires one stock to activate but consumes
            // none.
            primarySkillDef1.baseMaxStock = 1;
            primarySkillDef1.baseRechargeInterval = 1f;
            primarySkillDef1.beginSkillCooldownOnSkillEnd = true;
            primarySkillDef1.canceledFromSprinting = false;
            primarySkillDef1.cancelSprintingOnActivation = true;
            primarySkillDef1.dontAllowPastMaxStocks = false;
            primarySkillDef1.forceSprintDuringState = false;
            primarySkillDef1.fullRestockOnAssign = true;
            // Skill priority, so only states at that priority or higher can interrupt it.
            primarySkillDef1.interruptPriority = InterruptPriority.Skill;
            primarySkillDef1.isCombatSkill = true;
            primarySkillDef1.mustKeyPress = false;
            primarySkillDef1.rechargeStock = 1;
            primarySkillDef1.requiredStock = 1;
            primarySkillDef1.stockToConsume = 0;
            primarySkillDef1.skillDescriptionToken = "Start the run with <style=cIsUtility>Visions of Heresy</style>.";
            primarySkillDef1.skillName = "LILHERETIC_PRIMARY_2";
            primarySkillDef1.skillNameToken = "Visions of Heresy";
            primarySkillDef1.icon = icon2;

            LoadoutAPI.AddSkill(typeof(LilHereticSecondary));
            SkillDef secondarySkillDef = ScriptableObject.CreateInstance<SkillDef>();
            secondarySkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticSecondary));
            secondarySkillDef.activationStateMachineName = "Weapon";
            secondarySkillDef.baseMaxStock = 1;
            // One charge with a 1.5-second recharge that starts after the state ends.
            secondarySkillDef.baseRechargeInterval = 1.5f;
            secondarySkillDef.beginSkillCooldownOnSkillEnd = true;
            secondarySkillDef.canceledFromSprinting = false;
            secondarySkillDef.cancelSprintingOnActivation = true;
            secondarySkillDef.dontAllowPastMaxStocks = false;
            secondarySkillDef.forceSprintDuringState = false;
            secondarySkillDef.fullRestockOnAssign = true;
            secondarySkillDef.interruptPriority = InterruptPriority.Skill;
            secondarySkillDef.isCombatSkill = true;
            secondarySkillDef.mustKeyPress = false;
            secondarySkillDef.rechargeStock = 1;
            secondarySkillDef.requiredStock = 1;
            secondarySkillDef.stockToConsume = 1;
            secondarySkillDef.skillDescriptionToken = "Charge up a ball of blades that repeatedly deals <style=cIsDamage>175% damage</style>. After a delay, explode and deal <style=cIsDamage>700% damage</style>. Does not <style=cIsUtility>root</style>.";
            secondarySkillDef.skillName = "LILHERETIC_SECONDARY";
            secondarySkillDef.skillNameToken = "Cutting Storm";
            secondarySkillDef.icon = icon3;

            LoadoutAPI.AddSkill(typeof(LilHereticSecondaryReplacement));
            SkillDef secondarySkillDef1 = ScriptableObject.CreateInstance<SkillDef>();
            secondarySkillDef1.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticSecondaryReplacement));
            secondarySkillDef1.activationStateMachineName = "Weapon";
            secondarySkillDef1.baseMaxStock = 1;
            secondarySkillDef1.baseRechargeInterval = 1.5f;
            secondarySkillDef1.beginSkillCooldownOnSkillEnd = true;
            secondarySkillDef1.canceledFromSprinting = false;
            secondarySkillDef1.cancelSprintingOnActivation = true;
            secondarySkillDef1.dontAllowPastMaxStocks = false;
            secondarySkillDef1.forceSprintDuringState = false;
            secondarySkillDef1.fullRestockOnAssign = true;
            secondarySkillDef1.interruptPriority = InterruptPriority.Skill;
            secondarySkillDef1.isCombatSkill = true;
            secondarySkillDef1.mustKeyPress = false;
            secondarySkillDef1.rechargeStock = 1;
            secondarySkillDef1.requiredStock = 1;
            secondarySkillDef1.stockToConsume = 1;
            secondarySkillDef1.skillDescriptionToken = "Start the run with <style=cIsUtility>Hooks of Heresy</style>.";
            secondarySkillDef1.skillName = "LILHERETIC_SECONDARY_2";
            secondarySkillDef1.skillNameToken = "Hooks of Heresy";
            secondarySkillDef1.icon = icon4;

            LoadoutAPI.AddSkill(typeof(LilHereticUtility));
            SkillDef utilitySkillDef = ScriptableObject.CreateInstance<SkillDef>();
            utilitySkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticUtility));
            // Runs on the Body state machine, not Weapon, so it is kept apart from the state
            // machine that the attack skills use.
            utilitySkillDef.activationStateMachineName = "Body";
            utilitySkillDef.baseMaxStock = 1;
            utilitySkillDef.baseRechargeInterval = 3f;
            utilitySkillDef.beginSkillCooldownOnSkillEnd = true;
            utilitySkillDef.canceledFromSprinting = false;
            utilitySkillDef.cancelSprintingOnActivation = false;
            utilitySkillDef.dontAllowPastMaxStocks = false;
            utilitySkillDef.forceSprintDuringState = false;
            utilitySkillDef.fullRestockOnAssign = true;
            utilitySkillDef.interruptPriority = InterruptPriority.PrioritySkill;
            // Not marked as a combat skill, unlike the primary, secondary and special.
            utilitySkillDef.isCombatSkill = false;
            utilitySkillDef.mustKeyPress = false;
            utilitySkillDef.rechargeStock = 1;
            utilitySkillDef.requiredStock = 1;
            utilitySkillDef.stockToConsume = 1;
            // Math.Floor(125.0) is 125, and dividing by 10 gives 12.5, so the text reads "Heal for
            // 12.5% ...". The double is turned into a string in the current culture, which decides
            // the decimal separator.
            utilitySkillDef.skillDescriptionToken = "Fade away, becoming <style=cIsUtility>intangible</style> for 1.5 seconds and gaining <style=cIsUtility>130% movement speed</style>. <style=cIsHealing>Heal for " + Math.Floor(125.0) / 10.0 + "% of your maximum health</style>.";
            utilitySkillDef.skillName = "LILHERETIC_UTILITY";
            utilitySkillDef.skillNameToken = "Darksneak";
            utilitySkillDef.icon = icon5;

            LoadoutAPI.AddSkill(typeof(LilHereticUtilityReplacement));
            SkillDef utilitySkillDef1 = ScriptableObject.CreateInstance<SkillDef>();
            utilitySkillDef1.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticUtilityReplacement));
            // Uses the Body state machine like the main utility, with a shorter 1-second recharge.
            utilitySkillDef1.activationStateMachineName = "Body";
            utilitySkillDef1.baseMaxStock = 1;
            utilitySkillDef1.baseRechargeInterval = 1f;
            utilitySkillDef1.beginSkillCooldownOnSkillEnd = true;
            utilitySkillDef1.canceledFromSprinting = false;
            utilitySkillDef1.cancelSprintingOnActivation = false;
            utilitySkillDef1.dontAllowPastMaxStocks = false;
            utilitySkillDef1.forceSprintDuringState = false;
            utilitySkillDef1.fullRestockOnAssign = true;
            utilitySkillDef1.interruptPriority = InterruptPriority.PrioritySkill;
            utilitySkillDef1.isCombatSkill = false;
            // mustKeyPress is true, so holding the button does not trigger it again; each use
            // needs a fresh press.
            utilitySkillDef1.mustKeyPress = true;
            utilitySkillDef1.rechargeStock = 1;
            utilitySkillDef1.requiredStock = 1;
            utilitySkillDef1.stockToConsume = 1;
            utilitySkillDef1.skillDescriptionToken = "Start the run with <style=cIsUtility>Strides of Heresy</style>.";
            utilitySkillDef1.skillName = "LILHERETIC_UTILITY_2";
            utilitySkillDef1.skillNameToken = "Strides of Heresy";
            utilitySkillDef1.icon = icon6;

            LoadoutAPI.AddSkill(typeof(LilHereticSpecial));
            SkillDef specialSkillDef = ScriptableObject.CreateInstance<SkillDef>();
            specialSkillDef.activationState = new EntityStates.SerializableEntityStateType(typeof(LilHereticSpecial));
            // Special runs on the Weapon machine, keeps sprinting on activation, and has a
            // 1-second recharge.
            specialSkillDef.activationStateMachineName = "Weapon";
            specialSkillDef.baseMaxStock = 1;
            specialSkillDef.baseRechargeInterval = 1f;
            specialSkillDef.beginSkillCooldownOnSkillEnd = true;
            specialSkillDef.canceledFromSprinting = false;
            specialSkillDef.cancelSprintingOnActivation = false;
            specialSkillDef.dontAllowPastMaxStocks = false;
            specialSkillDef.forceSprintDuringState = false;
            specialSkillDef.fullRestockOnAssign = true;
            specialSkillDef.interruptPriority = InterruptPriority.PrioritySkill;
            specialSkillDef.isCombatSkill = true;
            specialSkillDef.mustKeyPress = false;
            specialSkillDef.rechargeStock = 1;
            specialSkillDef.requiredStock = 1;
            specialSkillDef.stockToConsume = 1;
            specialSkillDef.skillDescriptionToken =
            "Dealing damage adds a stack of <style=cIsUtility>Ruin</style>. Activating the skill detonates all <style=cIsUtility>Ruin</style> stacks at unlimited range, dealing <style=cIsDamage>300% damage</style> plus <style=cIsDamage>120% damage</style> per stack of <style=cIsUtility>Ruin</style>.";
            specialSkillDef.skillName = "LILHERETIC_SPECIAL";
            specialSkillDef.skillNameToken = "Fall Apart";
            specialSkillDef.icon = icon7;

            // The seven definitions are registered before they go into families: the four main
            // skills, then the second choices for primary, secondary and utility. Special has no
            // second choice.
            LoadoutAPI.AddSkillDef(primarySkillDef);
            LoadoutAPI.AddSkillDef(secondarySkillDef);
            LoadoutAPI.AddSkillDef(utilitySkillDef);
            LoadoutAPI.AddSkillDef(specialSkillDef);
            LoadoutAPI.AddSkillDef(primarySkillDef1);
            LoadoutAPI.AddSkillDef(secondarySkillDef1);
            LoadoutAPI.AddSkillDef(utilitySkillDef1);

            // These return the same family objects created and set through reflection above.
            SkillFamily primarySkills = skillLocator.primary.skillFamily;
            SkillFamily secondarySkills = skillLocator.secondary.skillFamily;
            SkillFamily utilitySkills = skillLocator.utility.skillFamily;
            SkillFamily specialSkills = skillLocator.special.skillFamily;

            // Index 0 of each one-element variants array becomes the default choice for its slot.
            // Each viewable node is keyed by the skill's name token.
            primarySkills.variants[0] = new SkillFamily.Variant { skillDef = primarySkillDef, viewableNode = new ViewablesCatalog.Node(primarySkillDef.skillNameToken, false, null) };
            secondarySkills.variants[0] = new SkillFamily.Variant { skillDef = secondarySkillDef, viewableNode = new ViewablesCatalog.Node(secondarySkillDef.skillNameToken, false, null) };
            utilitySkills.variants[0] = new SkillFamily.Variant { skillDef = utilitySkillDef, viewableNode = new ViewablesCatalog.Node(utilitySkillDef.skillNameToken, false, null) };
            specialSkills.variants[0] = new SkillFamily.Variant { skillDef = specialSkillDef, viewableNode = new ViewablesCatalog.Node(specialSkillDef.skillNameToken, false, null) };

            // Array.Resize copies the variants into a new array one longer and assigns it back to
            // the family's field through ref, so the registered family object now holds both
            // variants. Growing from 1 to 2 puts the second choice at index 1.
            Array.Resize<SkillFamily.Variant>(ref primarySkills.variants, primarySkills.variants.Length + 1);
            primarySkills.variants[primarySkills.variants.Length - 1] = new SkillFamily.Variant { skillDef = primarySkillDef1, viewableNode = new ViewablesCatalog.Node(primarySkillDef1.skillNameToken, false, null) };
            Array.Resize<SkillFamily.Variant>(ref secondarySkills.variants, secondarySkills.variants.Length + 1);
            secondarySkills.variants[secondarySkills.variants.Length - 1] = new SkillFamily.Variant { skillDef = secondarySkillDef1, viewableNode = new ViewablesCatalog.Node(secondarySkillDef1.skillNameToken, false, null) };
            Array.Resize<SkillFamily.Variant>(ref utilitySkills.variants, utilitySkills.variants.Length + 1);
            // Special is not resized, so its family keeps a single variant and the loadout offers
            // one special.
            utilitySkills.variants[utilitySkills.variants.Length - 1] = new SkillFamily.Variant { skillDef = utilitySkillDef1, viewableNode = new ViewablesCatalog.Node(utilitySkillDef1.skillNameToken, false, null) };

            // Item Replacements Start ===============================================================================================================================
            // Ghost Hook Usage.

            On.EntityStates.GhostUtilitySkillState.OnEnter += (orig, self) =>
            {
                // The original OnEnter runs first so the state sets its own duration before the
                // check below.
                orig(self);
                // If the private duration is still exactly 0 after the original OnEnter, it
                // becomes 1.5 seconds. The hook applies to every GhostUtilitySkillState on any
                // body, and a non-zero duration is left alone.
                if (Reflection.GetFieldValue<float>(self, "duration") == 0f)
                {
                    Reflection.SetFieldValue(self, "duration", 1.5f);
                }
            };

            // These hooks run for every use of these lunar skill classes, on any body, since none
            // checks who owns the skill slot. Each one calls the original and returns the larger
            // of its result and a fixed minimum.
            On.RoR2.Skills.LunarPrimaryReplacementSkill.GetRechargeInterval += LunarPrimaryReplacementSkill_GetRechargeInterval;
            On.RoR2.Skills.LunarPrimaryReplacementSkill.GetMaxStock += LunarPrimaryReplacementSkill_GetMaxStock;
            On.RoR2.Skills.LunarPrimaryReplacementSkill.GetRechargeStock += LunarPrimaryReplacementSkill_GetRechargeStock;

            On.RoR2.Skills.LunarSecondaryReplacementSkill.GetRechargeInterval += LunarSecondaryReplacementSkill_GetRechargeInterval;

            On.RoR2.Skills.LunarDetonatorSkill.GetRechargeInterval += LunarDetonatorSkill_GetRechargeInterval;
        }

        /// <summary>
        /// Raises recharge stock to at least 6. If the original returns 1, the result is 6; if it
        /// returns 12, 12 is kept; at exactly 6 the else branch returns the same 6.
        /// </summary>
        private int LunarPrimaryReplacementSkill_GetRechargeStock(On.RoR2.Skills.LunarPrimaryReplacementSkill.orig_GetRechargeStock orig, RoR2.Skills.LunarPrimaryReplacementSkill self, GenericSkill skillSlot)
        {
            var x = orig(self, skillSlot);
            if (x > 6)
                {
                    return x;
                }
            else
                {
                    return 6;
                }
        }

        /// <summary>
        /// Raises maximum stock to at least 6 in the same way, matching this survivor's 6-charge
        /// primary. An original 1 becomes 6 and an original 9 stays 9.
        /// </summary>
        private int LunarPrimaryReplacementSkill_GetMaxStock(On.RoR2.Skills.LunarPrimaryReplacementSkill.orig_GetMaxStock orig, RoR2.Skills.LunarPrimaryReplacementSkill self, GenericSkill skillSlot)
        {
            var x = orig(self, skillSlot);
            if (x > 6)
                {
                    return x;
                }
            else
                {
                    return 6;
                }
        }

        /// <summary>
        /// Raises the primary replacement's recharge interval to at least 1 second. An original 0.5
        /// becomes 1, and an original 2.5 is kept.
        /// </summary>
        private float LunarPrimaryReplacementSkill_GetRechargeInterval(On.RoR2.Skills.LunarPrimaryReplacementSkill.orig_GetRechargeInterval orig, RoR2.Skills.LunarPrimaryReplacementSkill self, GenericSkill skillSlot)
        {
            var x = orig(self, skillSlot);
            if (x > 1f)
            {
                return x;
            }
            else
            {
                return 1f;
            }
        }

        /// <summary>
        /// Raises the secondary replacement's recharge interval to at least 5 seconds. An original
        /// 3 becomes 5, and an original 7 is kept.
        /// </summary>
        private float LunarSecondaryReplacementSkill_GetRechargeInterval(On.RoR2.Skills.LunarSecondaryReplacementSkill.orig_GetRechargeInterval orig, RoR2.Skills.LunarSecondaryReplacementSkill self, GenericSkill skillSlot)
        {
            var x = orig(self, skillSlot);
            if (x > 5)
            {
                return x;
            }
            else
            {
                return 5;
            }
        }

        /// <summary>
        /// Raises the detonator skill's recharge interval to at least 8 seconds. An original 6
        /// becomes 8, and an original 10 is kept.
        /// </summary>
        private float LunarDetonatorSkill_GetRechargeInterval(On.RoR2.Skills.LunarDetonatorSkill.orig_GetRechargeInterval orig, RoR2.Skills.LunarDetonatorSkill self, GenericSkill skillSlot)
        {
            var x = orig(self, skillSlot);
            if (x > 8)
            {
                return x;
            }
            else
            {
                return 8;
            }
        }
    }
}
