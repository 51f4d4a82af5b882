// Stand-in for MMHOOK, MonoMod's generated hooks (On.*): for each hooked method of the game, an
// orig_ and a hook_ delegate and an event. A hook added later wraps those before it, and the
// innermost orig is the game's own method.
using System;

namespace On
{
    internal static class HookChain
    {
        /// <summary>
        /// Wraps the game's method in each hook, in the order they were added.
        /// </summary>
        internal static TOrig Build<TOrig>(TOrig game, Delegate hooks, Func<Delegate, TOrig, TOrig> wrap)
        {
            TOrig call = game;
            if (hooks != null)
            {
                foreach (Delegate hook in hooks.GetInvocationList())
                {
                    call = wrap(hook, call);
                }
            }
            return call;
        }
    }
}

namespace On.EntityStates
{
    public static class GhostUtilitySkillState
    {
        public delegate void orig_OnEnter(global::EntityStates.GhostUtilitySkillState self);
        public delegate void hook_OnEnter(orig_OnEnter orig, global::EntityStates.GhostUtilitySkillState self);
        public delegate void orig_FixedUpdate(global::EntityStates.GhostUtilitySkillState self);
        public delegate void hook_FixedUpdate(orig_FixedUpdate orig, global::EntityStates.GhostUtilitySkillState self);

        public static event hook_OnEnter OnEnter;
        public static event hook_FixedUpdate FixedUpdate;

        internal static orig_OnEnter ChainOnEnter(orig_OnEnter game)
        {
            return HookChain.Build(game, OnEnter, (hook, orig) => self => ((hook_OnEnter)hook)(orig, self));
        }

        internal static orig_FixedUpdate ChainFixedUpdate(orig_FixedUpdate game)
        {
            return HookChain.Build(game, FixedUpdate, (hook, orig) => self => ((hook_FixedUpdate)hook)(orig, self));
        }
    }
}

namespace On.RoR2.Skills
{
    public static class LunarPrimaryReplacementSkill
    {
        public delegate int orig_GetMaxStock(global::RoR2.Skills.LunarPrimaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate int hook_GetMaxStock(orig_GetMaxStock orig, global::RoR2.Skills.LunarPrimaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate int orig_GetRechargeStock(global::RoR2.Skills.LunarPrimaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate int hook_GetRechargeStock(orig_GetRechargeStock orig, global::RoR2.Skills.LunarPrimaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate float orig_GetRechargeInterval(global::RoR2.Skills.LunarPrimaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate float hook_GetRechargeInterval(orig_GetRechargeInterval orig, global::RoR2.Skills.LunarPrimaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);

        public static event hook_GetMaxStock GetMaxStock;
        public static event hook_GetRechargeStock GetRechargeStock;
        public static event hook_GetRechargeInterval GetRechargeInterval;

        internal static orig_GetMaxStock ChainGetMaxStock(orig_GetMaxStock game)
        {
            return HookChain.Build(game, GetMaxStock, (hook, orig) => (self, skillSlot) => ((hook_GetMaxStock)hook)(orig, self, skillSlot));
        }

        internal static orig_GetRechargeStock ChainGetRechargeStock(orig_GetRechargeStock game)
        {
            return HookChain.Build(game, GetRechargeStock, (hook, orig) => (self, skillSlot) => ((hook_GetRechargeStock)hook)(orig, self, skillSlot));
        }

        internal static orig_GetRechargeInterval ChainGetRechargeInterval(orig_GetRechargeInterval game)
        {
            return HookChain.Build(game, GetRechargeInterval, (hook, orig) => (self, skillSlot) => ((hook_GetRechargeInterval)hook)(orig, self, skillSlot));
        }
    }

    public static class LunarSecondaryReplacementSkill
    {
        public delegate float orig_GetRechargeInterval(global::RoR2.Skills.LunarSecondaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate float hook_GetRechargeInterval(orig_GetRechargeInterval orig, global::RoR2.Skills.LunarSecondaryReplacementSkill self, global::RoR2.GenericSkill skillSlot);

        public static event hook_GetRechargeInterval GetRechargeInterval;

        internal static orig_GetRechargeInterval ChainGetRechargeInterval(orig_GetRechargeInterval game)
        {
            return HookChain.Build(game, GetRechargeInterval, (hook, orig) => (self, skillSlot) => ((hook_GetRechargeInterval)hook)(orig, self, skillSlot));
        }
    }

    public static class LunarDetonatorSkill
    {
        public delegate float orig_GetRechargeInterval(global::RoR2.Skills.LunarDetonatorSkill self, global::RoR2.GenericSkill skillSlot);
        public delegate float hook_GetRechargeInterval(orig_GetRechargeInterval orig, global::RoR2.Skills.LunarDetonatorSkill self, global::RoR2.GenericSkill skillSlot);

        public static event hook_GetRechargeInterval GetRechargeInterval;

        internal static orig_GetRechargeInterval ChainGetRechargeInterval(orig_GetRechargeInterval game)
        {
            return HookChain.Build(game, GetRechargeInterval, (hook, orig) => (self, skillSlot) => ((hook_GetRechargeInterval)hook)(orig, self, skillSlot));
        }
    }
}
