// Stand-in for the game's content (Risk of Rain 2's assets): the Heretic body at its address, and
// the lunar skill defs and Squawk that SkillCatalog holds from the start.
using System.Collections.Generic;
using EntityStates;
using R2API.Utils;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    internal static class GameContent
    {
        private static readonly SkillDef lunarPrimary = Def<LunarPrimaryReplacementSkill>("LunarPrimaryReplacement", "SKILL_LUNAR_PRIMARY_REPLACEMENT_NAME", 12, 2f);
        private static readonly SkillDef lunarSecondary = Def<LunarSecondaryReplacementSkill>("LunarSecondaryReplacement", "SKILL_LUNAR_SECONDARY_REPLACEMENT_NAME", 1, 5f);
        private static readonly SkillDef lunarUtility = Def<SkillDef>("LunarUtilityReplacement", "SKILL_LUNAR_UTILITY_REPLACEMENT_NAME", 1, 0f, typeof(GhostUtilitySkillState));
        private static readonly SkillDef lunarSpecial = Def<LunarDetonatorSkill>("LunarDetonatorSpecialReplacement", "SKILL_LUNAR_SPECIAL_REPLACEMENT_NAME", 1, 8f);

        /// <summary>
        /// Squawk's own state is not modelled: a plain entity state stands for it.
        /// </summary>
        private static readonly SkillDef squawk = Def<SkillDef>("Squawk", "SKILL_SQUAWK_NAME", 1, 0f, typeof(EntityState));

        internal static readonly SkillDef[] skillDefs = { lunarPrimary, lunarSecondary, lunarUtility, lunarSpecial, squawk };

        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>
        {
            { "RoR2/Base/Heretic/HereticBody.prefab", HereticBody() }
        };

        private static SkillDef Def<T>(string skillName, string skillNameToken, int stock, float rechargeInterval, System.Type stateType = null) where T : SkillDef
        {
            T skillDef = ScriptableObject.CreateInstance<T>();
            skillDef.skillName = skillName;
            skillDef.skillNameToken = skillNameToken;
            skillDef.baseMaxStock = stock;
            skillDef.rechargeStock = stock;
            skillDef.baseRechargeInterval = rechargeInterval;
            skillDef.activationState = new SerializableEntityStateType(stateType);
            return skillDef;
        }

        private static GameObject HereticBody()
        {
            GameObject body = new GameObject("HereticBody") { isPrefab = true };
            GameObject modelBase = new GameObject("ModelBase") { isPrefab = true };
            modelBase.transform.parent = body.transform;
            body.AddComponent<CharacterBody>().baseNameToken = "HERETIC_BODY_NAME";
            SkillLocator skillLocator = body.AddComponent<SkillLocator>();
            skillLocator.primary = Slot(body, lunarPrimary);
            skillLocator.secondary = Slot(body, lunarSecondary);
            skillLocator.utility = Slot(body, lunarUtility);
            skillLocator.special = Slot(body, lunarSpecial);
            body.AddComponent<ModelLocator>().modelBaseTransform = modelBase.transform;
            body.AddComponent<CameraTargetParams>().cameraParams = ScriptableObject.CreateInstance<CharacterCameraParams>();
            body.AddComponent<SetStateOnHurt>();
            body.AddComponent<EntityStateMachine>().customName = "Body";
            return body;
        }

        private static GenericSkill Slot(GameObject body, SkillDef skillDef)
        {
            GenericSkill skill = body.AddComponent<GenericSkill>();
            SkillFamily skillFamily = ScriptableObject.CreateInstance<SkillFamily>();
            skillFamily.variants = new[] { new SkillFamily.Variant { skillDef = skillDef } };
            skill.SetFieldValue("_skillFamily", skillFamily);
            return skill;
        }
    }
}
