/*
 * Each physics tick, compares the body's skill slot name tokens and reacts by changing base skills
 * or giving inventory items. Awake caches five skill definitions, looked up by name in the skill
 * catalog, and the attached CharacterBody. FixedUpdate reads those fields, so Awake must run
 * first. For primary, secondary and utility, a matching token makes the slot use the definition
 * found under the name Squawk and adds one matching replacement item. For primary, secondary and
 * special, a slot is given its cached lunar definition when it shows a given token and its
 * replacement item count is zero.
 */
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace LilHeretic {
    public class LilHereticComponent : MonoBehaviour {
        private SkillDef primarySkillDef;
        private SkillDef secondarySkillDef;
        private SkillDef utilitySkillDef;
        private SkillDef specialSkillDef;
        private SkillDef noSkillDef;
        private CharacterBody myBody;

        public void Awake() {
            primarySkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarPrimaryReplacement"));
            secondarySkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarSecondaryReplacement"));
            utilitySkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarUtilityReplacement"));
            specialSkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("LunarDetonatorSpecialReplacement"));
            noSkillDef = SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName("Squawk"));

            // FixedUpdate dereferences skillLocator and inventory through this body on every tick,
            // so the object needs a CharacterBody that has both.
            myBody = GetComponent<CharacterBody>();
        }

        public void FixedUpdate() {
            // A match does two things: it sets the base skill and adds one item. If the token
            // still matches on the next tick, another item is added.
            if(myBody.skillLocator.primary.skillNameToken == "Visions of Heresy") {
                myBody.skillLocator.primary.SetBaseSkill(noSkillDef);
                myBody.inventory.GiveItem(RoR2Content.Items.LunarPrimaryReplacement, 1);
            }
            if(myBody.skillLocator.secondary.skillNameToken == "Hooks of Heresy") {
                myBody.skillLocator.secondary.SetBaseSkill(noSkillDef);
                myBody.inventory.GiveItem(RoR2Content.Items.LunarSecondaryReplacement, 1);
            }
            if(myBody.skillLocator.utility.skillNameToken == "Strides of Heresy") {
                myBody.skillLocator.utility.SetBaseSkill(noSkillDef);
                myBody.inventory.GiveItem(RoR2Content.Items.LunarUtilityReplacement, 1);
            }
            // This restores the lunar definition only when no replacement item is held. For
            // example, with a count of 0 and the token Hungry Stare, primarySkillDef becomes the
            // base skill.
            if(myBody.inventory.GetItemCount(RoR2Content.Items.LunarPrimaryReplacement) == 0 && myBody.skillLocator.primary.skillNameToken == "Hungry Stare") {
                myBody.skillLocator.primary.SetBaseSkill(primarySkillDef);
            }
            if(myBody.inventory.GetItemCount(RoR2Content.Items.LunarSecondaryReplacement) == 0 && myBody.skillLocator.secondary.skillNameToken == "Cutting Storm") {
                myBody.skillLocator.secondary.SetBaseSkill(secondarySkillDef);
            }
            // This gate reads the special replacement item, which none of the branches above give.
            if(myBody.inventory.GetItemCount(RoR2Content.Items.LunarSpecialReplacement) == 0 && myBody.skillLocator.special.skillNameToken == "Fall Apart") {
                myBody.skillLocator.special.SetBaseSkill(specialSkillDef);
            }
        }
    }
}
