// Stand-in for the game's own code (RoR2, Risk of Rain 2): the body, skill, survivor, item and
// catalog types that the plugin and a run call. The game's content itself is in GameContent.cs.
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2.Skills;
using UnityEngine;

namespace RoR2
{
    public class CharacterBody : MonoBehaviour
    {
        public float baseMaxHealth;
        public float levelMaxHealth;
        public float baseRegen;
        public float levelRegen;
        public float baseMaxShield;
        public float levelMaxShield;
        public float baseMoveSpeed;
        public float levelMoveSpeed;
        public float baseJumpPower;
        public int baseJumpCount;
        public float baseDamage;
        public float levelDamage;
        public float baseAttackSpeed;
        public float baseCrit;
        public float levelCrit;
        public float baseArmor;
        public float levelArmor;
        public string baseNameToken;

        public SkillLocator skillLocator => GetComponent<SkillLocator>();

        /// <summary>
        /// The inventory of the body's master, which hands it over when it spawns the body.
        /// </summary>
        public Inventory inventory { get; set; }
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary;
        public GenericSkill secondary;
        public GenericSkill utility;
        public GenericSkill special;
    }

    /// <summary>
    /// A skill slot: its family holds the variants a loadout picks from, and its stock and
    /// recharge come from the skill def it holds.
    /// </summary>
    public class GenericSkill : MonoBehaviour
    {
        private SkillFamily _skillFamily = null;

        public SkillFamily skillFamily => _skillFamily;

        public SkillDef skillDef { get; private set; }

        public string skillNameToken => skillDef.skillNameToken;

        public CharacterBody characterBody => GetComponent<CharacterBody>();

        public int maxStock => skillDef.GetMaxStock(this);

        public int rechargeStock => skillDef.GetRechargeStock(this);

        public float baseRechargeInterval => skillDef.GetRechargeInterval(this);

        public void SetBaseSkill(SkillDef newSkillDef)
        {
            skillDef = newSkillDef;
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelBaseTransform;
    }

    public class CameraTargetParams : MonoBehaviour
    {
        public CharacterCameraParams cameraParams;
    }

    public class CharacterCameraParams : ScriptableObject
    {
        public CharacterCameraParamsData data;
    }

    public struct CharacterCameraParamsData
    {
        public Vector3 idealLocalCameraPos;
        public float pivotVerticalOffset;
    }

    public class SetStateOnHurt : MonoBehaviour
    {
        public bool canBeHitStunned = true;
    }

    public class SurvivorDef : ScriptableObject
    {
        public GameObject bodyPrefab;
        public GameObject displayPrefab;
        public string displayNameToken;
        public string descriptionToken;
        public Color primaryColor;
        public float desiredSortPosition;
    }

    public static class SurvivorCatalog
    {
        internal static readonly List<SurvivorDef> survivorDefs = new List<SurvivorDef>();

        public static IEnumerable<SurvivorDef> allSurvivorDefs => survivorDefs;
    }

    public static class BodyCatalog
    {
        internal static readonly List<GameObject> bodyPrefabs = new List<GameObject>();

        public static GameObject FindBodyPrefab(string bodyName)
        {
            return bodyPrefabs.FirstOrDefault(bodyPrefab => bodyPrefab.name == bodyName);
        }
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            public readonly string name;

            /// <summary>
            /// isFolder and parent are ignored in this stub, unlike the game, whose node keeps both
            /// and joins its parent's children.
            /// </summary>
            public Node(string name, bool isFolder, Node parent = null)
            {
                this.name = name;
            }
        }
    }

    public class ItemDef : ScriptableObject
    {
    }

    public static class RoR2Content
    {
        public static class Items
        {
            public static readonly ItemDef LunarPrimaryReplacement = Item("LunarPrimaryReplacement");
            public static readonly ItemDef LunarSecondaryReplacement = Item("LunarSecondaryReplacement");
            public static readonly ItemDef LunarUtilityReplacement = Item("LunarUtilityReplacement");
            public static readonly ItemDef LunarSpecialReplacement = Item("LunarSpecialReplacement");

            private static ItemDef Item(string name)
            {
                ItemDef itemDef = ScriptableObject.CreateInstance<ItemDef>();
                itemDef.name = name;
                return itemDef;
            }
        }
    }

    public class Inventory : MonoBehaviour
    {
        private readonly Dictionary<ItemDef, int> itemStacks = new Dictionary<ItemDef, int>();

        public void GiveItem(ItemDef itemDef, int count = 1)
        {
            itemStacks[itemDef] = GetItemCount(itemDef) + count;
        }

        public int GetItemCount(ItemDef itemDef)
        {
            return itemStacks.TryGetValue(itemDef, out int count) ? count : 0;
        }
    }

    /// <summary>
    /// Runs one entity state at a time on a body; the game steps it each physics tick.
    /// </summary>
    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;

