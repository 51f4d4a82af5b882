using EntityStates;

namespace CalreTix.Skills
{
    /// <summary>
    /// The primary state has only a constructor, so it uses the EntityState base behaviour.
    /// </summary>
    public class LilHereticPrimary : EntityState
    {
        public LilHereticPrimary()
        {
        }
    }

    public class LilHereticSecondary : EntityState
    {
        public LilHereticSecondary()
        {
        }
    }

    /// <summary>
    /// Deriving from GhostUtilitySkillState means this utility gets the stock ghost dash behaviour
    /// and goes through the duration hook in Awake.
    /// </summary>
    public class LilHereticUtility : GhostUtilitySkillState
    {
        public LilHereticUtility()
        {
        }
    }

    public class LilHereticSpecial : EntityState
    {
        public LilHereticSpecial()
        {
        }
    }

    public class LilHereticPrimaryReplacement : EntityState
    {
        public LilHereticPrimaryReplacement()
        {
        }
    }

    public class LilHereticSecondaryReplacement : EntityState
    {
        public LilHereticSecondaryReplacement()
        {
        }
    }
}
