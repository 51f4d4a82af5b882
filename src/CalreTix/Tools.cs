using System;
using R2API;
using R2API.Utils;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace CalreTix.Modules
{
    /// <summary>
    /// The helpers that Survivors.Init builds the survivor with: the body copied from the game,
    /// the icons drawn from their pixel strings, and the skills put into the body's slots.
    /// </summary>
    internal static class Tools
    {
        /// <summary>
        /// Copies the game's body at that address into a prefab of its own named name + "Body", so
        /// the game's body stays as it is.
        /// </summary>
        internal static GameObject CreateBody(string name, string address)
        {
            GameObject gameBody = Addressables.LoadAssetAsync<GameObject>(address).WaitForCompletion();
            return PrefabAPI.InstantiateClone(gameBody, name + "Body");
        }

        /// <summary>
        /// Draws a 16×16 icon. Each of the 256 characters is a hex digit, 0 to f, indexing the
        /// 16-colour palette; the first 16 fill the texture's row 0, which the flipped rect shows
        /// at the top.
        /// </summary>
        internal static Sprite SpriteFromString(string pixels, Color[] palette)
        {
            Texture2D texture = new Texture2D(16, 16, TextureFormat.RGBA32, false);
            texture.filterMode = FilterMode.Point;
            texture.wrapMode = TextureWrapMode.Clamp;
            for (int i = 0; i < 256; i++)
            {
                texture.SetPixel(i % 16, i / 16, palette[Convert.ToInt32(pixels.Substring(i, 1), 16)]);
            }
            texture.Apply();
            return Sprite.Create(texture, new Rect(0f, 16f, 16f, -16f), new Vector2(8f, 8f), 16f);
        }

        /// <summary>
        /// Registers the skill def and puts it at index variant of the slot's skill family ("primary"
        /// to "special"). Variant 0 gives the slot a family of its own, so the families of the game's
        /// body, which the copy shares, are left as they are.
        /// </summary>
        internal static void AddSkill(GameObject body, SkillDef skillDef, string slot, int variant)
        {
            ContentAddition.AddSkillDef(skillDef);
            GenericSkill skill = body.GetComponent<SkillLocator>().GetFieldValue<GenericSkill>(slot);
            if (variant == 0)
            {
                SkillFamily ownFamily = ScriptableObject.CreateInstance<SkillFamily>();
                ContentAddition.AddSkillFamily(ownFamily);
                skill.SetFieldValue("_skillFamily", ownFamily);
            }
            SkillFamily skillFamily = skill.skillFamily;
            if (skillFamily.variants.Length <= variant)
            {
                Array.Resize(ref skillFamily.variants, variant + 1);
            }
            skillFamily.variants[variant] = new SkillFamily.Variant { skillDef = skillDef, viewableNode = new ViewablesCatalog.Node(skillDef.skillNameToken, false, null) };
        }
    }
}
