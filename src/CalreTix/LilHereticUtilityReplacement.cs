/*
 * Declares an entity state with an empty constructor and no behavior.
 */
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace CalreTix.Skills {
    public class LilHereticUtilityReplacement : EntityState {
        public LilHereticUtilityReplacement() {
        }
    }
}
