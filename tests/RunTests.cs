/*
 * Spawns the survivor with a chosen loadout and items, runs a few fixed steps, then checks which
 * skills its slots end with, how long the ghost utility state lasts, and how slot values change
 * with lunar items. Every test goes through SpawnAndStep, which gives the items before any step
 * runs, so each check sees a body that has held them for three steps.
 */
using System;
using System.IO;
using System.Linq;
using CalreTix.Skills;
using EntityStates;
using R2API.Utils;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Looks a skill up by its catalog name, so Same can compare a slot against the exact
    /// registered def.
    /// </summary>
    private static SkillDef GameSkill(string skillName)
    {
        return SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName(skillName));
    }

    /// <summary>
    /// The loadout goes to Program.Spawn unchanged; the tests pass {1, 1, 1} for the second variant
    /// of the first three slots and an empty array for the defaults.
    /// </summary>
    private static CharacterBody SpawnAndStep(int[] loadout, params ItemDef[] itemsHeld)
    {
        GameObject body = Program.Spawn(Game.Survivor, loadout);
        CharacterBody characterBody = body.GetComponent<CharacterBody>();
        foreach (ItemDef item in itemsHeld)
        {
            characterBody.inventory.GiveItem(item);
        }
        Program.Step(body, 3);
        return characterBody;
    }

    [Fact]
    public void Chosen_alternates_become_Squawk_and_their_item_once()
    {
        CharacterBody body = SpawnAndStep(new[] { 1, 1, 1 });
        SkillLocator skills = body.skillLocator;
        // Each chosen alternate ends as the game's Squawk def, checked by reference.
        Assert.All(new[] { skills.primary, skills.secondary, skills.utility }, slot => Assert.Same(GameSkill("Squawk"), slot.skillDef));
        // The counts follow Program.LunarItems order: one each for the three chosen alternates and
        // none for the special.
        Assert.Equal(new[] { 1, 1, 1, 0 }, Program.LunarItems.Select(body.inventory.GetItemCount));
    }

    [Fact]
    public void Own_skills_become_the_lunar_defs_only_while_no_matching_item_is_held()
    {
        // With no items held, primary, secondary and special become the game's lunar defs, while
        // utility keeps its own Darksneak.
        SkillLocator skills = SpawnAndStep(new int[0]).skillLocator;
        Assert.Same(GameSkill("LunarPrimaryReplacement"), skills.primary.skillDef);
        Assert.Same(GameSkill("LunarSecondaryReplacement"), skills.secondary.skillDef);
        Assert.Equal("Darksneak", skills.utility.skillNameToken);
        Assert.Same(GameSkill("LunarDetonatorSpecialReplacement"), skills.special.skillDef);

        SkillLocator holding = SpawnAndStep(new int[0], Program.LunarItems).skillLocator;
        Assert.Equal(new[] { "Hungry Stare", "Cutting Storm", "Darksneak", "Fall Apart" }, Program.Slots(holding).Select(slot => slot.skillNameToken));
    }

    [Fact]
    public void Every_ghost_state_lasts_1_5_seconds_and_prints_it_each_step()
    {
        GameObject body = SpawnAndStep(new int[0]).gameObject;
        // Output is captured by swapping Console.Out, and the finally block restores it so a
        // failing step can't leave later tests writing into the StringWriter.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Program.UseUtility(body);
            Program.Step(body, 2);
        }
        finally
        {
            Console.SetOut(console);
        }
        EntityState state = EntityStateMachine.FindByCustomName(body, "Body").state;
        Assert.IsType<LilHereticUtility>(state);
        Assert.Equal(1.5f, state.GetFieldValue<float>("duration"));
        // One "Duration: 1.5" line is expected for each of the two steps.
        Assert.Equal(new[] { "Duration: 1.5", "Duration: 1.5" }, printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));

        // The game's own ghost state would last 3 seconds a stack: two stacks give 6, the hook 1.5.
        GameObject holding = SpawnAndStep(new int[0], RoR2Content.Items.LunarUtilityReplacement, RoR2Content.Items.LunarUtilityReplacement).gameObject;
        // The game's state is entered straight on the body's "Body" machine, so its duration is
        // set while two stacks are held.
        GhostUtilitySkillState ghost = new GhostUtilitySkillState();
        EntityStateMachine.FindByCustomName(holding, "Body").SetState(ghost);
        Assert.Equal(1.5f, ghost.GetFieldValue<float>("duration"));
    }

    [Fact]
    public void Lunar_floors_raise_values_under_them_and_keep_those_over()
    {
        CharacterBody body = SpawnAndStep(new int[0]);
        SkillLocator skills = body.skillLocator;
        Assert.Equal((6, 6, 1f), (skills.primary.maxStock, skills.primary.rechargeStock, skills.primary.baseRechargeInterval));
        Assert.Equal((5f, 8f), (skills.secondary.baseRechargeInterval, skills.special.baseRechargeInterval));

        foreach (ItemDef item in Program.LunarItems)
        {
            body.inventory.GiveItem(item, 2);
        }
        // No Step runs after GiveItem, so the new values must follow the inventory change itself:
        // primary rises from 6, 6, 1 to 24, 24, 4, and secondary and special from 5 and 8 to 10
        // and 16.
        Assert.Equal((24, 24, 4f), (skills.primary.maxStock, skills.primary.rechargeStock, skills.primary.baseRechargeInterval));
        Assert.Equal((10f, 16f), (skills.secondary.baseRechargeInterval, skills.special.baseRechargeInterval));
    }
}