        public EntityState state { get; private set; }

        public static EntityStateMachine FindByCustomName(GameObject gameObject, string customName)
        {
            return gameObject.GetComponents<EntityStateMachine>().FirstOrDefault(machine => machine.customName == customName);
        }

        /// <summary>
        /// In this stub the previous state's OnExit is never called, unlike the game, which exits
        /// the old state before entering the new one.
        /// </summary>
        public void SetState(EntityState newState)
        {
            newState.outer = this;
            state = newState;
            newState.OnEnter();
        }

        private void FixedUpdate()
        {
            state?.FixedUpdate();
        }
    }
}

namespace RoR2.Skills
{
    public class SkillDef : ScriptableObject
    {
        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority;
        public float baseRechargeInterval;
        public int baseMaxStock;
        public int rechargeStock;
        public int requiredStock;
        public int stockToConsume;
        public bool beginSkillCooldownOnSkillEnd;
        public bool canceledFromSprinting;
        public bool cancelSprintingOnActivation;
        public bool dontAllowPastMaxStocks;
        public bool forceSprintDuringState;
        public bool fullRestockOnAssign;
        public bool isCombatSkill;
        public bool mustKeyPress;
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public Sprite icon;

        public virtual int GetMaxStock(GenericSkill skillSlot)
        {
            return baseMaxStock;
        }

        public virtual int GetRechargeStock(GenericSkill skillSlot)
        {
            return rechargeStock;
        }

        public virtual float GetRechargeInterval(GenericSkill skillSlot)
        {
            return baseRechargeInterval;
        }
    }

    public class SkillFamily : ScriptableObject
    {
        public Variant[] variants = new Variant[0];

        public struct Variant
        {
            public SkillDef skillDef;
            public ViewablesCatalog.Node viewableNode;
        }
    }

    public static class SkillCatalog
    {
        internal static readonly List<SkillDef> skillDefs = new List<SkillDef>(GameContent.skillDefs);

        /// <summary>
        /// The index of the def with that skillName, or -1.
        /// </summary>
        public static int FindSkillIndexByName(string skillName)
        {
            return skillDefs.FindIndex(skillDef => skillDef.skillName == skillName);
        }

        public static SkillDef GetSkillDef(int skillDefIndex)
        {
            return skillDefIndex >= 0 && skillDefIndex < skillDefs.Count ? skillDefs[skillDefIndex] : null;
        }
    }

    /// <summary>
    /// Visions of Heresy: its charges, their recharge stock and the recharge interval grow with
    /// each LunarPrimaryReplacement the slot's body holds.
    /// </summary>
    public class LunarPrimaryReplacementSkill : SkillDef
    {
        public override int GetMaxStock(GenericSkill skillSlot)
        {
            return On.RoR2.Skills.LunarPrimaryReplacementSkill.ChainGetMaxStock((self, slot) => self.baseMaxStock * Stacks(slot))(this, skillSlot);
        }

        public override int GetRechargeStock(GenericSkill skillSlot)
        {
            return On.RoR2.Skills.LunarPrimaryReplacementSkill.ChainGetRechargeStock((self, slot) => self.rechargeStock * Stacks(slot))(this, skillSlot);
        }

        public override float GetRechargeInterval(GenericSkill skillSlot)
        {
            return On.RoR2.Skills.LunarPrimaryReplacementSkill.ChainGetRechargeInterval((self, slot) => self.baseRechargeInterval * Stacks(slot))(this, skillSlot);
        }

        private static int Stacks(GenericSkill skillSlot)
        {
            return skillSlot.characterBody.inventory.GetItemCount(RoR2Content.Items.LunarPrimaryReplacement);
        }
    }

    /// <summary>
    /// Hooks of Heresy: the recharge interval grows with each LunarSecondaryReplacement held.
    /// </summary>
    public class LunarSecondaryReplacementSkill : SkillDef
    {
        public override float GetRechargeInterval(GenericSkill skillSlot)
        {
            return On.RoR2.Skills.LunarSecondaryReplacementSkill.ChainGetRechargeInterval((self, slot) => self.baseRechargeInterval * slot.characterBody.inventory.GetItemCount(RoR2Content.Items.LunarSecondaryReplacement))(this, skillSlot);
        }
    }

    /// <summary>
    /// Essence of Heresy, the Ruin detonator: the recharge interval grows with each
    /// LunarSpecialReplacement held.
    /// </summary>
    public class LunarDetonatorSkill : SkillDef
    {
        public override float GetRechargeInterval(GenericSkill skillSlot)
        {
            return On.RoR2.Skills.LunarDetonatorSkill.ChainGetRechargeInterval((self, slot) => self.baseRechargeInterval * slot.characterBody.inventory.GetItemCount(RoR2Content.Items.LunarSpecialReplacement))(this, skillSlot);
        }
    }
}
