// Stand-in for the game's entity states (EntityStates, Risk of Rain 2): the state base, its
// serializable type, the interrupt priorities, and the ghost state of the lunar utility.
using System;
using RoR2;

namespace EntityStates
{
    public class EntityState
    {
        public EntityStateMachine outer;

        protected CharacterBody characterBody => outer.GetComponent<CharacterBody>();

        public virtual void OnEnter()
        {
        }

        public virtual void FixedUpdate()
        {
        }
    }

    public struct SerializableEntityStateType
    {
        public SerializableEntityStateType(Type stateType)
        {
            this.stateType = stateType;
        }

        public Type stateType { get; set; }
    }

    public enum InterruptPriority
    {
        Any,
        Skill,
        PrioritySkill
    }

    public class GenericCharacterMain : EntityState
    {
    }

    /// <summary>
    /// Strides of Heresy: the body turns intangible for 3 seconds per LunarUtilityReplacement it
    /// holds. Its movement on each step is the engine's and is not modelled here.
    /// </summary>
    public class GhostUtilitySkillState : GenericCharacterMain
    {
        private static readonly float baseDuration = 3f;
        private float duration;

        public override void OnEnter()
        {
            On.EntityStates.GhostUtilitySkillState.ChainOnEnter(self => self.EnterGhost())(this);
        }

        public override void FixedUpdate()
        {
            On.EntityStates.GhostUtilitySkillState.ChainFixedUpdate(self => { })(this);
        }

        private void EnterGhost()
        {
            base.OnEnter();
            duration = baseDuration * characterBody.inventory.GetItemCount(RoR2Content.Items.LunarUtilityReplacement);
        }
    }
}
