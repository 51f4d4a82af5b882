/*
 * Checks what loading the plugin once leaves behind: the registered survivor, its tuned body
 * prefab, the skill families of its loadout, the game's own body that it came from, and the icons
 * drawn for its skills. Every test reads the static Game.Survivor, so the plugin loads on first
 * use and all tests see the same prefab. Apart from one repeated AddEntityState call, the tests
 * only read state.
 */
using System.Linq;
using CalreTix.Skills;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using Xunit;

public class LoadTests
{
    /// <summary>
    /// Keeps family order, so each assertion on it also checks the order in which the variants were
    /// added.
    /// </summary>
    private static string[] Variants(GenericSkill slot)
    {
        return slot.skillFamily.variants.Select(variant => variant.skillDef.skillNameToken).ToArray();
    }

    [Fact]
    public void Survivor_is_registered_with_its_body_and_display()
    {
        // The first read of Game.Survivor runs the plugin load; its Single fails unless exactly
        // one survivor was registered.
        SurvivorDef survivor = Game.Survivor;
        Assert.Equal("Lil' Heretic", survivor.displayNameToken);
        Assert.StartsWith("Lil' Heretic is a bite-sized version of Heretic.", survivor.descriptionToken);
        Assert.Equal(new Color(0.6f, 0f, 0.4f), survivor.primaryColor);
        Assert.Equal(44.44f, survivor.desiredSortPosition);
        // Same checks identity: the survivor must hold the exact prefab that the body catalog has
        // under that name, not a copy of it.
        Assert.Same(BodyCatalog.FindBodyPrefab("LilHereticBody"), survivor.bodyPrefab);
        Assert.Equal(Vector3.one * 0.3f, survivor.displayPrefab.transform.localScale);
        Assert.NotNull(survivor.displayPrefab.GetComponent<NetworkIdentity>());
    }

    [Fact]
    public void Body_is_tuned()
    {
        GameObject bodyPrefab = Game.Survivor.bodyPrefab;
        CharacterBody body = bodyPrefab.GetComponent<CharacterBody>();
        // Tuples compare the six damage, health and regen values in one assertion, so a failure
        // prints the whole set.
        Assert.Equal((12f, 2.4f, 120f, 36f, 1f, 0.2f), (body.baseDamage, body.levelDamage, body.baseMaxHealth, body.levelMaxHealth, body.baseRegen, body.levelRegen));
        Assert.Equal((7f, 2, 15f), (body.baseMoveSpeed, body.baseJumpCount, body.baseJumpPower));
        Assert.Equal("Lil' Heretic Survivor", body.baseNameToken);
        Assert.Equal(Vector3.one * 0.7f, bodyPrefab.GetComponent<ModelLocator>().modelBaseTransform.localScale);
        Assert.Equal(new Vector3(0f, 2f, -9f), bodyPrefab.GetComponent<CameraTargetParams>().cameraParams.data.idealLocalCameraPos);
        Assert.False(bodyPrefab.GetComponent<SetStateOnHurt>().canBeHitStunned);
    }

    [Fact]
    public void Loadout_offers_own_skills_then_lunar_alternates_all_registered()
    {
        SkillLocator skills = Game.Survivor.bodyPrefab.GetComponent<SkillLocator>();
        // Each slot lists the survivor's own skill first and the lunar alternate second; the
        // special slot has no alternate.
        Assert.Equal(new[] { "Hungry Stare", "Visions of Heresy" }, Variants(skills.primary));
        Assert.Equal(new[] { "Cutting Storm", "Hooks of Heresy" }, Variants(skills.secondary));
        Assert.Equal(new[] { "Darksneak", "Strides of Heresy" }, Variants(skills.utility));
        Assert.Equal(new[] { "Fall Apart" }, Variants(skills.special));
        // Across all four slots, each variant's viewable node must be named after its token, its
        // def must be the object the catalog returns for its skillName, and it must have an icon.
        foreach (SkillFamily.Variant variant in Program.Slots(skills).SelectMany(slot => slot.skillFamily.variants))
        {
            Assert.Equal(variant.skillDef.skillNameToken, variant.viewableNode.name);
            Assert.Same(variant.skillDef, SkillCatalog.GetSkillDef(SkillCatalog.FindSkillIndexByName(variant.skillDef.skillName)));
            Assert.NotNull(variant.skillDef.icon);
        }
        Assert.Equal(typeof(LilHereticUtility), skills.utility.skillFamily.variants[0].skillDef.activationState.stateType);
        // The test expects the out flag to be false on a second add, which means the plugin had
        // already added this state.
        ContentAddition.AddEntityState<LilHereticUtilityReplacement>(out bool addedAgain);
        Assert.False(addedAgain);
    }

    [Fact]
    public void Copy_leaves_the_games_Heretic_body_and_its_families_untouched()
    {
        GameObject lilHeretic = Game.Survivor.bodyPrefab;
        // Each check below pairs with a value changed on the copy, so a change made to the shared
        // asset instead would fail here.
        GameObject heretic = Addressables.LoadAssetAsync<GameObject>("RoR2/Base/Heretic/HereticBody.prefab").WaitForCompletion();
        Assert.Equal("HereticBody", heretic.name);
        Assert.NotEqual("Lil' Heretic Survivor", heretic.GetComponent<CharacterBody>().baseNameToken);
        Assert.Equal(Vector3.one, heretic.GetComponent<ModelLocator>().modelBaseTransform.localScale);
        Assert.True(heretic.GetComponent<SetStateOnHurt>().canBeHitStunned);
        GenericSkill[] hereticSlots = Program.Slots(heretic.GetComponent<SkillLocator>());
        // Joining each slot's variant names makes a second variant in any of the game's families a
        // mismatch, so alternates must go into new families.
        Assert.Equal(new[] { "LunarPrimaryReplacement", "LunarSecondaryReplacement", "LunarUtilityReplacement", "LunarDetonatorSpecialReplacement" },
            hereticSlots.Select(slot => string.Join(", ", slot.skillFamily.variants.Select(variant => variant.skillDef.skillName))));
        // No slot object may appear in both bodies' slot lists.
        Assert.Empty(hereticSlots.Intersect(Program.Slots(lilHeretic.GetComponent<SkillLocator>())));
    }

    [Fact]
    public void Icon_pixels_follow_the_string_in_hex_from_the_bottom_row()
    {
        // Visions of Heresy: "fffffffffffffffffffff888888f..."; digit 53 is 'b', digit 70 is 'a'.
        Sprite icon = Game.Survivor.bodyPrefab.GetComponent<SkillLocator>().primary.skillFamily.variants[1].skillDef.icon;
        // Row 1 is the second row from the bottom, as SetPixel counts rows; pixel 4 there is fully
        // transparent and pixel 5 is opaque.
        Assert.Equal(new Color(0f, 0f, 0f, 0f), icon.texture.GetPixel(4, 1));
        Assert.Equal(new Color(0.6f, 0.7f, 1f), icon.texture.GetPixel(5, 1));
        Assert.Equal(new Color(0.15f, 0.2f, 0.25f), icon.texture.GetPixel(5, 3));
        Assert.Equal(new Color(0.3f, 0.4f, 0.5f), icon.texture.GetPixel(6, 4));
        // The sprite rect is checked as created, with y 16 and height -16.
        Assert.Equal((16f, -16f), (icon.rect.y, icon.rect.height));
    }
}
